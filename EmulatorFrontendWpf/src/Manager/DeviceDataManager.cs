/*
 * Runs long operations behind a modal progress window and keeps busy and canceled flags that
 * callers can check. DoAction lets only one operation run at a time. It fetches the main window's
 * progress window and hands it the work delegate, label and cancel behaviour. It then shows the
 * window as a dialog over the given parent and reports any exception the window captured. The
 * cancel and abort handlers reset the flags so a later DoAction can start, and the two result
 * properties raise PropertyChanged whenever they are set.
 */
using EmulatorFrontendWpf.Classes;
using EmulatorFrontendWpf.Windows;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using ZWave;
using ZWave.Enums;

namespace EmulatorFrontendWpf.Manager
{
    public class DeviceDataManager
    {

        /// <summary>
        /// Backing field for ProgressWindow, filled lazily by the getter or replaced by each
        /// DoAction call.
        /// </summary>
        private ProgressWindow? progressWindow;
        private ActionStates learnModeResult;
        private CommunicationStatuses emulatedDeviceConfigureResult;
        public event PropertyChangedEventHandler? PropertyChanged;

        public DeviceDataStatus Status { get; } = new DeviceDataStatus();

        /// <summary>
        /// Set while DoAction is running its progress window; a DoAction call that finds it set
        /// returns at once without doing anything.
        /// </summary>
        public bool isBusy = false;
        /// <summary>
        /// Cleared at the start of each DoAction and set by ProgressFormOnCancel for callers to
        /// check.
        /// </summary>
        public bool isCanceled = false;
        public ProgressWindow ProgressWindow
        {
            get
            {
                // Lazily asks the main window for its progress window the first time it is read
                // before any DoAction has assigned one.
                if (this.progressWindow is null)
                {
                    this.progressWindow = EmulatorFrontendManager.Instance.MainWindow.GetProgressWindow();
                }
                return this.progressWindow;
            }
            set
            {
                this.progressWindow = value;
            }
        }

        public ActionStates LearnModeResult
        {
            get
            {
                return this.learnModeResult;
            }

            set
            {
                this.learnModeResult = value;
                // CallerMemberName supplies "LearnModeResult" as the property name passed to
                // PropertyChanged listeners.
                this.OnPropertyChanged();
            }
        }

        public CommunicationStatuses EmulatedDeviceConfigureResult
        {
            get
            {
                return this.emulatedDeviceConfigureResult;
            }

            set
            {
                this.emulatedDeviceConfigureResult = value;
                this.OnPropertyChanged();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void DoAction(EventHandler eventHandler, string progressInfo, bool canCancel, Window parent)
        {
            if (this.isBusy)
            {
                return;
            }
            this.isBusy = true;
            this.isCanceled = false;

            // Invoking an empty delegate at Background priority waits until the dispatcher has
            // processed queued work of higher priority, such as pending rendering and input,
            // before the progress window is set up.
            App.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new ThreadStart(delegate
            {
            }));

            this.ProgressWindow = EmulatorFrontendManager.Instance.MainWindow.GetProgressWindow();
            // Removing the handler before adding it keeps it from being attached twice when the
            // same window instance comes back on a later call; removing a handler that is not
            // attached does nothing.
            this.ProgressWindow.OnCancel -= this.ProgressFormOnCancel;
            this.ProgressWindow.OnCancel += this.ProgressFormOnCancel;
            this.ProgressWindow.ProgressDelegate = eventHandler;
            this.ProgressWindow.ProgressInfo = progressInfo;
            this.ProgressWindow.CanCancel = canCancel;
            // With a null parent the window is configured but not shown here. ShowDialog blocks
            // until the window closes, so isBusy stays set for the whole operation.
            if (parent != null)
            {
                this.ProgressWindow.Owner = parent;
                this.ProgressWindow.ShowDialog();
                parent.Activate();
            }

            // An exception left on the window by the operation is reported as an error with its
            // message and stack trace.
            if (this.ProgressWindow.ProgressException != null)
            {
                this.ShowMessage(this.ProgressWindow.ProgressException.Message + Environment.NewLine + Environment.NewLine + this.ProgressWindow.ProgressException.StackTrace, true);
            }
            isBusy = false;
        }

        /// <summary>
        /// Unlike the first overload, attaches the caller's own cancel handler instead of
        /// ProgressFormOnCancel and always enables cancelling.
        /// </summary>
        public void DoAction(EventHandler eventHandler, string progressInfo, EventHandler onCancel, Window parent)
        {
            if (this.isBusy)
            {
                return;
            }
            this.isBusy = true;
            this.isCanceled = false;

            App.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new ThreadStart(delegate
            {
            }));

            this.ProgressWindow = EmulatorFrontendManager.Instance.MainWindow.GetProgressWindow();
            this.ProgressWindow.OnCancel -= onCancel;
            this.ProgressWindow.OnCancel += onCancel;
            this.ProgressWindow.ProgressDelegate = eventHandler;
            this.ProgressWindow.ProgressInfo = progressInfo;
            this.ProgressWindow.CanCancel = true;
            if (parent != null)
            {
                this.ProgressWindow.Owner = parent;
                this.ProgressWindow.ShowDialog();
                parent.Activate();
            }

            if (this.ProgressWindow.ProgressException != null)
            {
                this.ShowMessage(this.ProgressWindow.ProgressException.Message + Environment.NewLine + Environment.NewLine + this.ProgressWindow.ProgressException.StackTrace, true);
            }
            isBusy = false;
        }



        internal void ShowMessage(string message, bool isError)
        {
            // BeginInvoke queues the dialog on the main window's thread and returns without
            // waiting for the user to close it.
            EmulatorFrontendManager.Instance.MainWindow.Dispatcher.BeginInvoke(new Action(delegate
            {
                EmulatorFrontendManager.Instance.MessageWindow.Setup(message, MessageBoxButton.OK, null).ShowDialog();
            }));
            }

            public void ProgressFormOnCancel(object? sender, EventArgs e)
            {
                this.ProgressFormOnCancel();
            }

            public void ProgressFormOnCancel()
            {
                // Clearing isBusy here lets a new DoAction start right after a cancel.
                this.isCanceled = true;
                this.isBusy = false;
            }

            public void ProgressFormAbort()
            {
                // Abort runs synchronously on the UI thread before both flags are reset.
                App.Current.Dispatcher.Invoke(new Action(() => this.ProgressWindow.Abort()));
                this.isBusy = false;
                this.isCanceled = false;
            }


        }
    
    }

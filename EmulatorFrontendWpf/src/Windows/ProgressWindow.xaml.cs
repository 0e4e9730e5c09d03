/*
 * Runs a caller-supplied delegate on a BackgroundWorker while this WPF window shows a title,
 * message text and cancel and copy buttons. Callers set ProgressDelegate and, optionally, its
 * parameters before the window loads. Loading starts the worker, which stores the delegate's
 * return value or the exception it threw. On completion the window copies the value into Result,
 * clears the parameters and closes. Closing becomes hiding unless the application is shutting
 * down, so one instance can be shown again.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using EmulatorFrontendWpf.Manager;

namespace EmulatorFrontendWpf.Windows
{
    public partial class ProgressWindow
    {
        private BackgroundWorker bkgWorker;

        private Delegate mProgressDelegate = null;
        private object[] mProgressDelegateParameters = null;
        private object mResult = null;

        private bool mCanCancel;
        private EventHandler mOnCancel;

        /// <summary>
        /// Set on the worker thread and read by the caller after the window closes; it is reset at
        /// each load.
        /// </summary>
        private Exception mProgressException;

        public Delegate ProgressDelegate { get => mProgressDelegate; set => mProgressDelegate = value; }

        public object[] ProgressDelegateParameters { get => mProgressDelegateParameters; set => mProgressDelegateParameters = value; }

        public object Result { get => mResult; set => mResult = value; }

        public string ProgressInfo { get { return this.TitleText.Text; } set { this.TitleText.Text = value; } }

        /// <summary>
        /// Also enables or disables CancelButton so the UI matches the flag.
        /// </summary>
        public bool CanCancel { get => mCanCancel; set { mCanCancel = value; this.CancelButton.IsEnabled = mCanCancel; } }

        public event EventHandler OnCancel
        {
            add
            {
                this.mOnCancel += value;
            }

            remove
            {
                this.mOnCancel -= value;
            }
        }

        public Exception ProgressException { get => mProgressException; set => mProgressException = value; }

        public ProgressWindow()
        {
            InitializeComponent();

            // set up background worker
            bkgWorker = new BackgroundWorker();
            InitializeBackgoundWorker();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // Cleared so a reused window does not report a previous run's error; RunWorkerAsync
            // throws if the worker is still busy.
            mProgressException = null;
            bkgWorker.RunWorkerAsync();
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            // Outside a real shutdown the window is only hidden and stays alive for later runs.
            if (!EmulatorFrontendManager.Instance.Status.AppClosing)
            {
                // cancel window close in case it's not a proper app shutdown
                e.Cancel = true;
                this.Hide();
            }
        }

        private void InitializeBackgoundWorker()
        {
            this.bkgWorker.DoWork += new DoWorkEventHandler(this.BkgWorkerDoWork);
            this.bkgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BkgWorkerRunWorkerCompleted);
            this.bkgWorker.ProgressChanged += new ProgressChangedEventHandler(this.BkgWorkerProgressChanged);
            this.bkgWorker.WorkerReportsProgress = true;
            this.bkgWorker.WorkerSupportsCancellation = true;
        }

        private void BkgWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            if (this.ProgressDelegate != null)
            {
                // Exceptions are caught so the window still closes. DynamicInvoke wraps the
                // target's exception in a TargetInvocationException, so InnerException gives the
                // delegate's own one.
                try
                {
                    if (this.ProgressDelegateParameters == null)
                    {
                        // Two null arguments suit a delegate of two parameters; any other arity
                        // throws and lands in the catch.
                        object[] di_params = new object[2];
                        e.Result = this.ProgressDelegate.DynamicInvoke(di_params);
                    }
                    else
                    {
                        e.Result = this.ProgressDelegate.DynamicInvoke(this.ProgressDelegateParameters);
                    }
                }
                catch (Exception ex)
                {
                    // store exception in ProgressException
                    if (ex.InnerException != null)
                        mProgressException = ex.InnerException;
                    else
                        mProgressException = ex;
                }
            }
        }

        private void BkgWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Don't do anything
        }

        private void BkgWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWork catches delegate failures, so only exceptions outside that try reach here;
            // they are rethrown on the UI thread.
            if (e.Error != null)
                throw e.Error;
            else
            {
                // Cleared so the next run without parameters falls back to the two-null default
                // rather than stale values.
                this.ProgressDelegateParameters = null;
                this.Result = e.Result;
                this.Close();
            }
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            // Only notifies subscribers; the worker is not stopped here.
            if (mOnCancel != null)
                mOnCancel(this, new EventArgs());
        }

        private void CopyButtonClick(object sender, EventArgs e)
        {
            // Copies the message as plain text with line breaks removed.
            Clipboard.SetText(new TextRange(this.MessageText.Document.ContentStart, this.MessageText.Document.ContentEnd).Text.Replace(Environment.NewLine, ""));
        }
        
        public void Abort()
        {
            // Only sets CancellationPending, which DoWork never checks, so the delegate runs on.
            this.bkgWorker.CancelAsync();
            this.Close();
        }
    }
}

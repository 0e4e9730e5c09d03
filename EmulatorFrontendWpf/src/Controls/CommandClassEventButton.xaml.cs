/*
 * Wraps one button as a row in a parameter list; clicking it runs whatever Action EventHandler
 * holds at that moment. The parameterized constructors chain to the parameterless one, then set
 * tag, data context and edit type and hook the click. The mode-taking overload also sets the
 * enabled state from the control mode.
 */
using System;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;
using System.Windows;
using System.Windows.Controls;

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// Interaction logic for CommandClassEventButton.xaml
    /// </summary>
    public partial class CommandClassEventButton : CustomControl, IGenericLabeledRow
    {
        public string Text { get { return EventButton.Content as string; } set { EventButton.Content = value; } }
        public Action EventHandler { get; set; }

        /// <summary>
        /// Reports zero and SetLabelWidth ignores its argument, so aligning labels across rows
        /// never changes this button's layout.
        /// </summary>
        public double LabelWidth => 0;

        public CommandClassEventButton()
        {
            InitializeComponent();
            ValidatedInputs.Add(EventButton);
            Height = 40;
        }

        public CommandClassEventButton(string text, string supportParameterAttributeName, object dataContext, EditType parameterType) : this()
        {
            Text = text;
            Tag = supportParameterAttributeName;
            DataContext = dataContext;
            ParamEditType = parameterType;

            // EventHandler is read when the click happens, so it may be assigned or replaced after
            // construction, and a null handler makes the click do nothing. Only the parameterized
            // constructors hook Click, so a button built with the parameterless constructor never
            // runs EventHandler.
            EventButton.Click += (s, e) => { EventHandler?.Invoke(); };
        }

        public CommandClassEventButton(string text, string supportParameterAttributeName, object dataContext, EditType parameterType, NestedControlUtils.ControlMode currentMode) : this(text, supportParameterAttributeName, dataContext, parameterType)
        {
            // Both flags come from the mode: Runtime passes (true, false), Configure passes
            // (false, true), and any other mode passes both false.
            SetEnabled(currentMode == NestedControlUtils.ControlMode.Runtime, currentMode == NestedControlUtils.ControlMode.Configure);
        }

        public void SetLabelWidth(double width) { }
    }
}

/*
 * A text box edits one property of type T on a parent that implements IParameterBase. The
 * property's value is formatted into InputStringValue, and the box's Text is bound two-way to that
 * string under the validation rule for the attribute's InputType. Every text change that passes
 * validation is parsed and written back through SetParameterValue. Empty text writes GetDefault
 * for the property type. A byte[] value is read back and reformatted after each write.
 */
using EmulatorFrontendWpf.Utils.ControlUtils;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Zats.Services;
using Zats.Services.CommandClassesImpl;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters
{
    public class GenericParameterTextInput<T> : TextBox, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public IParameterBase ParameterBase { get; set; }
        public string ParameterName { get; set; }
        public string DisplayName { get; }

        private CustomDataParameterAttribute Parameter { get; set; }
        private Type ParameterType { get; }
        public string InputStringValue { get; set; }

        /// <summary>
        /// Fields are set before AdjustInputBinding because it runs InputChanged at once, which
        /// reads ParameterBase, ParameterName and ParameterType. Construction therefore already
        /// writes the formatted initial value back to the parent.
        /// </summary>
        public GenericParameterTextInput(CustomDataParameterAttribute parameter, string propertyName, Type propertyType, T value, IParameterBase parent)
        {
            Parameter = parameter;
            ParameterBase = parent;
            ParameterType = propertyType;
            ParameterName = propertyName;
            DisplayName = Parameter.Name;
            InputStringValue = ObjToString(value, Parameter.InputType);

            // FindResource throws if no resource named TextBoxInError can be found from this
            // control.
            Style = (Style)FindResource("TextBoxInError");
            VerticalAlignment = VerticalAlignment.Center;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            Margin = new Thickness(5, 0, 5, 0);

            AdjustInputBinding(Parameter.InputType);

            OnPropertyChanged("InputStringValue");
        }

        private void AdjustInputBinding(InputType type)
        {
            var validationRule = CustomInputValidationRules[type];
            // Setting this also validates values pushed from InputStringValue into Text, so the
            // initial and the reformatted text are checked, not only what the user types.
            validationRule.ValidatesOnTargetUpdated = true;

            // UpdateSourceTrigger.PropertyChanged pushes and validates on every keystroke instead
            // of on focus loss.
            Binding textBinding = new Binding
            {
                Mode = BindingMode.TwoWay,
                Source = this,
                Path = new PropertyPath("InputStringValue"),
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                ValidatesOnDataErrors = true
            };

            textBinding.ValidationRules.Add(validationRule);
            SetBinding(TextProperty, textBinding);

            TextChanged += InputChanged;
            // SetBinding sets the initial Text before the handler is attached, so the handler is
            // called once by hand to process that starting text.
            InputChanged(this, EventArgs.Empty);
        }

        private void InputChanged(object sender, EventArgs e)
        {
            // Text that fails validation writes nothing, so the parent keeps the last valid value.
            if (Validation.GetHasError((TextBox)sender) == false)
            {
                if (string.IsNullOrEmpty(Text))
                {
                    ParameterBase.SetParameterValue(ParameterName, (T)GetDefault(ParameterType));
                }
                else
                {
                    ParameterBase.SetParameterValue(ParameterName, CastObject<T>(Text));
                }
                
                // Controller doesn't necessarily output the parsed byte array with leading zeros
                // Update the UI field for it in case
                if(ParameterType == typeof(byte[]))
                {
                    // Detaching the handler keeps the reformatted text from re-entering
                    // InputChanged and writing again.
                    TextChanged -= InputChanged;
                    dynamic? statusObj = ParameterBase.GetParameterValue(ParameterName);
                    InputStringValue = ObjToString(statusObj, Parameter.InputType);
                    OnPropertyChanged("InputStringValue");
                    // Replacing the text moves the caret, so it is put back at the end to let
                    // typing continue.
                    CaretIndex = Text.Length;
                    TextChanged += InputChanged;
                }
            }
        }

    }
}

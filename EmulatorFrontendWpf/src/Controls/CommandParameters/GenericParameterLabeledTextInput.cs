/*
 * An editable labeled row that keeps one parameter in an IParameterList in step with a text box.
 * Each constructor stores the parameter's name and type, turns the start value into
 * InputStringValue, builds the label and box, then binds the box's Text two-way to
 * InputStringValue with a validation rule chosen by input type. On every text change InputChanged
 * either records the display name in the list's InvalidInputs or removes it and writes the parsed
 * value through SetParameterValue. CreateUI must run before AdjustInputBinding, which needs the
 * text box it creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using JsonRPC.Shared.Utils;
using Zats.Services;
using Zats.Services.CommandClassesImpl;
using EmulatorFrontendWpf.Utils.ControlUtils;
using System.Runtime.CompilerServices;

namespace EmulatorFrontendWpf.Controls.CommandParameters;

public class GenericParameterLabeledTextInput<T> : UserControl, INotifyPropertyChanged, IGenericLabeledRow
{
    public IParameterList ParameterList { get; set; }
    private CustomDataParameterAttribute Parameter { get; set; }
    public string ParameterName { get; set; }
    public string DisplayName { get; }
    /// <summary>
    /// Constructors set this before CreateUI, which copies it once into the panel's IsEnabled;
    /// later changes do not reach the panel.
    /// </summary>
    public bool InputEnabled { get; set;} = true;
    private Type ParameterType {  get; }
    private Label InputLabel;
    private TextBox InputValue;
    public double LabelWidth => InputLabel.ActualWidth;
    /// <summary>
    /// The binding source for the text box; raising PropertyChanged for it pushes a new value into
    /// the box.
    /// </summary>
    public string InputStringValue { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Parameter is set only by this constructor, and it is what turns on the byte[] rewrite in
    /// InputChanged.
    /// </summary>
    public GenericParameterLabeledTextInput(CustomDataParameterAttribute parameter, string propertyName, Type propertyType, T value, IParameterList parent, bool enabled = true)
    {
        Parameter = parameter;
        ParameterList = parent;
        ParameterType = propertyType;
        ParameterName = propertyName;
        DisplayName = Parameter.Name;
        InputStringValue = NestedControlUtils.ObjToString(value, Parameter.InputType);
        InputEnabled = enabled;
        CreateUI();
        AdjustInputBinding(Parameter.InputType);
        OnPropertyChanged(nameof(InputStringValue));
    }

    /// <summary>
    /// Here the start text comes from value.ToString() rather than ObjToString, and Parameter stays
    /// null.
    /// </summary>
    public GenericParameterLabeledTextInput(string displayName, string propertyName, Type propertyType, NestedControlUtils.DefaultInputType inputType, T value, IParameterList parent, bool enabled = true)
    {
        ParameterList = parent;
        ParameterType = propertyType;
        ParameterName = propertyName;
        DisplayName = displayName;
        InputStringValue = value.ToString();
        InputEnabled = enabled;
        CreateUI();
        AdjustInputBinding(inputType);
    }

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void CreateUI()
    {
        var controlPanel = new DockPanel { Margin = new Thickness(5, 3, 5, 3), IsEnabled = InputEnabled };
        InputLabel = new Label
        {
            Padding = new Thickness(0, 0, 10, 0),
            Content = DisplayName + ":"
        };
        // FindResource throws if no "TextBoxInError" style is in reach of this control.
        InputValue = new TextBox
        {
            Style = (Style)FindResource("TextBoxInError"),
            HorizontalAlignment = HorizontalAlignment.Stretch,
        };
        DockPanel.SetDock(InputLabel, Dock.Left);
        controlPanel.Children.Add(InputLabel);

        DockPanel.SetDock(InputValue, Dock.Right);
        controlPanel.Children.Add(InputValue);

        AddChild(controlPanel);
    }

    private void AdjustInputBinding(InputType type)
    {
        // The rule comes from a static dictionary, so the flag set below changes the shared rule
        // object for every row using this input type; a type with no entry throws
        // KeyNotFoundException.
        var validationRule = NestedControlUtils.CustomInputValidationRules[type];

        // Makes the rule also check the value pushed from InputStringValue into the box, so the
        // start value is validated, not only typed text.
        validationRule.ValidatesOnTargetUpdated = true;

        // PropertyChanged as trigger sends each keystroke to InputStringValue and through
        // validation.
        var binding = new Binding
        {
            Mode = BindingMode.TwoWay,
            Source = this,
            Path = new PropertyPath(nameof(InputStringValue)),
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            ValidatesOnDataErrors = true,
        };

        binding.ValidationRules.Add(validationRule);

        InputValue.SetBinding(TextBox.TextProperty, binding);

        InputValue.TextChanged += InputChanged;

        // One direct call validates the start value and writes it to the list before the user
        // types anything.
        InputChanged(InputValue, System.EventArgs.Empty);
    }

    /// <summary>
    /// Same steps as the InputType overload, but the rule comes from DefaultInputValidationRules.
    /// </summary>
    private void AdjustInputBinding(NestedControlUtils.DefaultInputType type)
    {
        var validationRule = NestedControlUtils.DefaultInputValidationRules[type];

        validationRule.ValidatesOnTargetUpdated = true;

        var binding = new Binding
        {
            Mode = BindingMode.TwoWay,
            Source = this,
            Path = new PropertyPath(nameof(InputStringValue)),
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            ValidatesOnDataErrors = true,
        };

        binding.ValidationRules.Add(validationRule);

        InputValue.SetBinding(TextBox.TextProperty, binding);

        InputValue.TextChanged += InputChanged;

        InputChanged(InputValue, System.EventArgs.Empty);
    }

    private void InputChanged(object sender, System.EventArgs e)
    {
        if (Validation.GetHasError((TextBox)sender))
        {
            // The Contains check keeps each display name in InvalidInputs at most once; rows
            // sharing a display name share one entry.
            if (!ParameterList.InvalidInputs.Contains(DisplayName))
                ParameterList.InvalidInputs.Add(DisplayName);
        }
        else
        {
            ParameterList.InvalidInputs.Remove(DisplayName);
            if (string.IsNullOrEmpty(InputValue.Text))
            {
                // Empty text stores whatever NestedControlUtils.GetDefault returns for
                // ParameterType, cast to T, instead of parsing.
                ParameterList.SetParameterValue(ParameterName, (T)NestedControlUtils.GetDefault(ParameterType));
            }
            else
            {
                ParameterList.SetParameterValue(ParameterName, NestedControlUtils.CastObject<T>(InputValue.Text));
            }
            // Hack for byte[]
            if (ParameterType == typeof(byte[]) && Parameter != null)
            {
                // The handler is detached while the text is rewritten, so setting InputStringValue
                // does not call InputChanged again.
                InputValue.TextChanged -= InputChanged;
                // The stored value is read back and formatted again, so the box shows the list's
                // own form of the array; the caret goes to the end because replacing the text
                // moves it.
                var obj = ParameterList.GetParameterValue(ParameterName);
                InputStringValue = NestedControlUtils.ObjToString(obj, Parameter.InputType);
                OnPropertyChanged(nameof(InputStringValue));
                InputValue.CaretIndex = InputValue.Text.Length;
                InputValue.TextChanged += InputChanged;
            }
        }
    }

    public void SetLabelWidth(double width)
    {
        InputLabel.Width = width;
    }
}

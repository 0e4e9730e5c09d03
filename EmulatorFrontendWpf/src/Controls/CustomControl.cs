/*
 * Base class for parameter controls that share enable rules, sizing, two-way binding helpers and
 * validation checks. The EditType flags on a control decide in which mode it accepts input.
 * Subclasses build bindings through the protected helpers and record in ValidatedInputs the inputs
 * that must pass validation, which HasValidationErrors then scans.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls;

public class CustomControl : UserControl
{
    public bool HideRowTitle;

    public EditType ParamEditType { get; set; }

    /// <summary>
    /// A CommandParameterControl always needs validation because its text boxes are collected at
    /// check time; other controls need it only when inputs were registered.
    /// </summary>
    public bool NeedsValidation => this is CommandParameterControl || ValidatedInputs.Any();

    public string UiId { get; set; }

    public int OrderNumber { get; set; }

    /// <summary>
    /// Make a Control enabled or disabled, depending on the settings made by the 'editType'
    /// </summary>
    /// <param name="editModeActive"></param>
    /// <param name="configModeActive"></param>
    public void SetEnabled(bool editModeActive, bool configModeActive )
    {
        // Config mode takes precedence over edit mode: with ParamEditType Runtime only, config and
        // edit both active give a disabled control.
        if (configModeActive)
        {
            SetEnabled(ParamEditType.HasFlag(EditType.Endpoints));
        }
        else if (editModeActive)
        {
            SetEnabled(ParamEditType.HasFlag(EditType.Runtime));
        }
        else
        {
            SetEnabled(ParamEditType.HasFlag(EditType.StaticFirst));
        }
    }

    public void SetColumnWidth(double width)
    {
        // Width 100 with 1-unit left and right borders sets Width to 98.
        double borders = BorderThickness.Left + BorderThickness.Right;
        Width = width - borders;
    }

    public void SetRowHeight(double height)
    {
        Height = height;
    }

    private void SetEnabled(bool isEnabled)
    {
        IsEnabled = isEnabled;
    }

    protected Binding GetDefaultBinding(object dataContext,string propertyName)
    {
        // Returns null when either argument is null, and the combo box helper then adds no
        // fallback or converter.
        if (dataContext == null || propertyName == null) return null;
        // TwoWay with PropertyChanged trigger writes each edit back to the source at once instead
        // of on focus loss.
        return new Binding()
        {
            Source = dataContext,
            Path = new PropertyPath(propertyName),
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
        };
    }

    protected Binding GetDefaultComboBoxBinding(object dataContext, string propertyName, ComboBox comboBox)
    {
        Binding binding = GetDefaultBinding(dataContext, propertyName);

        // The first item sets the fallback: its Key for a KeyValuePair<object, string>, else the
        // item itself; pairs with other generic types go to the else branch.
        if (comboBox != null && comboBox.Items.Count > 0 && binding != null)
        {
            object itemsType = comboBox.Items.GetItemAt(0);
            if (itemsType is KeyValuePair<object, string>)
            {
                KeyValuePair<object, string> item = (KeyValuePair<object, string>)itemsType;
                binding.FallbackValue = item.Key;
            }
            else
            {
                binding.FallbackValue = itemsType;
            }
            binding.Converter = new ListComboBindingConverter(comboBox);
        }
        return binding;
    }

    public bool HasValidationErrors()
    {
        // Refresh Validated Inputs
        if (this is CommandParameterControl) 
                ValidatedInputs = GeneralControlUtils.FindVisualChildren<TextBox>(this, true).ToList<DependencyObject>();
        
        // Stops at the first input whose Validation.HasError is set; an empty list gives false.
        foreach (var element in ValidatedInputs)
        {
            var hasError = Validation.GetHasError(element);
            if (hasError)
                return true;
        }
        return false;
    }

    protected List<DependencyObject> ValidatedInputs { get; set; } = new List<DependencyObject>();
}

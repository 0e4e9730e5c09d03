/*
 * Shows a combobox whose selection is bound to one property of a data context, with items drawn
 * from one of three sources. An enum Type gives key/value pairs. A string names a property on the
 * data context whose collection supplies the items, and an object array is used as it is. A null
 * or any other itemSource leaves the items unset. The binding is set last and pushed to the source
 * at once, and the mode-taking overload adds a visible label and a shorter row.
 */
using System;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Namotion.Reflection;
using System.Collections;
using Zats.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// Interaction logic for CommandClassListCombobox.xaml
    /// </summary>
    public partial class CommandClassListCombobox : CustomControl, IGenericLabeledRow
    {
        public CommandClassListCombobox()
        {
            InitializeComponent();
            Height = 40;
        }

        public CommandClassListCombobox(string supportParameterAttributeName, object dataContext, string propertyName, object itemSource, EditType parameterType) : this()
        {
            Tag = supportParameterAttributeName;
            ParamEditType = parameterType;

            // Only the combobox receives the data context; the control's own DataContext is left
            // as it is.
            ComboBox.DataContext = dataContext;

            if (itemSource != null)
            {
                if (itemSource is Type type1 && type1.IsEnum)
                {
                    // Items are shown by Value and selected by Key, so the bound property receives
                    // the Key of the chosen pair.
                    ComboBox.SelectedValuePath = "Key";
                    ComboBox.DisplayMemberPath = "Value";
                    ComboBox.ItemsSource = TypeUtils.GetEnumKeyValuePairs(type1);
                }
                else if (itemSource is string propertyValue)
                {
                    if (!string.IsNullOrEmpty(propertyValue))
                    {
                        // With a null data context, or a property that can't be read,
                        // TryGetPropertyValue yields the null default and no items are set.
                        IEnumerable listData = dataContext?.TryGetPropertyValue(propertyValue, (IEnumerable)null);
                        if (listData != null)
                        {
                            // For a generic collection, the first type argument decides
                            // whether items get enum key/value pairs.
                            var typeArguments = listData.GetType().GenericTypeArguments;
                            var type2 = typeArguments.Length > 0 ? typeArguments[0] : null;
                            if (type2 != null && type2.IsEnum)
                            {
                                ComboBox.SelectedValuePath = "Key";
                                ComboBox.DisplayMemberPath = "Value";
                                ComboBox.ItemsSource = TypeUtils.GetListEnumKeyValuePairs(listData);
                            }
                            else
                            {
                                // A non-generic collection, or one whose items are not enums, is
                                // shown directly with no display or value path.
                                ComboBox.ItemsSource = listData;
                            }
                        }
                    }
                }
                else if (itemSource is object[] values)
                {
                    ComboBox.ItemsSource = values;
                }
            }

            ComboBox.SetBinding(Selector.SelectedValueProperty, GetDefaultComboBoxBinding(dataContext, propertyName, ComboBox));
            // Writes the combobox's current SelectedValue into the bound property once, right
            // after the binding is created.
            ComboBox.GetBindingExpression(Selector.SelectedValueProperty).UpdateSource();
        }

        public CommandClassListCombobox(string supportParameterAttributeName, object dataContext, string propertyName, object itemSource, EditType parameterType, NestedControlUtils.ControlMode currentMode) : this(supportParameterAttributeName, dataContext, propertyName, itemSource, parameterType)
        {
            SetEnabled(currentMode == NestedControlUtils.ControlMode.Runtime, currentMode == NestedControlUtils.ControlMode.Configure);

            if (!string.IsNullOrEmpty(supportParameterAttributeName))
            {
                Label.Content = supportParameterAttributeName + ":";
                // NaN width lets the label size to its text; a name of Speed shows "Speed:", and
                // LabelWidth then reports the measured ActualWidth.
                Label.Width = Double.NaN;
            }

            // Replaces the height of 40 set by the parameterless constructor, and the NaN grid
            // height lets the inner grid size to its content.
            Height = 26;
            Label.VerticalAlignment = VerticalAlignment.Center;
            LabelComboGrid.Height = Double.NaN;
        }

        public double LabelWidth => Label.ActualWidth;

        public void SetLabelWidth(double width)
        {
            Label.Width = width;
        }
    }
}

/*
 * Builds one checkbox per value of an enum and keeps a caller's list of that enum in step with the
 * ticks. The constructor takes the enum type from the list's first generic argument. It pre-checks
 * each box whose value's name already appears in the list, and wires Checked and Unchecked
 * handlers that add or remove the value in that same list instance. The mode-taking overload
 * builds the nested variant, which skips the extra margins, and then sets the enabled state.
 */
using System;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Namotion.Reflection;
using System.Collections;
using Zats.Services;
using System.Windows;
using System.Windows.Controls;

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// Interaction logic for CommandClassListCheckbox.xaml
    /// </summary>
    public partial class CommandClassListCheckbox : CustomControl, IGenericLabeledRow
    {
        public CommandClassListCheckbox(string supportParameterAttributeName, object dataContext, object data, EditType parameterType, bool nested = false)
        {
            InitializeComponent();
            Tag = supportParameterAttributeName;
            DataContext = dataContext;
            ParamEditType = parameterType;

            if (data != null)
            {
                var convertedData = Convert.ChangeType(data, data.GetType());
                // A null value or anything that is not an IList leaves Container with no
                // checkboxes.
                if (convertedData is IList listData)
                {
                    // The list must be generic with an enum as its first type argument: a
                    // non-generic list has no type arguments, so indexing [0] throws, and
                    // Enum.GetValues throws for a non-enum type. Container.Tag keeps the enum
                    // type.
                    Type type = listData.GetType().GenericTypeArguments[0];
                    Container.Tag = type;

                    if (!nested)
                        Container.Margin = new Thickness(5);

                    foreach (var keyAttrib in Enum.GetValues(type))
                    {
                        if (keyAttrib != null)
                        {
                            CheckBox cb = new CheckBox();
                            cb.Content = keyAttrib.GetDescription();

                            if (!nested)
                                cb.Margin = new Thickness(0, 1, 0, 1);

                            // Matching is by ToString, so a list holding Red ticks the Red box
                            // even if the item is not of the enum type itself.
                            foreach (var dataItem in listData)
                            {
                                if (dataItem.ToString() == keyAttrib.ToString())
                                {
                                    cb.IsChecked = true;
                                }
                            }

                            // The value is added only if no item with the same name is present, so
                            // checking the box again does not add a duplicate.
                            cb.Checked += (s, e) => 
                            {
                                foreach (var dataItem in listData)
                                {
                                    if (dataItem.ToString() == keyAttrib.ToString())
                                    {
                                        return;
                                    }
                                }
                                listData.Add(keyAttrib);
                            };
                            cb.Unchecked += (s, e) =>
                            {
                                foreach (var dataItem in listData)
                                {
                                    if (dataItem.ToString() == keyAttrib.ToString())
                                    {
                                        // Remove is given the enum value itself, so it drops an
                                        // item only if that item equals the value. Returning right
                                        // away stops the loop from enumerating the list after it
                                        // has been changed, which a List enumerator rejects with
                                        // an exception.
                                        listData.Remove(keyAttrib);
                                        return;
                                    }
                                }
                            };

                            Container.Children.Add(cb);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes nested as true, so Container and the checkboxes keep their XAML margins instead
        /// of the extra spacing.
        /// </summary>
        public CommandClassListCheckbox(string supportParameterAttributeName, object dataContext, object data, EditType parameterType, NestedControlUtils.ControlMode currentMode) : this(supportParameterAttributeName, dataContext, data, parameterType, true)
        {
            SetEnabled(currentMode == NestedControlUtils.ControlMode.Runtime, currentMode == NestedControlUtils.ControlMode.Configure);
        }

        public double LabelWidth => Container.Margin.Left;

        /// <summary>
        /// Only the left margin carries the label width, and LabelWidth reads it back from there.
        /// </summary>
        public void SetLabelWidth(double width)
        {
            Container.Margin = new Thickness(width, Container.Margin.Top, Container.Margin.Right, Container.Margin.Right);
        }
    }
}

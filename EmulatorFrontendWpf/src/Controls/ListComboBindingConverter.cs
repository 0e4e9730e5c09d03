/*
 * Value converter that lets a combo box binding pass on only values the box lists. Returning
 * DependencyProperty.UnsetValue from Convert makes WPF use the binding's FallbackValue, which
 * GetDefaultComboBoxBinding sets to the first item, so an unlisted value shows the first entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace EmulatorFrontendWpf.Controls;

public class ListComboBindingConverter : IValueConverter
{
    private object defaultItem => comboBox?.Items.Count > 0? comboBox.Items[0]: null;
    private ComboBox comboBox;

    public ListComboBindingConverter(ComboBox destinationCombobox)
    {
        comboBox = destinationCombobox;
    }

    public object Convert(object value, Type targetType, object parameter,
        CultureInfo culture)
    {
        // Return the value only if the combobox offers it
        return IsValueSelectable(value)? value: DependencyProperty.UnsetValue;
    }

    public object ConvertBack(object value, Type targetType, object parameter,
        CultureInfo culture)
    {
        // We don't need ConvertBack. The value is pushed to the Combobox.
        return value;
    }

    /// <summary>
    /// Compares string forms, so an int 5 matches an item or key "5"; a null value or an empty box
    /// never matches. For a KeyValuePair&lt;object, string&gt; both its Key and the pair's own text
    /// are tried.
    /// </summary>
    private bool IsValueSelectable(object value)
    {
        if (value != null && comboBox != null && comboBox.Items.Count > 0)
        {
            foreach(var comboValue in comboBox.Items)
            {
                if(comboValue is KeyValuePair<object, string>)
                {
                    KeyValuePair<object, string> item =(KeyValuePair<object, string>)comboValue;

                    if (item.Key.ToString() == value.ToString())
                        return true;
                }

                if (comboValue.ToString() == value.ToString())
                    return true;
            }
        }
        return false;
    }
}

/*
 * Extends ListBox with a bindable dependency property that mirrors the built-in SelectedItems
 * list. A SelectionChanged handler attached in the constructor refreshes it after every selection
 * change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Utils.UI.Wrappers;

namespace EmulatorFrontendWpf.Controls
{
  public class ListBoxEx : ListBox
  {
    /// <summary>
    /// Registered under the name SelectedItemsEx, which differs from the field name, with a change
    /// callback that does nothing.
    /// </summary>
    public static readonly DependencyProperty SelectedItems2Property = DependencyProperty.Register(
       "SelectedItemsEx",  // Property's name
       typeof(IList),   // Property's type
       typeof(ListBoxEx),           // Owner type
       new PropertyMetadata((s, e) =>
           {
           }
       )
   );
    public IList SelectedItemsEx
    {
      get
      {
        return (IList)GetValue(SelectedItems2Property);
      }
      set
      {
        SetValue(SelectedItems2Property, value);
      }
    }

    public ListBoxEx()
      : base()
    {
      SelectionChanged += (a,b) =>
      {
        SelectedItemsEx = SelectedItems;
      };

    }
  }
}

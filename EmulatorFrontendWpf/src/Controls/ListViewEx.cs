/*
 * Extends ListView so that each ISelectable item's IsSelected flag follows the view's selection
 * after every SelectionChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Utils.UI.Wrappers;

namespace EmulatorFrontendWpf.Controls
{
  public class ListViewEx : ListView
  {
    #region Constructors
    public ListViewEx()
        : base()
    {
      SelectionChanged += OnSelectionChanged;
    }

    #endregion

    #region Methods
    
    /// <summary>
    /// Rescans all items rather than only the event's added and removed lists; items that do not
    /// implement ISelectable are skipped.
    /// </summary>
    void OnSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
    {
      IEnumerator e = ((IEnumerable)Items).GetEnumerator();
      while (e.MoveNext())
      {
        if (e.Current is ISelectable)
          (e.Current as ISelectable).IsSelected = this.SelectedItems.Contains(e.Current);
      }
    }

    #endregion
  }
}

/*
 * Helpers that search a control's visual tree for children of one type, and stripe the rows of a
 * panel with two alternating background brushes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EmulatorFrontendWpf.Utils.ControlUtils
{
    public static class GeneralControlUtils
    {
        private static readonly Brush EvenRowBrush = Brushes.White;
        /// <summary>
        /// Odd rows get a light grey (F2 in each channel); even rows stay white.
        /// </summary>
        private static readonly Brush OddRowBrush = new SolidColorBrush(Color.FromRgb(0xF2, 0xF2, 0xF2));

        /// <summary>
        /// The visual children of type T: the whole subtree when recursive, else the direct
        /// children only.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent, bool recursive) where T : DependencyObject
        {
            // This is a lazy iterator, so the tree is walked only while the caller enumerates. A
            // null parent yields nothing.
            if (parent == null) yield break;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // The walk is depth-first. A matching child is yielded before its own descendants,
                // and in recursive mode its descendants are still searched, so nested matches of T
                // are also returned.
                if (child is T found) yield return found;
                if (recursive)
                {
                    foreach (T descendant in FindVisualChildren<T>(child, true))
                    {
                        yield return descendant;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the rows of a panel alternating backgrounds.
        /// </summary>
        public static void SetAlternatingBackgroundColor(Panel panel)
        {
            for (int i = 0; i < panel.Children.Count; i++)
            {
                // Index 0 is white, index 1 grey, index 2 white, and so on.
                Brush brush = i % 2 == 0 ? EvenRowBrush : OddRowBrush;
                // Control is tested first, then Panel, then Border. A child of any other type
                // keeps its background but still takes up a place in the alternation.
                if (panel.Children[i] is Control control) control.Background = brush;
                else if (panel.Children[i] is Panel row) row.Background = brush;
                else if (panel.Children[i] is Border border) border.Background = brush;
            }
        }
    }
}

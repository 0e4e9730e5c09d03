/*
 * Code-behind for a parameter control that keeps a list box inside it from consuming mouse-wheel
 * scrolling: the wheel event is marked handled and a copy is raised on the list box's parent, so
 * an enclosing scroller scrolls instead.
 */
using EmulatorFrontendWpf.Bind;
using EmulatorFrontendWpf.Classes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// Interaction logic for CommandParameterControl.xaml
    /// </summary>
    public partial class CommandParameterControl : CustomControl
    {
        public CommandParameterControl()
        {
            InitializeComponent();
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is ListBox && !e.Handled)
            {
                // Marking the original handled stops the list box from scrolling itself with this
                // wheel turn.
                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                (((sender as Control).Parent) as UIElement).RaiseEvent(eventArg);
            }
        }
    }
}

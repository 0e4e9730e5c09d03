using System.Windows.Controls;

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// Base of a device view tab that keeps its scroll position when the device tabs are switched:
    /// VerticalOffset is saved on leaving, and TabChangeEvent asks the next scroll event to restore it.
    /// </summary>
    public class DevicesTabBase : UserControl
    {
        public ScrollViewer ScrollViewer { get; set; }

        public bool TabChangeEvent { get; set; }

        public double VerticalOffset { get; set; }

        public DevicesTabBase()
        {
            IsVisibleChanged += (sender, e) =>
            {
                if (ScrollViewer == null) return;
                if (IsVisible)
                {
                    TabChangeEvent = true;
                    ScrollViewer.ScrollToVerticalOffset(VerticalOffset);
                }
                else
                {
                    VerticalOffset = ScrollViewer.VerticalOffset;
                }
            };
        }
    }
}

// Stand-in for the maker's WPF helper library: the factory of collections bound on the UI thread.
using System.Windows.Threading;

namespace Utils.UI
{
    public interface ISubscribeCollectionFactory
    {
    }
}

namespace ZWaveControllerUI.Bind
{
    /// <summary>
    /// Creates its collections for the given UI dispatcher.
    /// </summary>
    public class UCollectionFactory : Utils.UI.ISubscribeCollectionFactory
    {
        public Dispatcher Dispatcher { get; }

        public UCollectionFactory(Dispatcher dispatcher)
        {
            Dispatcher = dispatcher;
        }
    }
}

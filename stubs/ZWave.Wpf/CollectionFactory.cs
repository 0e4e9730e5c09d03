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
    /// The front end only hands it on; nothing asks it for a collection.
    /// </summary>
    public class UCollectionFactory : Utils.UI.ISubscribeCollectionFactory
    {
        public UCollectionFactory(Dispatcher dispatcher)
        {
        }
    }
}

// Stand-in for the maker's WPF helper library: a view model base that raises PropertyChanged.
using System.ComponentModel;

namespace Utils.UI
{
    public class EntityBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void Notify(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

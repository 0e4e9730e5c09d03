// Stand-in for the maker's WPF helper library: an item that knows whether a list selects it.
namespace Utils.UI.Wrappers
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}

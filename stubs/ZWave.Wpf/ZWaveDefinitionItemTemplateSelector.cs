// Stand-in for the maker's WPF helper library: picks the data template of a command parameter.
using System.Windows;
using System.Windows.Controls;

namespace Utils.UI.Bind
{
    /// <summary>
    /// The template is the resource keyed by the item's type name plus "Template" (for example
    /// "ParameterViewModelTemplate"), found from the container up to the application.
    /// </summary>
    public class ZWaveDefinitionItemTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) return null;
            string key = item.GetType().Name + "Template";
            return (container as FrameworkElement)?.TryFindResource(key) as DataTemplate
                ?? Application.Current?.TryFindResource(key) as DataTemplate;
        }
    }
}

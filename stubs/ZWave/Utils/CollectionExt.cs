// Stand-in for the maker's Utils library: adding a range of items to an observable collection.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Utils
{
    public static class CollectionExt
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }
}

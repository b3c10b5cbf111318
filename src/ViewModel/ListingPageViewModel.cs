/*
 * Wraps a ready list of search results in an observable collection for binding; the list is
 * copied, not fetched.
 */
namespace BriroMex.ViewModel {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Model;

    public class ListingPageViewModel : BaseViewModel {
        public ObservableCollection<Searchitem> Items { get; }

        public ListingPageViewModel(List<Searchitem> _items) {
            Items = new ObservableCollection<Searchitem>(_items);
        }
    }
}

/*
 * Fills Item with marketplace search results. The constructor starts GetItems without awaiting it,
 * so the collection begins empty and grows as results arrive. A failed request leaves it empty.
 */
namespace BriroMex.ViewModel {
    using System;
    using System.Collections.ObjectModel;
    using Common;
    using Model;

    public class EBayViewModel : BaseViewModel {
        public ObservableCollection<Searchitem> Item { get; } = new ObservableCollection<Searchitem>();

        public EBayViewModel(string _keyword, int _count) {
            GetItems(_keyword, _count);
        }

        async void GetItems(string _keyword, int _count) {
            try {
                foreach (var item in await new ServicesManager().GeteBayProductsAsync(_keyword, _count))
                    Item.Add(item);
            } catch (Exception) {
                // Without a connection to the marketplace the list stays empty.
            }
        }
    }
}

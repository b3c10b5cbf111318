namespace BriroMex.ViewModel {
    using System.Collections.Generic;
    using Model;

    /// <summary>
    /// The side menu's entries; each Keyword is one that LoginPage.ListViewFor_Menu_ItemSelected switches on.
    /// </summary>
    public class MenuViewModel : BaseViewModel {
        public List<LMenu> Items { get; } = new List<LMenu> {
            new LMenu { Keyword = "Home" },
            new LMenu { Keyword = "CATEGORIES" },
            new LMenu { Keyword = "TODAY DEALS" },
            new LMenu { Keyword = "FAVORITES" },
            new LMenu { Keyword = "SHOPPING LIST" },
            new LMenu { Keyword = "SELL", Content = "https://www.ebay.com/sl/sell" }
        };
    }
}

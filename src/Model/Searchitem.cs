/*
 * Describes one search-result listing with largely the same price, shipping and timing fields as
 * the wish-list row. Nullable numeric properties let a listing leave those values out.
 */
namespace BriroMex.Model {
    using System;
    using global::SQLite;

    public class Searchitem {
        /// <summary>
        /// ItemId itself is the primary key, so no two rows can share it; unlike LWishList there is
        /// no auto-incremented ID.
        /// </summary>
        [PrimaryKey]
        public string ItemId { get; set; }
        public string Title { get; set; }
        public string GlobalId { get; set; }
        public string Subtitle { get; set; }
        public string galleryURL { get; set; }
        public string viewItemURL { get; set; }
        public string paymentMethod { get; set; }
        public bool AutoPay { get; set; }
        public string postalCode { get; set; }
        public string location { get; set; }
        public string country { get; set; }
        public bool ReturnsAccepted { get; set; }
        public string GalleryPlusPictureUrl { get; set; }
        /// <summary>
        /// CurrentPrice is text, while the converted and buy-it-now prices are nullable doubles.
        /// </summary>
        public string CurrentPrice { get; set; }
        public Double? ConvertedCurrentPrice { get; set; }
        public string currencyId { get; set; }
        public int? bidCount { get; set; }
        public string SellingState { get; set; }
        public DateTime TimeLeft { get; set; }
        public int? ConditionId { get; set; }
        public string ConditionDisplayName { get; set; }
        public bool BestOfferEnabled { get; set; }
        public bool buyItNowAvailable { get; set; }
        public Double? BuyItNowPrice { get; set; }
        public Double? ConvertedBuyItNowPrice { get; set; }
        public DateTime startTime { get; set; }
        public DateTime endTime { get; set; }
        public string listingType { get; set; }
        public bool Gift { get; set; }
        public int? CategoryId { get; set; }
        public string categoryName { get; set; }
        public Double? shippingServiceCost { get; set; }
        public string CurrencyId { get; set; }
        public string ShippingType { get; set; }
        public string shipToLocations { get; set; }
        public bool ExpeditedShipping { get; set; }
        public bool OneDayShippingAvailable { get; set; }
        public string HandlingTime { get; set; }
    }
}

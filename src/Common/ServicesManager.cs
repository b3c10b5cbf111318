/*
 * Searches eBay's Finding service for new-condition auction listings that match keywords, parses
 * the XML reply into Searchitem objects, then sorts them by bid count, highest first. Query
 * settings come from static App fields. After parsing, GeteBayProductsAsync calls GetBetterPicture
 * once per item, one at a time, for at most nine items. Each call fetches that item through the
 * Shopping service's GetSingleItem and swaps in its picture URL when one is returned.
 */
using BriroMex.Model;
using BriroMex.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace BriroMex.Common
{
    public class ServicesManager
    {
        /// <summary>
        /// Sayi becomes entriesPerPage, so it caps how many items the first results page holds.
        /// </summary>
        public async Task<List<Searchitem>> GeteBayProductsAsync (string Keywords, int Sayi)
        {
            // The query keeps only Auction listings in New condition, sorted by EndTime;
            // EscapeDataString keeps keywords like "red shoe" from breaking the query, sending
            // "red%20shoe".
            var url = string.Format("http://svcs.ebay.com/services/search/FindingService/v1?OPERATION-NAME=findItemsByKeywords" +
                                                      "&SERVICE-NAME=FindingService&SERVICE-VERSION=1.0.0&GLOBAL-ID={0}&SECURITY-APPNAME={1}&RESPONSE-DATA-FORMAT=XML&REST-PAYLOAD" +
                                                      "&affiliate.networkId=9&affiliate.trackingId={2}&affiliate.customId={3}&sortOrder=EndTime&itemFilter(0).name=ListingType" +
                                                      "&itemFilter(0).value=Auction&itemFilter(1).name=Condition&itemFilter(1).value=New&paginationInput.entriesPerPage={4}&keywords={5}",
                                                      App.GlobalID, App.SecurityAppName, App.AffiliateTrackingId, App.CustomID, Sayi, Uri.EscapeDataString(Keywords));

            // Each call creates its own HttpClient, disposed when the method returns.
            using var client = new HttpClient();
            using var response = await client.GetAsync(url);
            // Response elements sit in this default namespace, so names without it would match
            // nothing.
            XNamespace ns = "http://www.ebay.com/marketplace/search/v1/services";
            var contents = await response.Content.ReadAsStringAsync();
            var xDoc = XDocument.Parse(contents);


            // Explicit string, int? and double? casts give null for a missing element, which lets
            // the ?? fallbacks apply; bidCount defaults to 0 and shippingServiceCost stays null.
            var veri = xDoc.Descendants(ns + "item").Select(results => new Searchitem
            {
                ItemId = (string)results.Element(ns + "itemId"),
                Title = (string)results.Element(ns + "title") ?? "unspecified",
                CurrentPrice = (string)results.Element(ns + "sellingStatus").Element(ns + "currentPrice") ?? "unspecified",
                currencyId = (string)results.Element(ns + "sellingStatus").Element(ns + "currentPrice").Attribute("currencyId") ?? "",
                ConditionDisplayName = results.Element(ns + "condition").Element(ns + "conditionDisplayName").Value ?? "unspecified",
                listingType = (string)results.Element(ns + "listingInfo").Element(ns + "listingType")?? "unspecified",
                endTime = DateTime.Parse(results.Element(ns + "listingInfo").Element(ns + "endTime").Value ?? "unspecified"),
                bidCount = (int?)results.Element(ns + "sellingStatus").Element(ns + "bidCount") ?? 0,
                paymentMethod = (string)results.Element(ns + "paymentMethod") ?? "unspecified",
                postalCode = (string)results.Element(ns + "postalCode") ?? "unspecified",
                location = (string)results.Element(ns + "location") ?? "unspecified",
                buyItNowAvailable = (bool)results.Element(ns + "listingInfo").Element(ns + "buyItNowAvailable"),
                categoryName = (string)results.Element(ns + "primaryCategory").Element(ns + "categoryName") ?? "unspecified",
                 country = (string)results.Element(ns + "country") ??"unspecified",
                 startTime = DateTime.Parse(results.Element(ns + "listingInfo").Element(ns + "startTime").Value ?? "unspecified"),
                 shippingServiceCost = (double?)results.Element(ns + "shippingInfo").Element(ns + "shippingServiceCost"),
                 shipToLocations = (string)results.Element(ns + "shippingInfo").Element(ns + "shipToLocations") ?? "unspecified",
                galleryURL = (string)results.Element(ns + "galleryURL") ?? "unspecified",
                viewItemURL = (string)results.Element(ns + "viewItemURL") ?? "unspecified"
            }).ToList();

            // Num is the item's 1-based position, so only positions 1 to 9 get a picture lookup;
            // with 25 results, items 10 to 25 keep their search thumbnail.
            int Num = 0;
            foreach (var item in veri)
            {
                Num = Num + 1;
                if (Num<10)
                {
                    // Without a better picture the gallery URL from the search response stays.
                    item.galleryURL = await GetBetterPicture(item.ItemId).ConfigureAwait(false) ?? item.galleryURL;
                }
                
            }



            // Sorting comes after the lookups, so the enriched items are the first nine in EndTime
            // order, not the nine with most bids.
            return veri.OrderByDescending(p=>p.bidCount).ToList();
        }


        /// <summary>
        /// Returns the first PictureURL of the first Item in the GetSingleItem reply, or null when
        /// the reply has no Item.
        /// </summary>
        public async Task<string> GetBetterPicture (string ProductID)
        {
            var url = string.Format("http://open.api.ebay.com/shopping?callname=GetSingleItem" +
                "&responseencoding=XML&appid=YOUR-EBAY-APP-ID&siteid=0" +
                "&version=615&ItemID={0} ", ProductID);

            using var client = new HttpClient();
            using var response = await client.GetAsync(url);
            // GetSingleItem replies use this namespace, not the Finding service's.
            XNamespace ns = "urn:ebay:apis:eBLBaseComponents";
            var contents = await response.Content.ReadAsStringAsync();
            var xDoc = XDocument.Parse(contents);



            // An Item without a PictureURL element gives a null URL.
            var veri = xDoc.Descendants(ns + "Item").Select(results => new Searchitem
            {
                galleryURL = (string) results.Element(ns + "PictureURL")
            });


            String Image = "";
            // veri is a deferred query that Count and FirstOrDefault each enumerate again;
            // returning null here lets the caller keep its gallery URL.
            if (veri.Count() > 0)
            {
                Image = veri.Select(p => p.galleryURL).FirstOrDefault();
            } else
            {
                return null;
            }
            

            
            return Image;
        }
    }
}

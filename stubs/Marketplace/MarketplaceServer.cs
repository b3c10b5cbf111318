// Stand-in for the marketplace's web services that ServicesManager calls: the Finding service
// (findItemsByKeywords) and the Shopping service (GetSingleItem). It answers over the catalog in
// listings.xml, as an HTTP proxy on 127.0.0.1: the app keeps the services' URLs, and its proxy
// setting sends their requests here with the absolute URI in the request line.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;

namespace Marketplace
{
    public class MarketplaceServer : IDisposable
    {
        static readonly XNamespace Finding = "http://www.ebay.com/marketplace/search/v1/services";
        static readonly XNamespace Shopping = "urn:ebay:apis:eBLBaseComponents";

        readonly TcpListener listener;
        readonly XElement[] listings;

        public Uri Url => new Uri($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/");

        MarketplaceServer(int port)
        {
            using (var catalog = typeof(MarketplaceServer).Assembly.GetManifestResourceStream("listings.xml"))
                listings = XDocument.Load(catalog).Root.Elements("listing").ToArray();
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>
        /// Listens on the given loopback port (0 picks a free one) until disposed.
        /// </summary>
        public static MarketplaceServer Start(int port)
        {
            var server = new MarketplaceServer(port);
            server.listener.Start();
            _ = server.AcceptAsync();
            return server;
        }

        public void Dispose() => listener.Stop();

        async Task AcceptAsync()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = ServeAsync(client);
            }
        }

        async Task ServeAsync(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                var requestLine = await reader.ReadLineAsync() ?? "";
                while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
                {
                }
                var parts = requestLine.Split(' ');
                string status = "200 OK", body;
                // No application ID or other credential is checked, unlike the real services,
                // which reject calls made without one.
                if (parts.Length == 3 && Uri.TryCreate(parts[1], UriKind.Absolute, out var uri))
                {
                    var query = HttpUtility.ParseQueryString(uri.Query);
                    if (uri.AbsolutePath.EndsWith("/FindingService/v1") && query["OPERATION-NAME"] == "findItemsByKeywords")
                        body = FindItemsByKeywords(query).ToString();
                    else if (uri.AbsolutePath == "/shopping" && query["callname"] == "GetSingleItem")
                        body = GetSingleItem(query["ItemID"]?.Trim()).ToString();
                    else
                        (status, body) = ("404 Not Found", "");
                }
                else
                    (status, body) = ("400 Bad Request", "");
                var content = Encoding.UTF8.GetBytes(body);
                var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(head, 0, head.Length);
                await stream.WriteAsync(content, 0, content.Length);
            }
        }

        XElement FindItemsByKeywords(NameValueCollection query)
        {
            var keywords = query["keywords"] ?? "";
            var words = keywords.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var found = listings.Where(l => (string)l.Attribute("itemId") == keywords
                || words.Length > 0 && words.All(w => ((string)l.Attribute("title")).IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0));
            // Only ListingType and Condition filters take effect here; other itemFilter names are
            // ignored, whereas the Finding service applies them.
            for (int i = 0; query[$"itemFilter({i}).name"] != null; i++)
            {
                var attribute = query[$"itemFilter({i}).name"] == "ListingType" ? "type" : query[$"itemFilter({i}).name"] == "Condition" ? "condition" : null;
                var value = query[$"itemFilter({i}).value"];
                if (attribute != null)
                    found = found.Where(l => string.Equals((string)l.Attribute(attribute), value, StringComparison.OrdinalIgnoreCase));
            }
            if (query["sortOrder"] == "EndTime")
                found = found.OrderBy(l => (DateTime)l.Attribute("end"));
            // Only the first page is ever returned: paginationInput.pageNumber is ignored, unlike
            // the Finding service, which pages through results.
            if (int.TryParse(query["paginationInput.entriesPerPage"], out var perPage))
                found = found.Take(perPage);
            var items = found.Select(Item).ToList();
            return new XElement(Finding + "findItemsByKeywordsResponse",
                new XElement(Finding + "ack", "Success"),
                new XElement(Finding + "searchResult", new XAttribute("count", items.Count), items));
        }

        static XElement Item(XElement l)
        {
            XElement E(string name, params object[] content) => new XElement(Finding + name, content);
            string A(string name) => (string)l.Attribute(name);
            // Shipping cost, payment method, ship-to locations and Buy It Now are fixed values
            // here, not taken from the listing as the real service reports them.
            return E("item",
                E("itemId", A("itemId")), E("title", A("title")),
                E("primaryCategory", E("categoryName", A("category"))),
                E("galleryURL", A("gallery")), E("viewItemURL", A("view")),
                E("paymentMethod", "PayPal"), E("location", A("location")), E("country", A("country")),
                E("shippingInfo", E("shippingServiceCost", new XAttribute("currencyId", A("currency")), "0.0"), E("shipToLocations", "Worldwide")),
                E("sellingStatus", E("currentPrice", new XAttribute("currencyId", A("currency")), A("price")), E("bidCount", A("bids"))),
                E("listingInfo", E("buyItNowAvailable", "false"), E("startTime", A("start")), E("endTime", A("end")), E("listingType", A("type"))),
                E("condition", E("conditionDisplayName", A("condition"))));
        }

        XElement GetSingleItem(string itemId)
        {
            var listing = listings.FirstOrDefault(l => (string)l.Attribute("itemId") == itemId);
            if (listing == null)
                return new XElement(Shopping + "GetSingleItemResponse", new XElement(Shopping + "Ack", "Failure"),
                    new XElement(Shopping + "Errors", new XElement(Shopping + "ShortMessage", "Invalid item ID.")));
            return new XElement(Shopping + "GetSingleItemResponse", new XElement(Shopping + "Ack", "Success"),
                new XElement(Shopping + "Item", new XElement(Shopping + "ItemID", itemId), listing.Attributes("picture").Select(picture => new XElement(Shopping + "PictureURL", (string)picture))));
        }
    }
}

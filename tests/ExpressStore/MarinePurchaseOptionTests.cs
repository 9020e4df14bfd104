/*
 * Checks the price text of MarinePurchaseOptionModel. A free chart update shows the download text
 * and no original price. A paid update shows the see-pricing prompt until a priced cart line is
 * set; after that it shows the sale price, with the list price as the original.
 */
using Dorleren.Omt.Express.UI.Marine;
using Networking.Omt.Dto.MarineChartService;
using Networking.Omt.Dto.ShopService;
using Xunit;
using Resx = Dorleren.Omt.Express.Properties.Resources;

namespace Tests.ExpressStore
{
    /// <summary>
    /// The price a chart update option shows on the marine purchase page.
    /// </summary>
    public class MarinePurchaseOptionTests
    {
        /// <summary>
        /// The update's DownloadPartNumber matches the ProductPartNumber of the cart line set later
        /// in the test.
        /// </summary>
        private static Chart CreateChart(bool isFree) => new Chart
        {
            ProductName = "Coastal",
            Update = new ChartUpdate { IsFree = isFree, DownloadPartNumber = "010-C1" }
        };

        [Fact]
        public void AFreeUpdateDownloadsAndAPaidOneShowsItsSalePriceOverTheListPrice()
        {
            var free = new MarinePurchaseOptionModel(CreateChart(true));
            Assert.Equal(Resx.Download, free.Price);
            Assert.Equal(string.Empty, free.OriginalPrice);

            var paid = new MarinePurchaseOptionModel(CreateChart(false));
            // The pricing prompt is the resx text; a missing text would show nothing.
            Assert.NotEmpty(paid.Price ?? string.Empty);
            Assert.Equal(Resx.SeePricing, paid.Price);
            // HasPrice stays false while no priced cart line has been set.
            Assert.False(paid.HasPrice);

            paid.PricedCartLine = new PricedShoppingCartLine
            {
                ProductPartNumber = "010-C1",
                ListPrice = new ProductPrice { Price = 69.99, FormattedPrice = "$69.99" },
                SalePrice = new ProductPrice { Price = 49.99, FormattedPrice = "$49.99" }
            };
            // With both prices set, Price shows the sale price's formatted text and OriginalPrice
            // shows the list price's.
            Assert.Equal("$49.99", paid.Price);
            Assert.Equal("$69.99", paid.OriginalPrice);
        }
    }
}

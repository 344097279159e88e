using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Models.Restful;
using prism = Prism.Events;
using System;
using System.Threading.Tasks;

namespace ValmeRia.Services.NewsFeeds.Product
{
    /// <summary>
    ///   Provides a class to represent a Product service.
    /// </summary>
    /// <seealso cref="ValmeRia.Services.RestService" />
    /// <seealso cref="ValmeRia.Services.NewsFeeds.Product.IProductService" />
    /// <inheritdoc cref="ValmeRia.Services.NewsFeeds.Product.IProductService" />
    public class ProductService : RestService, IProductService
    {
        #region Constructors
        /// <summary>
        ///   Initializes a new instance of the <see cref="ProductService" /> class.
        /// </summary>
        /// <param name="aggregator">The aggregator.</param>
        public ProductService(prism.IEventAggregator aggregator) : base(aggregator, new DorririaProductsClientFactory())
        {

        }
        #endregion

        #region Properties.
        /// <summary>
        ///   Gets the dorriria client factory.
        /// </summary>
        /// <value>The dorriria client factory.</value>
        private DorririaProductsClientFactory DorririaClientFactory => this.ClientFactory as DorririaProductsClientFactory;

        #endregion

        #region IProductService Methods.
        /// <summary>
        ///   Downloads the latest Product enhancements.
        /// </summary>
        /// <param name="link">The link.</param>
        /// <returns>The <see cref="string" /> response.</returns>
        public async Task<string> DownloadLatestEnhancementsAsync(string link)
        {
            // The link is handed to the inherited download helper unchanged. Any validation of the
            // address, or of what comes back, happens in that helper.
            return (await this.DownloadStringAsync(link));
        }
        #endregion
    }
}

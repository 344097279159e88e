using System;
using System.Threading.Tasks;

namespace ValmeRia.Services.NewsFeeds.Product
{
    /// <summary>
    ///   Provides a class to manage products.
    /// </summary>
    /// <seealso cref="ValmeRia.Services.NewsFeeds.Product.IProductManager" />
    /// <inheritdoc cref="IProductManager"/>
    public class ProductManager : IProductManager
    {
        #region Fields.
        /// <summary>
        /// Set once by the constructor; this manager only passes a fixed address through to it.
        /// </summary>
        private readonly IProductService productService;
        #endregion

        #region Constructors.
        /// <summary>
        ///   Initializes a new instance of the <see cref="ProductManager"/> class.
        /// </summary>
        /// <param name="product">The product service.</param>
        public ProductManager(IProductService product)
        {
            this.productService = product;
        }
        #endregion

        #region IProductManager Methods.
        /// <summary>
        ///   Downloads the latest product enhancements.
        /// </summary>
        /// <returns>The product enhancement data.</returns>
        /// <seealso cref="ValmeRia.Services.NewsFeeds.Product.IProductManager.DownloadLatestEnhancementsAsync"/>
        public async Task<string> DownloadLatestEnhancementsAsync()
        {
            // The feed address is fixed here, so callers cannot choose the source. The response is
            // returned as the raw downloaded string, with no parsing or conversion.
            return (await this.productService.DownloadLatestEnhancementsAsync(@"https://cdn.vendor.example/content/whatsnew/whatsnew.html"));
        }
        #endregion
    }
}

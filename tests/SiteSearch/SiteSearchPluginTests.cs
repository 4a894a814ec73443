/*
 * Checks that a plug-in deriving from SiteSearchPluginBase without overriding anything finds no
 * product and leaves the out value null.
 */
using CatalogLoaderCommon;
using SiteSearch;
using Xunit;

namespace Tests.SiteSearch
{
    public class SiteSearchPluginTests
    {
        /// <summary>
        /// A plug-in that keeps the base's search.
        /// </summary>
        private class PlainPlugin : SiteSearchPluginBase
        {
        }

        [Fact]
        public void APluginThatKeepsTheBaseSearchFindsNothing()
        {
            SiteSearchPluginBase plugin = new PlainPlugin();
            Assert.False(plugin.Find("Phone One", out Product product));
            Assert.Null(product);
        }
    }
}

/*
 * Runs WebAPIClientCore and WebAPIClientCategoryBuilder against the shared service and checks what
 * they read back from shop. The client id contains a space, and the calls still succeed with it.
 */
using System;
using System.Linq;
using CatalogLoaderCommon;
using CatalogLoaderWebAPIUI;
using Xunit;

namespace Tests.WebApiUI
{
    [Collection("service")]
    public class WebAPIClientTests
    {
        private readonly WebAPIClientCore _client;

        public WebAPIClientTests(ServiceFixture service)
        {
            _client = new WebAPIClientCore { ServiceUrl = service.Url, ClientId = "a b" };
        }

        [Fact]
        public void ClientCallsReadTheService()
        {
            Assert.Equal("Электроника", _client.CategoriesGet("shop", "root").Items.Single().Name);
            Assert.Equal(2, _client.CategoryProductsCountGet("shop", "2").Count);
            Assert.Equal("Phone One", _client.ProductGet("shop", "2", "p1").Items.Single().ProductName);
        }

        [Fact]
        public void ServerErrorIsRaisedWithItsMessage()
        {
            // An answer with HasError set reaches the caller as a plain Exception carrying the
            // service's message.
            var e = Assert.Throws<Exception>(() => _client.CategoriesGet("shop", "77"));
            Assert.Equal("Did not find category", e.Message);
        }

        [Fact]
        public void WebApiProduct2ProductPairsListsByIndex()
        {
            var item = _client.ProductGet("shop", "2", "p1").Items.Single();
            // An extra name with no matching value; the conversion still yields the one real
            // attribute, with its value black.
            item.DynamicAttributesNames.Add("no value");
            Product product = WebAPIClientCore.WebApiProduct2Product(item);
            Assert.Equal("p1", product.ID);
            Assert.Equal("Phone One", product.Name);
            Assert.Equal("Full", product.FullDescription);
            Assert.False(product.Available);
            Assert.Equal("black", product.GetAttributeValue(product.GetDynamicAttributes().Single(a => a.Key == "Цвет корпуса").Value));
            // Images come back as a map from URL to file name.
            Assert.Equal("p1.jpg", product.ImagesGet()["http://img/p1.jpg"]);
        }

        [Fact]
        public void BuildCatsFillsTheWholeTree()
        {
            var builder = new WebAPIClientCategoryBuilder { ApiClient = _client };
            var root = Category.CreateRootCategory();
            builder.BuildCats(root, "shop");
            // BuildCats fills the whole tree from the root; full names join parent and child names
            // with ->.
            Assert.Equal(new[] { "Электроника", "Электроника->Телефоны", "Электроника->Пустая" }, root.GetCategoryList(false).Select(c => c.GetFullName()));
        }
    }
}

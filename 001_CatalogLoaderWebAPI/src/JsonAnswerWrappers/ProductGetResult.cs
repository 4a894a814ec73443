/*
 * JSON wrapper for one product's details, sent as a one-item list. Every scalar field is a string,
 * with Available as "1" or "0". The dynamic-attribute name and value lists are filled pairwise, as
 * are the image name and URL lists, so equal indexes belong together. DynamicAttributesInImage
 * holds a base64 JPEG only for Free access and otherwise stays empty.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace CatalogLoaderWebAPI.JsonAnswerWrappers
{
    public class ProductGetResult : BaseResult
    {
        public List<ProductGetResultsItem> Items = new List<ProductGetResultsItem>();
    }
    public class ProductGetResultsItem
    {
        public string Art = "";
        public string Available = "";
        public string Color = "";
        public string Currency = "";
        public string FullDescription = "";
        public string MNP = "";
        public string Manufacturer = "";
        public string MetaDescription = "";
        public string MetaKeywords = "";
        public string MetaTitle = "";
        public string Price = "";
        public string ProductName = "";
        public string Quantity = "";
        public string Size = "";
        public string SmallDescription = "";
        public string Tags = "";
        public string Url = "";
        public string UrlRewrite = "";
        public string Weight = "";
        public List<string> DynamicAttributesNames = new List<string>();
        public List<string> DynamicAttributesValues = new List<string>();
        public string DynamicAttributesInImage = "";
        public List<string> ImageNames = new List<string>();
        public List<string> ImageUrls = new List<string>(); 
    }
}

namespace Connector.CcvShop.Api.Categories
{
    /// <summary>
    /// Represents a template for a category
    /// </summary>
    public class CategoryTemplate
    {
        /// <summary>
        /// The name of the category 
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// The description of the category 
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// The description_photo_size of the category 
        /// </summary>
        public string description_photo_size { get; set; }

        /// <summary>
        /// The description_photo_position of the category 
        /// </summary>
        public string description_photo_position{ get; set; }

        /// <summary>
        /// The description_photo of the category 
        /// </summary>
        public string description_photo { get; set; }

        /// <summary>
        /// The description_bottom of the category 
        /// </summary>
        public string description_bottom { get; set; }

        /// <summary>
        /// The searchwords of the category 
        /// </summary>
        public string searchwords { get; set; }

        /// <summary>
        /// The photo of the category 
        /// </summary>
        public string photo { get; set; }

        /// <summary>
        /// Whether or not to show the big photo 
        /// </summary>
        public bool? show_big_photo { get; set; }

        /// <summary>
        /// Whether or not to show the product photo in canvas 
        /// </summary>
        public bool? productphoto_in_canvas { get; set; }

        /// <summary>
        /// Whether or not to show the order button 
        /// </summary>
        public bool? show_orderbutton { get; set; }

        /// <summary>
        /// The order by filter for the deafult sort order of the categories 
        /// </summary>
        public string orderby { get; set; }

        /// <summary>
        /// The amount of item per page for category on the webshop front end
        /// </summary>
        public int? items_per_page { get; set; }

        /// <summary>
        /// The position in the system of categories
        /// </summary>
        public int? position { get; set; }

        /// <summary>
        /// The layout of category id. Reference to layout_of_categories\_id
        /// </summary>
        public int? layout_of_categories_id { get; set; }

        /// <summary>
        /// Whether or not to show the category on the front end of the webshop
        /// </summary>
        public bool? show_on_website { get; set; }

        /// <summary>
        /// The color of the category 
        /// </summary>
        public int? color { get; set; }

        /// <summary>
        /// The alternative color of the category 
        /// </summary>
        public int? color_alternative { get; set; }

        /// <summary>
        /// The meta description of the category 
        /// </summary>
        public string meta_description { get; set; }

        /// <summary>
        /// The meta keywords of the category 
        /// </summary>
        public string meta_keywords { get; set; }

        /// <summary>
        /// The page title of the category 
        /// </summary>
        public string page_title { get; set; }

        /// <summary>
        /// Whether bots are allowed on the page or not
        /// </summary>
        public bool? no_index { get; set; }

        /// <summary>
        /// Whether bots are allowed to follow the page or not
        /// </summary>
        public bool? no_follow { get; set; }

        /// <summary>
        /// The alias of the category. This is the route of the category on the front end of the webshop
        /// </summary>
        public string alias { get; set; }

        /// <summary>
        /// The deeplink of the category. This is the route of the category on the front end of the webshop
        /// </summary>
        public string deeplink { get; set; }

        /// <summary>
        /// The parent category id.
        /// </summary>
        public int? parentcategory_id { get; set; }
    }
}

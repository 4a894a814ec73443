/*
 * Carries a photo's file type, alt text, source and a nullable main-photo flag.
 */
namespace Connector.CcvShop.Api.Attributes
{
    public class AttributeCombinationPhotos
    {
        public string file_type { get; set; }
        public string alt { get; set; }
        public bool? is_mainphoto { get; set; }
        public string source { get; set; }
    }
}

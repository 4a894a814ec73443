using Connector.CcvShop.Interface;

namespace Connector.CcvShop.Api.Execute
{
    /// <summary>
    /// One request: the connection (the app's default when none is given), the optional language,
    /// the path with its query and the body data.
    /// </summary>
    public class ExecuteParams
    {
        public ExecuteParams(IConnectionCcvShop connection, string lan)
        {
            Connection = connection ?? AppInformation.Instance.Connection;
            Language = lan;
        }

        public IConnectionCcvShop Connection { get; }
        public string Language { get; }
        public string Uri { get; set; }
        public object Data { get; set; }

        /// <summary>
        /// Takes a path or an absolute address (such as a page's next link) and keeps its path and query.
        /// </summary>
        public void SetUri(string uri)
        {
            System.Uri absolute;
            Uri = System.Uri.TryCreate(uri, System.UriKind.Absolute, out absolute) && absolute.Scheme.StartsWith("http") ? absolute.PathAndQuery : uri;
        }
    }
}

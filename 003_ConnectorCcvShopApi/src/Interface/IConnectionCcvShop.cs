namespace Connector.CcvShop.Interface
{
    /// <summary>
    /// What a call needs to reach one shop and sign its requests. The library's caller implements it.
    /// </summary>
    public interface IConnectionCcvShop
    {
        string BaseUrl { get; }
        string PublicKey { get; }
        string SecretKey { get; }
    }

    /// <summary>
    /// The app's own data: its id and the connection used when a call is given none.
    /// </summary>
    public class AppInformation
    {
        public static AppInformation Instance { get; } = new AppInformation();

        public int AppId { get; set; }
        public IConnectionCcvShop Connection { get; set; }
    }
}

/*
 * Hosts Service as a web HTTP endpoint at the ServiceUrl setting and blocks the console thread
 * until Enter is pressed, then closes the host.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;

using CatalogLoader;
using CatalogLoaderCommon;
namespace CatalogLoaderWebAPI
{
    public class Core
    {
        public void Run()
        {
            Console.WriteLine("CatalogLoader.WebAPI server will be started on url: {0}", Properties.Settings.Default.ServiceUrl);
            Uri baseAddress = new Uri(Properties.Settings.Default.ServiceUrl);
            WebServiceHost host = new WebServiceHost(typeof(Service), baseAddress);

            try
            {
                // The empty relative address puts the endpoint at the base URL itself.
                host.AddServiceEndpoint(typeof(IService), new WebHttpBinding(),
                                        "");
                host.Open();
                Console.WriteLine("Started");
                Console.WriteLine("Press <ENTER> to terminate");
                Console.ReadLine();

                host.Close();
            }
            catch (CommunicationException ce)
            {
                // A CommunicationException from opening or closing leads to Abort instead of
                // Close. Other exception types propagate out of Run.
                Console.WriteLine("An exception occurred: {0}", ce.Message);
                Console.WriteLine("Press <ENTER> to terminate");
                Console.ReadLine();
                host.Abort();
            }
        }
    }
}

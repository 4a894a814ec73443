/*
 * Starts the catalog web service once for a test collection and gives the tests its address, data
 * folder and start-up output. The constructor writes a sample catalog as shop.clp into a fresh
 * temporary folder, picks a free loopback port, and puts both into the service settings. It then
 * runs Core.Run on a background thread with the console redirected. Console input is an
 * EnterReader whose ReadLine blocks on a shared event, so the service keeps serving until Dispose
 * sets that event. SampleCatalog and ReadClp let tests write and read .clp files of the same tree.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CatalogLoader;
using CatalogLoaderCommon;
using CatalogLoaderWebAPI;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the web service through Core.Run on a free localhost port, over a temporary DataFolder
    /// that holds shop.clp (written with ConvertCategory2Clp). Core.Run serves until its console line comes.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        /// <summary>
        /// A random 32-hex-digit name keeps each fixture's folder apart from any other.
        /// </summary>
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "clp-" + Guid.NewGuid().ToString("N"));
        public readonly string Url;
        public readonly string StartOutput;
        private readonly ManualResetEvent _enter = new ManualResetEvent(false);
        private readonly Thread _thread;

        public ServiceFixture()
        {
            Directory.CreateDirectory(DataFolder);
            DatabaseConverterHelper.ConvertCategory2Clp(SampleCatalog(), Path.Combine(DataFolder, "shop.clp"), null);
            // Port 0 makes the OS pick a free port; the listener is stopped at once so the service
            // can bind the same number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = string.Format("http://localhost:{0}/", ((IPEndPoint)listener.LocalEndpoint).Port);
            listener.Stop();
            // Set before the service thread starts, so Core.Run sees this folder and address.
            CatalogLoaderWebAPI.Properties.Settings.Default["DataFolder"] = DataFolder;
            CatalogLoaderWebAPI.Properties.Settings.Default["ServiceUrl"] = Url;

            var output = new StringWriter();
            var consoleOut = Console.Out;
            // Output goes to a StringWriter so the loop below can see when the service has printed
            // its prompt.
            Console.SetOut(output);
            Console.SetIn(new EnterReader(_enter));
            _thread = new Thread(() => new Core().Run()) { IsBackground = true };
            _thread.Start();
            // Polls at most 200 times, 50 ms apart, so it waits about 10 seconds for a line
            // containing Press and goes on even if none came.
            for (int i = 0; i < 200 && !output.ToString().Contains("Press"); i++)
            {
                Thread.Sleep(50);
            }
            // The real console is restored for the rest of the run; StartOutput keeps what was
            // printed up to here.
            Console.SetOut(consoleOut);
            StartOutput = output.ToString();
        }

        /// <summary>
        /// root: "Электроника" (id 1) with "Телефоны" (id 2, products p1 and p2) and "Пустая" (id 3).
        /// </summary>
        public static Category SampleCatalog()
        {
            var root = Category.CreateRootCategory();
            var electronics = root.AddCategory("Электроника", "1");
            var phones = electronics.AddCategory("Телефоны", "2");
            electronics.AddCategory("Пустая", "3");
            var p1 = new Product { ID = "p1", Name = "Phone One", Art = "p1", Price = "100", FullDescription = "Full", SmallDescription = "Small" };
            p1.ImageAdd("http://img/p1.jpg", "p1.jpg");
            p1.AddDynamicAttribute("Цвет корпуса", "black");
            phones.Products.Add(p1);
            phones.Products.Add(new Product { ID = "p2", Name = "Phone Two", Art = "p2" });
            return root;
        }

        /// <summary>
        /// The whole tree of a .clp file, with the products.
        /// </summary>
        public static Category ReadClp(string file)
        {
            var provider = ProjectHelper.CreateNewEmbProviderSql();
            provider.ClpFile = file;
            Assert.True(provider.Init(out string error));
            Assert.True(provider.GetRootCategory(true, out Category root, out error));
            provider.Terminate(out error);
            return root;
        }

        public T Get<T>(string method)
        {
            using (var wc = new WebClient { Encoding = System.Text.Encoding.UTF8 })
            {
                // The method argument carries its own query string; UTF-8 is set so Cyrillic names
                // decode correctly.
                return JsonConvert.DeserializeObject<T>(wc.DownloadString(Url + method));
            }
        }

        public void Dispose()
        {
            // Releases the blocked ReadLine so Run can finish; because the thread is a background
            // thread, a Join that times out after 5 s won't keep the process alive.
            _enter.Set();
            _thread.Join(5000);
        }

        private class EnterReader : TextReader
        {
            private readonly ManualResetEvent _enter;
            public EnterReader(ManualResetEvent enter) { _enter = enter; }
            /// <summary>
            /// Blocks until Dispose sets the event, then answers an empty line.
            /// </summary>
            public override string ReadLine() { _enter.WaitOne(); return ""; }
        }
    }

    /// <summary>
    /// Every class marked [Collection("service")] shares one ServiceFixture, made before its first
    /// test and disposed after its last.
    /// </summary>
    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}

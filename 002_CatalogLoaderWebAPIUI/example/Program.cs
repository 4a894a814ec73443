using System;
using System.Configuration;
using System.Windows.Forms;
using CatalogLoaderWebAPIUI;

namespace WebContentExample
{
    /// <summary>
    /// A window with the web content control, talking to the service at the address in App.config.
    /// </summary>
    public static class Program
    {
        public static Form CreateMainForm(string serviceUrl)
        {
            var form = new Form { Text = "CatalogLoader.WebAPI", Width = 900, Height = 600 };
            var control = new WebContentUserControl { Dock = DockStyle.Fill };
            control.ApiClient.ServiceUrl = serviceUrl;
            form.Controls.Add(control);
            return form;
        }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(CreateMainForm(ConfigurationManager.AppSettings["ServiceUrl"]));
        }
    }
}

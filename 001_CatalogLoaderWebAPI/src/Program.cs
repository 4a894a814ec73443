/*
 * Entry point: runs Core, which hosts the service until Enter is pressed.
 */
namespace CatalogLoaderWebAPI
{
    class Program
    {
        static void Main(string[] args)
        {
            Core core = new Core();
            core.Run();
        }
    }
}

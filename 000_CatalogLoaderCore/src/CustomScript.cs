using System;
using CatalogLoaderCommon;

namespace CatalogLoader
{
    /// <summary>
    /// Base of a template's custom script: RunProduct may change each product before it is saved.
    /// </summary>
    public class CustomScriptBase
    {
        public virtual void RunProduct(RunProductScriptParameters parameters)
        {
        }
    }

    public class RunProductScriptParameters
    {
        public Category Category { get; set; }
        public Product Product { get; set; }
        public Runnable Process { get; set; }
    }
}

namespace CatalogLoader.Utils
{
    public static class CSharpScriptRunner
    {
        /// <summary>
        /// Compiles a script's C# code against the core; false with the compiler's messages when it fails.
        /// </summary>
        public static bool LoadScript(string script, out CSScriptLibrary.AsmHelper helper, out string error)
        {
            helper = null;
            error = "";
            try
            {
                helper = new CSScriptLibrary.AsmHelper(CSScriptLibrary.CSScript.LoadCode(script, typeof(CustomScriptBase).Assembly.Location));
                return true;
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
        }
    }
}

// Stand-in for CS-Script (stubs/), which no registry serves here: only the members the project's
// CSharpScriptRunner and ExcelImporter call, compiling through the framework's CodeDom C# compiler.
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp;

namespace CSScriptLibrary
{
    public static class CSScript
    {
        /// <summary>
        /// Compiles C# code in memory against System, System.Core and the given assemblies; a compile
        /// error throws with the compiler's messages.
        /// </summary>
        public static Assembly LoadCode(string code, params string[] refAssemblies)
        {
            var parameters = new CompilerParameters(new[] { "System.dll", "System.Core.dll" }.Concat(refAssemblies).ToArray()) { GenerateInMemory = true };
            using (var compiler = new CSharpCodeProvider())
            {
                var results = compiler.CompileAssemblyFromSource(parameters, code);
                if (results.Errors.HasErrors)
                {
                    throw new Exception(string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString())));
                }
                return results.CompiledAssembly;
            }
        }
    }

    public class AsmHelper
    {
        private readonly Assembly _assembly;

        public AsmHelper(Assembly assembly)
        {
            _assembly = assembly;
        }

        /// <summary>
        /// A new instance of the script's type of that name (with or without its namespace).
        /// </summary>
        public object CreateObject(string typeName)
        {
            var type = _assembly.GetTypes().First(t => t.FullName == typeName || t.Name == typeName);
            return Activator.CreateInstance(type);
        }
    }
}

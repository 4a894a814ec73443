// Stand-in for LateBindingApi.Excel / LateBindingApi.VBIDE (stubs/): Excel is a host program that is not
// here. A plain stand-in with only the members ExcelImporter.CsvExportOld calls; it keeps nothing and runs
// nothing.
using LateBindingApi.VBIDE;

namespace LateBindingApi.Excel
{
    public class Application
    {
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();

        /// <summary>
        /// Runs no macro and returns null, whereas Excel's Application.Run executes the named macro
        /// and returns its result.
        /// </summary>
        public object Run(string macro)
        {
            return null;
        }

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Open(string fileName)
        {
            return new Workbook();
        }

        public Workbook this[int index] => new Workbook();
    }

    public class Workbook
    {
        public VBProject VBProject { get; } = new VBProject();

        public void Close()
        {
        }
    }
}

namespace LateBindingApi.VBIDE
{
    public class VBProject
    {
        public VBComponents VBComponents { get; } = new VBComponents();
    }

    public class VBComponents
    {
        public VBComponent Add(Enums.Vbext_ComponentType type)
        {
            return new VBComponent();
        }
    }

    public class VBComponent
    {
        public string Name { get; set; }
        public CodeModule CodeModule { get; } = new CodeModule();
    }

    public class CodeModule
    {
        public void InsertLines(int line, string code)
        {
        }
    }
}

namespace LateBindingApi.VBIDE.Enums
{
    public enum Vbext_ComponentType
    {
        vbext_ct_StdModule = 1
    }
}

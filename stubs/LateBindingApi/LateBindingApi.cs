// Stand-in for LateBindingApi.Excel / LateBindingApi.VBIDE (stubs/): Excel is a host program that is not
// here. Only the members ExcelImporter.CsvExportOld calls; it keeps what it is told (the workbooks opened,
// the code modules inserted, the macros run) and runs nothing.
using System.Collections.Generic;
using LateBindingApi.VBIDE;

namespace LateBindingApi.Excel
{
    public class Application
    {
        public static readonly List<Application> Instances = new List<Application>();

        public Application()
        {
            Instances.Add(this);
        }

        public bool DisplayAlerts { get; set; } = true;
        public Workbooks Workbooks { get; } = new Workbooks();
        public List<string> MacrosRun { get; } = new List<string>();
        public bool Quitted { get; private set; }

        public object Run(string macro)
        {
            MacrosRun.Add(macro);
            return null;
        }

        public void Quit()
        {
            Quitted = true;
        }
    }

    public class Workbooks
    {
        private readonly List<Workbook> _workbooks = new List<Workbook>();

        public Workbook Open(string fileName)
        {
            var workbook = new Workbook { FullName = fileName };
            _workbooks.Add(workbook);
            return workbook;
        }

        /// <summary>
        /// 1-based, as in Excel.
        /// </summary>
        public Workbook this[int index] => _workbooks[index - 1];
    }

    public class Workbook
    {
        public string FullName { get; set; }
        public VBProject VBProject { get; } = new VBProject();
        public bool Closed { get; private set; }

        public void Close()
        {
            Closed = true;
        }
    }
}

namespace LateBindingApi.VBIDE
{
    public class VBProject
    {
        public VBComponents VBComponents { get; } = new VBComponents();
    }

    public class VBComponents : List<VBComponent>
    {
        public VBComponent Add(Enums.Vbext_ComponentType type)
        {
            var component = new VBComponent { Type = type };
            base.Add(component);
            return component;
        }
    }

    public class VBComponent
    {
        public Enums.Vbext_ComponentType Type { get; set; }
        public string Name { get; set; }
        public CodeModule CodeModule { get; } = new CodeModule();
    }

    public class CodeModule
    {
        public List<string> Lines { get; } = new List<string>();

        public void InsertLines(int line, string code)
        {
            Lines.Insert(line - 1, code);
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

/*
 * Converts an Excel workbook into a category and product tree and saves it as a .clp file.
 * MainProcess builds the starting tree in Init and dumps the workbook to a temporary CSV through
 * CsvExport. It then lets the CsvSmartReader's OnLineRead handler process records: each record is
 * split into Columns and classified by ExcelOneRowLoader.Analyse, and then it either moves
 * _activeCategory through CategoryActiveSet or, after the optional custom script, attaches a
 * product to _activeCategory. A product therefore lands in whatever category the rows before it
 * made active. On OnFileFinished the tree is logged and written by SaveResults, and the finally
 * block removes the temporary CSV.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using System.Globalization;

using CatalogLoaderCommon;
using CatalogLoader;

using LateBindingApi.Excel;
using LateBindingApi.VBIDE;


namespace DataConvertor.ExcelImporter
{
    public class ExcelImporter : Runnable
    {
        /// <summary>
        /// One loader is reused for every record: Analyse resets its Categories and Product each
        /// time, and Init gives it the log and the extraction rules.
        /// </summary>
        readonly ExcelOneRowLoader _excelOneRowLoader = new ExcelOneRowLoader();
        
        /// <summary>
        /// Holds the whole tree that SaveResults converts, whether it was loaded from TreeFile or
        /// built here.
        /// </summary>
        private CatalogLoaderCommon.Category _root = null;
        /// <summary>
        /// Products are added to this category, so it must be set before any product row is
        /// handled; Init starts it at the Unknown category.
        /// </summary>
        private CatalogLoaderCommon.Category _activeCategory = null;        
        private CatalogLoaderCommon.Category _unknownCategory = null;
        /// <summary>
        /// Source of category IDs in the non-outline branch: the first assigned ID is "1000", then
        /// "1001", and so on. CategoryIdGetNext is used for the outline branch instead.
        /// </summary>
        private int _categoryNewIdx = 1000;

        /// <summary>
        /// Fallback article numbers for products with an empty Art: the first gets "1000", the next
        /// "1001".
        /// </summary>
        private int _productNewIdx = 1000;
        /// <summary>
        /// Maps each level to the latest category seen at that level. MainProcess seeds level 0
        /// with _root, so a level-1 category attaches to the root. A level-3 row before any level-2
        /// row finds no parent, and the lookup exception is rethrown as "Invalid sequence".
        /// </summary>
        private readonly Dictionary<int, CatalogLoaderCommon.Category> _level2Cat = new Dictionary<int,CatalogLoaderCommon.Category>();
        public TemplateSettings TemplateSettings = new TemplateSettings();
        
        /// <summary>
        /// Stays null when no script is configured, when loading fails, or when the created object
        /// is not a CustomScriptBase; RunScript then does nothing.
        /// </summary>
        private CustomScriptBase _customScript = null;

        private string _csvTempFile = "";
        private CsvSmartReader _csvReader = new CsvSmartReader();
        /// <summary>
        /// long.MinValue is a sentinel meaning "not seeded yet", so the first CategoryIdGetNext
        /// call asks the tree for a unique starting ID.
        /// </summary>
        private long _categoryIdGetNext = long.MinValue;

        public string TargetClpFile = "";

        /// <summary>
        /// Compiles TemplateSettings.Script and creates its "CustomScript" class. A load failure is
        /// only logged, so the conversion continues without a script.
        /// </summary>
        private void ScriptLoad()
        {
            CSScriptLibrary.AsmHelper ash = null;
            string error = "";

            if (string.IsNullOrEmpty(TemplateSettings.Script))
            {
                return;
            }

            if (CatalogLoader.Utils.CSharpScriptRunner.LoadScript(TemplateSettings.Script, out ash, out error))
            {
                _customScript = ash.CreateObject("CustomScript") as CustomScriptBase;
            }
            else
            {
                m_ti.AddLogError("LoadCustomScript", error);
            }
        }

        /// <summary>
        /// Must run before the CSV is read: it wires the row loader and creates _root, which
        /// CategoryActiveSet, the level map and SaveResults all depend on.
        /// </summary>
        private void Init()
        {
            // - загрузим переписыватель
            ScriptLoad();

            _excelOneRowLoader.m_ti = m_ti;
            _excelOneRowLoader.AttributeConfigs = TemplateSettings.Rules;

            // - загрузим справочник дерева если есть
            if (TemplateSettings.TreeUse) // из файла
            {
                string info = "";
                _root = CatalogLoaderCommon.Category.LoadAsGrabCatalog(TemplateSettings.TreeFile, out info);
            }
            else // начнем строить своё. Возможно будет переписано
            {
                _root = CatalogLoaderCommon.Category.CreateRootCategory();
            }
            // Added in both tree modes with ID "9999" and made active, so products that appear
            // before any category row are kept under it.
            _unknownCategory = _root.AddCategory("Unknown"); _unknownCategory.ID = "9999";
            _activeCategory = _unknownCategory;
        }

        /// <summary>
        /// Uses a post-increment: if GetUniqCategoryId returns 500, the calls return "500", then
        /// "501". The invariant culture keeps the digits free of locale formatting.
        /// </summary>
        public string CategoryIdGetNext()
        {
            if (_categoryIdGetNext == long.MinValue)
            {
                _categoryIdGetNext = _root.GetUniqCategoryId();
            }

            return _categoryIdGetNext++.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Chooses the category that following products go into, either from the outline path or
        /// from the row's category levels.
        /// </summary>
        private void CategoryActiveSet()
        {
            if (_excelOneRowLoader.Categories.Count == 0)
            {
                return;
            }
            
            // Builds the path "A", "A->B", and so on, and creates any prefix missing from the
            // tree. For example, names "Tools" and "Drills" check "Tools", then "Tools->Drills".
            // The path ends as "Tools->Drills->", the trim leaves "Tools->Drills", and that
            // category becomes active.
            if (TemplateSettings.OutlineUse) // в зависимости от группировки
            {
                // OutlineLevel keeps the ExcellRow constructor's long.MinValue until Check copies
                // a matched cell's outline.
                if (_excelOneRowLoader.ActiveRow.OutlineLevel == long.MinValue)
                {
                    throw new Exception("ActiveRow.OutlineLevel is now defined...");
                }

                // соберем полное имя
                var path = "";
                foreach (var catAct in _excelOneRowLoader.Categories)
                {
                    if (string.IsNullOrEmpty(catAct.Name))
                    {
                        return; // у нас уже обработали продукт - так что категория уже определена.
                    }

                    path += catAct.Name;
                    if (_root.FindCategoryByPath(path) == null) // если не найден - создадим
                    {
                        var cat = _root.CreateSubcategoriesFromString(path);
                        cat.ID = CategoryIdGetNext();
                    }
                    path += "->";
                }
                path = path.Substring(0, path.LastIndexOf("->")); // полное имя
                _activeCategory = _root.FindCategoryByPath(path);
            }
            else
            {
                // - выберем ту которая требуется по уровню
                Category catActive = null;
                // Prefers the category one level below the current one. For example, with level 1
                // active, a row with categories at levels 1 and 2 selects level 2.
                foreach (var cat in _excelOneRowLoader.Categories)
                {
                    if (cat.Level == _activeCategory.Level + 1)
                    {
                        catActive = cat;
                        break;
                    }
                }
                
                // is not any lower level category was detected
                if (catActive == null)
                {
                    // If nothing is one level deeper, the choice depends on whether the active
                    // category already holds products: the deepest category on the row is taken
                    // when it holds none, otherwise the shallowest.
                    if (_activeCategory.Products.Count == 0) // мы внутри ветки - близкий уровень
                    {
                        catActive = _excelOneRowLoader.Categories[_excelOneRowLoader.Categories.Count - 1];
                    }
                    else // мы получили выше или ниже уровень - откатимся до самой верхней
                    {
                        catActive = _excelOneRowLoader.Categories[0];
                    }
                }

                _activeCategory = catActive;
                // IDs are assigned only when empty, so a category that already has an ID keeps it.
                if (string.IsNullOrEmpty(_activeCategory.ID))
                {
                    _activeCategory.ID = _categoryNewIdx.ToString(); 
                    _categoryNewIdx++;
                }

                // With a loaded tree, the row's category is swapped for the one of the same name
                // in the tree. Names missing from the tree are logged and added under the root
                // with a new ID.
                if (TemplateSettings.TreeUse)
                {
                    var foundCategory = _root.FindCategoryByName(_activeCategory.Name);
                    if (foundCategory == null)
                    {
                        m_ti.AddLogError(string.Format("Did not find Category '{0}' in TreeFile.", _activeCategory.Name));
                        _activeCategory = _root.AddCategory(_activeCategory.Name);
                        _activeCategory.ID = _categoryNewIdx.ToString();
                        _categoryNewIdx++;
                    }
                    else
                    {
                        _activeCategory = foundCategory;
                    }
                }
                else
                {                    
                    // Records this category as the latest at its level and attaches it to the
                    // latest category one level up. For example, a level-2 category goes under
                    // _level2Cat[1].
                    _level2Cat[_activeCategory.Level] = _activeCategory;
                    try
                    {
                        _level2Cat[_activeCategory.Level - 1].AddCategory(_activeCategory);
                    }
                    catch (Exception e)
                    {
                        throw new Exception(string.Format("Invalid sequence in categories . Level {0}. Error {1}.", _activeCategory.Level, e.Message));
                    }
                }
                m_ti.AddLogInfo("Category detected. " + _activeCategory.ToString() + ". " + _activeCategory.GetFullName());
            }
        }

        /// <summary>
        /// Delegates the dump to ExcelNpoiHelper1, passing the source workbook and the target path;
        /// the helper's result object is discarded.
        /// </summary>
        public void CsvExport(string exportToCsvFile)
        {
            var npoiHelper = new ExcelNpoiHelper1();
            npoiHelper.m_ti = m_ti;
            npoiHelper.ExcelFile = TemplateSettings.ExcelFile;
            npoiHelper.ExcelFileDump = exportToCsvFile;
            object result;
            npoiHelper.MainProcess(null, out result);
        }

        /// <summary>
        /// Drives Excel through late binding: it opens the workbook, injects the ExcelCsvExport
        /// macro resource as a new standard module and runs CatalogLoader_ExcelCsvExport, which
        /// writes the dump.
        /// </summary>
        public void CsvExportOld(string exportToCsvFile)
        {
            var excelAppl = new LateBindingApi.Excel.Application();
            try
            {
                excelAppl.DisplayAlerts = false;
                excelAppl.Workbooks.Open(TemplateSettings.ExcelFile);
                var excelWorkBook = excelAppl.Workbooks[1];
                // The macro resource contains a fixed placeholder path, which is replaced with the
                // requested target file.
                var exportMacro = CatalogLoader.Properties.Resources.ExcelCsvExport.Replace(@"d:\test.txt", exportToCsvFile);
                var scriptModule = excelWorkBook.VBProject.VBComponents.Add(LateBindingApi.VBIDE.Enums.Vbext_ComponentType.vbext_ct_StdModule);
                scriptModule.Name = "MyNewCodeModule";
                scriptModule.CodeModule.InsertLines(1, exportMacro);            
                excelAppl.Run("CatalogLoader_ExcelCsvExport");
                excelWorkBook.Close();
            }
            finally
            {
                // With DisplayAlerts off, Quit also closes a workbook left open by a failure above.
                excelAppl.Quit();
            }
        }
        public override void MainProcess(object[] parameters, out object result)
        {
            base.MainProcess(parameters, out result);

            try
            {
                // - конвертируем во временный csv
                _csvTempFile = Path.Combine(UtilSmall.ApplicationDataDirectory, Path.GetFileNameWithoutExtension(TemplateSettings.ExcelFile) + "csv");
                if (File.Exists(_csvTempFile))
                {
                    File.Delete(_csvTempFile);
                }

                // Init runs before the export and before the reader, because the handlers below
                // use _root and _activeCategory.
                Init();
                CsvExport(_csvTempFile);

                // - файл экспорта закрыт
                // - темп файл с csv данными готов
                _csvReader.CsvDelimeter = '^';
                _csvReader.CsvWrapper = '~';
                _csvReader.Enc = Encoding.Default;
                _csvReader.SourceFile = _csvTempFile;
                _csvReader.OnLineRead += reader =>
                {
                    // = прочитаем новую строчку
                    _excelOneRowLoader.ActiveRow = new ExcellRow();
                    _excelOneRowLoader.ActiveRow.Idx = (int)_csvReader._csvReader.CurrentRecordIndex; // выделим для нее ту же строчку и столбец
                    _excelOneRowLoader.Columns = new List<string>();

                    // - волшебно получаем значения
                    bool isProperRow = false;
                    // Columns are collected until GetCsvValue fails, so a trailing extra field
                    // ends the loop instead of adding a value.
                    for (int i = 0; i < _csvReader._csvReader.FieldCount; i++)
                    {
                        string val;
                        if (!_csvReader.GetCsvValue(i, out val))
                        {
                            break; // еще сюрприз - почему то есть лишний столбец
                        }
                        _excelOneRowLoader.Columns.Add(val);
                    }

                    // A row can be both a category and a product. The category is handled first,
                    // so the product goes into the category named on the same row.
                    _excelOneRowLoader.Analyse();

                    // = обработаем
                    if (_excelOneRowLoader.IsCategory) // обработаем категорию
                    {
                        isProperRow =true;
                        CategoryActiveSet();
                    }
                    if (_excelOneRowLoader.IsProduct) // обработаем продукт
                    {
                        isProperRow = true;

                        // The script runs before the Exportable and Art checks, so those checks
                        // see the product as the script left it.
                        RunScript();
                        
                        if (_excelOneRowLoader.Product.Exportable) // загружать только если можно
                        {
                            if (string.IsNullOrEmpty(_excelOneRowLoader.Product.Art))
                            {
                                _excelOneRowLoader.Product.Art = _productNewIdx++.ToString();
                            }
                            m_ti.AddLogProduct(_excelOneRowLoader.Product, "");
                            this._activeCategory.ProductsAdd(_excelOneRowLoader.Product);
                        }
                        else
                        {
                            m_ti.AddLogInfo("Product is not available. " + _excelOneRowLoader.Product.ToString());
                        }
                    }

                    // Rows that match neither a category nor a product are logged with their row
                    // number.
                    if (!isProperRow)
                    {
                        m_ti.AddLogError("Unknown row", _excelOneRowLoader.ActiveRow.ToString());
                    }                    
                };
                _csvReader.OnFileFinished += reader =>
                {
                    // tree creation result
                    m_ti.AddLogInfo("Categories tree:");
                    m_ti.AddLogInfo(_root.DumpTree("#"));

                    // *** конвертируем в clp
                    SaveResults();
                };
                // Seeded after Init has created _root and before reading starts, so level-1
                // categories have a parent.
                _level2Cat[0] = _root;
                _csvReader.Read();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Cleanup errors are swallowed so they do not replace the outcome of the
                // conversion.
                try
                {
                    if (File.Exists(_csvTempFile))
                    {
                        File.Delete(_csvTempFile);
                    }
                }
                catch
                {
                }
            }            
        }

        /// <summary>
        /// Hands the script the active category, the current product and this importer.
        /// </summary>
        private void RunScript()
        {
            if (_customScript == null)
            {
                return;
            }

            _customScript.RunProduct(new RunProductScriptParameters
            {
                Category = _activeCategory,
                Product = _excelOneRowLoader.Product,
                Process = this
            });
        }

        /// <summary>
        /// The output name is the workbook name plus a time label, with the .clp extension. For
        /// example, "Prices.xlsx" becomes "Prices" + label + ".clp" in the application data
        /// directory.
        /// </summary>
        private void SaveResults()
        {            
            m_ti.AddLogInfo(">>>>> Convertion started");
            var file = Path.GetFileNameWithoutExtension(TemplateSettings.ExcelFile) + UtilSmall.TimeLabelGet() + ".clp";
            var clpFile = Path.Combine(UtilSmall.ApplicationDataDirectory, file);            

            DatabaseConverterHelper.ConvertCategory2Clp(_root, clpFile, null);
            m_ti.AddLogInfo(clpFile);

            m_ti.AddLogInfo("<<<<< Convertion finished");
        }

        /// <summary>
        /// Opens newClp through an embedded SQL provider, wraps it as a category provider and runs
        /// CatalogLoaderDbUpdater, with targetClp passed as the HttpTunnelLink. The info text from
        /// prov.Init is discarded.
        /// </summary>
        public static void ClpFileUpdate(TaskInfo m_ti, string targetClp, string newClp)
        {
            string info = "";
            var prov = ProjectHelper.CreateNewEmbProviderSql();
            prov.ClpFile = newClp;
            prov.Init(out info);
            var provNew = new CategoryProviderInDb();
            provNew.Provider = prov;            

            var updater = new CatalogLoaderDbUpdater();
            updater.m_webShopAccess = new WebShopAccessSettings();
            updater.m_webShopAccess.HttpTunnelLink = targetClp;
            updater.CategoryProvider = provNew;
            updater.Init();
            updater.m_ti = m_ti;
            object x;
            updater.MainProcess(null, out x);
        }
    }
}

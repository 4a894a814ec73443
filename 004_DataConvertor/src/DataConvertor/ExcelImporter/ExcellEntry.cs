/*
 * Base entry holding an ExcelHelper reference, null by default.
 */
using LateBindingApi.Excel;
using CatalogLoader;

namespace DataConvertor.ExcelImporter
{
    public class ExcellEntry
    {
        public ExcelHelper ExcelHelper = null;
    }
}

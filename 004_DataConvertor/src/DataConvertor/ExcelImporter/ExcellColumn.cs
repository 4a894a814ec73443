/*
 * Column entry whose index defaults to 1.
 */
namespace DataConvertor.ExcelImporter
{
    public class ExcellColumn : ExcellEntry
    {
        public int Idx = 1;
    }
}

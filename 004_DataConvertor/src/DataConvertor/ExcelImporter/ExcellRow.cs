/*
 * Represents one CSV record as an Excel row and tests cell templates against it. Check parses the
 * template's column from the record and caches the result in _key2Cell. On a match it stores the
 * cell's outline level and returns the cell's text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LateBindingApi.Excel;
using LateBindingApi.VBIDE;
using CatalogLoader;

namespace DataConvertor.ExcelImporter
{
    public partial class ExcellRow : ExcellEntry
    {
        public int Idx = 0;
        public long OutlineLevel = 0;

        public override string ToString()
        {
            return string.Format("Row: {0}. ", Idx);
        }

        public bool Check(ExcelCellTemplateEntry cellTemplate, List<string> columns, out string cellTextVal)
        {
            cellTextVal = "";
            ExcelCellTemplateEntry cell = null;

            // The key combines row and column. For example, Idx 5 and column 3 give "5_3". The
            // cache belongs to this row, so each new row starts empty.
            var key = String.Format("{0}_{1}", Idx, cellTemplate.Column);
            if (_key2Cell.ContainsKey(key)) // такое уже было
            {
                cell = _key2Cell[key];
            }
            else // новое считали и сохранили
            {
                cell = ExcelCellTemplateEntry.ReadExcelCellTemplateEntryFromCsv(cellTemplate.Column, columns);                
                _key2Cell[key] = cell;
            }           
            if (cellTemplate.IsTheSame(cell)) // подходящая строка
            {
                // The outline level is stored on any template match, even when the text turns out
                // empty and Check returns false.
                OutlineLevel = cell.Outline;

                // Template columns are 1-based. For example, column 3 reads columns[2].
                var text = ReadValue(columns, cellTemplate.Column - 1);
                if (text != null)
                {
                    cellTextVal = text;
                }
                if(!string.IsNullOrEmpty(cellTextVal))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns "" for an index past the end. Text from the first "[[[" onward is cut off, so
        /// "Drill[[[x" becomes "Drill".
        /// </summary>
        private string ReadValue(List<string> columns, int column)
        {
            string result = "";
            if (column < columns.Count)
            {
                result = columns[column];
                var start = result.IndexOf("[[[");
                if (start >= 0)
                {
                    result = result.Substring(0, start);
                }
            }
            return result;
        }

        public ExcellRow()
        {
            Idx = 1;
            _key2Cell = new Dictionary<string, ExcelCellTemplateEntry>();
            // long.MinValue marks "no outline seen yet"; CategoryActiveSet throws in outline mode
            // while it remains.
            OutlineLevel = long.MinValue;
        }
    }
}

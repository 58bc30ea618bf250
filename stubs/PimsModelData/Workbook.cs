// Stand-in for the maker's workbook library (IAspenWorkbook, IAspenSheet, FlexCelWorkbook), with
// only the members the viewer's Excel export calls; NPOI reads and writes the workbook.
using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Aspentech.SupplyChain.PIMS.PimsModelData
{
    public interface IAspenSheet
    {
        void SetCellValue(int row, int col, object value);
        void SetFormattedCellValue(int row, int col, object value, string format);
    }

    public interface IAspenWorkbook
    {
        IAspenSheet addAspenSheet(string name);
    }

    /// <summary>
    /// A workbook of the kind the file's extension names: .xlsx gives an XSSF workbook, anything
    /// else an HSSF (.xls) one.
    /// </summary>
    public class FlexCelWorkbook : IAspenWorkbook
    {
        IWorkbook workbook;

        public FlexCelWorkbook(string file, bool create)
        {
            bool xlsx = string.Equals(Path.GetExtension(file), ".xlsx", StringComparison.OrdinalIgnoreCase);
            if (create)
            {
                workbook = xlsx ? new XSSFWorkbook() : new HSSFWorkbook();
            }
            else
            {
                using (FileStream stream = File.OpenRead(file))
                {
                    workbook = WorkbookFactory.Create(stream);
                }
            }
        }

        /// <summary>
        /// The sheet of that name; an empty name gives the first sheet, added when there is none.
        /// </summary>
        public IAspenSheet getAspenSheet(string name)
        {
            ISheet sheet = string.IsNullOrEmpty(name)
                ? (workbook.NumberOfSheets > 0 ? workbook.GetSheetAt(0) : workbook.CreateSheet())
                : workbook.GetSheet(name);
            return sheet == null ? null : new AspenSheet(sheet);
        }

        public IAspenSheet addAspenSheet(string name)
        {
            return new AspenSheet(workbook.CreateSheet(name));
        }

        public void Save(string file)
        {
            using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream, false);
            }
        }

        public void Close()
        {
            workbook.Close();
        }
    }

    class AspenSheet : IAspenSheet
    {
        readonly ISheet sheet;

        internal AspenSheet(ISheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>
        /// A number is stored as a numeric cell, anything else as its text.
        /// </summary>
        public void SetCellValue(int row, int col, object value)
        {
            Cell(row, col, value);
        }

        public void SetFormattedCellValue(int row, int col, object value, string format)
        {
            ICell cell = Cell(row, col, value);
            if (!string.IsNullOrEmpty(format))
            {
                IWorkbook workbook = sheet.Workbook;
                ICellStyle style = workbook.CreateCellStyle();
                style.DataFormat = workbook.CreateDataFormat().GetFormat(format);
                cell.CellStyle = style;
            }
        }

        ICell Cell(int row, int col, object value)
        {
            IRow sheetRow = sheet.GetRow(row) ?? sheet.CreateRow(row);
            ICell cell = sheetRow.GetCell(col) ?? sheetRow.CreateCell(col);
            if (value is double || value is float || value is int || value is long || value is decimal)
                cell.SetCellValue(Convert.ToDouble(value));
            else if (value != null)
                cell.SetCellValue(value.ToString());
            return cell;
        }
    }
}

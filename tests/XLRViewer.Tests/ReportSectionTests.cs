/*
 * Writes each kind of report section through FlexCelWorkbook to a temporary .xls file, reads the
 * sheet back with NPOI and compares its rows cell by cell. Each test starts from a fresh service
 * whose CurrentIteration is the last entry.
 */
using System.IO;
using Aspentech.SupplyChain.PIMS.PimsModelData;
using NPOI.SS.UserModel;
using Xunit;
using XLRDataLib;
using XLRViewer.Properties;

namespace XLRViewer.Tests
{
    public class ReportSectionTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this reload resets the static
        /// CurrentIteration that the equations test moves.
        /// </summary>
        readonly XLRDataService service = TestData.Load();

        /// <summary>
        /// Writes the section to a real .xls file and reads its sheet back.
        /// </summary>
        static ISheet WriteAndReadBack(XLRReportSection section)
        {
            // The sheet is later found by the section's ReportSectionName, so a section that names
            // its sheet otherwise fails the NotNull check.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xls");
            FlexCelWorkbook workbook = new FlexCelWorkbook(file, true);
            section.WriteSectionData(workbook);
            workbook.Save(file);
            workbook.Close();
            using (FileStream stream = File.OpenRead(file))
            {
                ISheet sheet = WorkbookFactory.Create(stream).GetSheet(section.ReportSectionName);
                Assert.NotNull(sheet);
                return sheet;
            }
        }

        static object[] Row(ISheet sheet, int row)
        {
            IRow sheetRow = sheet.GetRow(row);
            // NPOI's LastCellNum is one past the last cell index, so for a row starting at column
            // 0 it is the cell count.
            object[] cells = new object[sheetRow.LastCellNum];
            for (int i = 0; i < cells.Length; i++)
            {
                ICell cell = sheetRow.GetCell(i);
                // Numbers come back as double, so expected rows use double literals such as 40.0;
                // a boxed int 40 would not equal a boxed double.
                cells[i] = cell.CellType == CellType.Numeric ? cell.NumericCellValue : cell.StringCellValue;
            }
            return cells;
        }

        [Fact]
        public void VariablesSectionWritesTitlesThenOneRowPerVariable()
        {
            ISheet sheet = WriteAndReadBack(new XLRReportSection_Variables(Resources.IDS_PURCHASES, service.XLRVariables));

            Assert.Equal("Purchases", sheet.SheetName);
            Assert.Equal(new object[] { "Name", "LowerBound", "Value", "UpperBound", "ShadowPrice", "MaxStepBound", "Status", "Type" }, Row(sheet, 0));
            Assert.Equal(new object[] { "BUYCRD", 0.0, 40.0, 100.0, -2.5, 20.0, "basic", "continuous" }, Row(sheet, 1));
            Assert.Equal(new object[] { "SELLGAS", 0.0, 50.0, 50.0, 3.5, 20.0, "at upper", "continuous" }, Row(sheet, 2));
            Assert.Null(sheet.GetRow(3));
        }

        [Fact]
        public void EquationsSectionWritesTheCurrentEntryOfEachEquation()
        {
            // Entry 0's residuals 3, 1 and -2 differ from the last entry's -7, 0.5 and 2, so these
            // rows show that the section reads the current entry.
            XLRDataService.CurrentIteration = 0;
            ISheet sheet = WriteAndReadBack(new XLRReportSection_Equations(Resources.IDS_OTHER, service.XLREquations));

            Assert.Equal("Other", sheet.SheetName);
            Assert.Equal(new object[] { "Name", "Residual", "ShadowPrice", "InfSlack", "Scale", "Type" }, Row(sheet, 0));
            Assert.Equal(new object[] { "MBAL1", 3.0, 0.0, 0.0, 1.0, "Linear" }, Row(sheet, 1));
            Assert.Equal(new object[] { "MBAL2", 1.0, 0.0, 0.0, 0.5, "Nonlinear" }, Row(sheet, 2));
            Assert.Equal(new object[] { "CAP1", -2.0, 0.0, 0.0, 1.0, "Linear" }, Row(sheet, 3));
            Assert.Null(sheet.GetRow(4));
        }

        [Fact]
        public void OptionsSectionStoresNumericValuesAsNumbersAndOthersAsText()
        {
            // The values are read with a point as the decimal separator whatever the culture.
            ISheet sheet = TestData.InCommaCulture(() => WriteAndReadBack(new XLRReportSection_Options(Resources.LP_Options, service.LpOptions)));

            Assert.Equal("Linear Program", sheet.SheetName);
            Assert.Equal(new object[] { "Name", "Value" }, Row(sheet, 0));
            // 1e-6 and 50.5 come back as numbers under de-DE too, where a point is a group
            // separator and not a decimal one.
            Assert.Equal(new object[] { "FEASTOL", 1e-6 }, Row(sheet, 1));
            Assert.Equal(new object[] { "ALGORITHM", "dual simplex" }, Row(sheet, 2));
            Assert.Equal(new object[] { "MAXITER", 500.0 }, Row(sheet, 3));
            Assert.Equal(new object[] { "STEPLIMIT", 50.5 }, Row(sheet, 4));
        }
    }
}

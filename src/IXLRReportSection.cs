/*
 * Describes a named report section that writes its column data, and optionally a header, into an
 * Aspen workbook.
 */
namespace XLRViewer
{
    interface IXLRReportSection
    {
        bool IncludeHeaderSection { get; set; }
        string ReportSectionName { get; set; }

        string[] ColumnNames { get; set; }

        void WriteSectionData(Aspentech.SupplyChain.PIMS.PimsModelData.IAspenWorkbook wb);

        XLRReportHeader XlrSectionHeader { get; set; }
    }
}

/*
 * Writes six label and value rows describing the current model run into a sheet, with labels in
 * column colStartingPos and values one column to the right. Writing starts at rowPos and leaves
 * rowPos six rows further down. Values come from App.XLRServiceObject and from
 * XLRDataService.CurrentIteration.
 */
using Aspentech.SupplyChain.PIMS.PimsModelData;

namespace XLRViewer
{
    public class XLRReportHeader
    {
        public XLRReportHeader()
        {

        }

        public void WriteHeader(IAspenSheet ws, int colStartingPos, ref int rowPos)
        {
            int headerColPos = colStartingPos;

            // Write the col headers in the first row.
            ws.SetCellValue(rowPos, headerColPos++, XLRViewer.Properties.Resources.MODELNAME_COLUMN);
            // rowPos++ sits on the value cell, so both cells of a pair share a row before it
            // advances, and headerColPos is reset after each pair. Example: starting at row 0 and
            // column 0 fills rows 0 to 5 and leaves rowPos at 6.
            ws.SetCellValue(rowPos++, headerColPos, App.XLRServiceObject.ModelName);

            headerColPos = colStartingPos;
            ws.SetCellValue(rowPos, headerColPos++, XLRViewer.Properties.Resources.CASE_COLUMN);
            ws.SetCellValue(rowPos++, headerColPos, App.XLRServiceObject.CaseNumber);

            headerColPos = colStartingPos;
            ws.SetCellValue(rowPos, headerColPos++, XLRViewer.Properties.Resources.CASEDESC_COLUMN);
            ws.SetCellValue(rowPos++, headerColPos, App.XLRServiceObject.CaseName);

            headerColPos = colStartingPos;
            ws.SetCellValue(rowPos, headerColPos++, XLRViewer.Properties.Resources.RUNDATE_COLUMN);
            ws.SetCellValue(rowPos++, headerColPos, App.XLRServiceObject.RunDateTime);

            headerColPos = colStartingPos;
            ws.SetCellValue(rowPos, headerColPos++, XLRViewer.Properties.Resources.SOLUTIONSTATUS_COLUMN);
            ws.SetCellValue(rowPos++, headerColPos, App.XLRServiceObject.SolutionStatus);

            headerColPos = colStartingPos;
            ws.SetCellValue(rowPos, headerColPos++, XLRViewer.Properties.Resources.ITERATION_COLUMN);
            // The iteration shown is one less than CurrentIteration. When that is negative, as
            // with CurrentIteration 0, the initial-condition text is written instead;
            // CurrentIteration 3 writes "2".
            ws.SetCellValue(rowPos++, headerColPos, (XLRDataLib.XLRDataService.CurrentIteration - 1) >= 0 ?
                (XLRDataLib.XLRDataService.CurrentIteration - 1).ToString() : XLRViewer.Properties.Resources.IDS_INITIAL_CONDITION);

            
        }
    }
}

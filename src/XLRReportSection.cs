using Aspentech.SupplyChain.PIMS.PimsModelData;

namespace XLRViewer
{
    /// <summary>
    /// A report section written to its own sheet of a workbook.
    /// </summary>
    class XLRReportSection :IXLRReportSection 
    {

        private bool includeHeaderSection;

        /// <summary>
        /// Indicates whether to show header section.
        /// </summary>
        public bool IncludeHeaderSection
        {
            get { return includeHeaderSection; }
            set { includeHeaderSection = value; }
        }

        private string reportSectionName;

        /// <summary>
        /// Report section name.
        /// </summary>
        public string ReportSectionName
        {
            get { return reportSectionName; }
            set { reportSectionName = value; }
        }

        private string[] columnNames;

        /// <summary>
        /// Column names.
        /// </summary>
        public string[] ColumnNames
        {
            get { return columnNames; }
            set { columnNames = value; }
        }

        private XLRReportHeader xlrSectionHeader;

        /// <summary>
        /// Report section header.
        /// </summary>
        public XLRReportHeader XlrSectionHeader
        {
            get { return xlrSectionHeader; }
            set { xlrSectionHeader = value; }
        }


        /// <summary>
        /// Default constructor.
        /// </summary>
        public XLRReportSection()
        {
            reportSectionName = string.Empty;
            includeHeaderSection = false;
            xlrSectionHeader = null;
            columnNames = null;
        }

        #region IXLRReportSection Members

        /// <summary>
        /// Writes the row data of the section.
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="startingColPos"></param>
        /// <param name="rowPos"></param>
        protected virtual void WriteRowData(IAspenSheet ws, int startingColPos, ref int rowPos)
        { 
        }

        /// <summary>
        /// Implementation of <see cref="XLRViewer.IXLRReportSection"/>.
        /// </summary>
        /// <param name="wb"></param>
        public void WriteSectionData(IAspenWorkbook wb)
        {
            int rowPos = 0;
            int colPos = 0;

            IAspenSheet ws = wb.addAspenSheet(reportSectionName);

            if (xlrSectionHeader != null)
            {
                // The header starts at row 0 and moves rowPos past its own rows, so the column
                // titles land beneath it.
                xlrSectionHeader.WriteHeader(ws, colPos, ref rowPos);
            }

            // ColumnNames must be set before this is called, because the constructor leaves it
            // null. An empty array writes no titles but still uses up a row.
            for (int i = 0; i < columnNames.Length; i++)
            {
                ws.SetCellValue(rowPos, colPos++, columnNames[i]);
            }
            // Data starts one row below the titles and back at column 0. For example, a header on
            // rows 0-2 puts the titles on row 3 and the data from row 4.
            ++rowPos;
            colPos = 0;
            // Derived sections override this to fill the rows; the base writes nothing.
            WriteRowData(ws, colPos, ref rowPos);
        }

        #endregion
    }
}

// Plain stand-in for the Matrix Analyzer automation object (Interop.MAnal.Document) that
// MatrixAnalyzer drives when a name link is clicked. The Matrix Analyzer program is not rebuilt:
// this keeps what the viewer sets and asks for, and shows nothing.

namespace Interop.MAnal
{
    public class Document
    {
        public bool FromAutomationClient { get; set; }
        public bool PIMS { get; set; }
        public bool RowDisplay { get; set; }
        public string strDaoDatabase { get; set; }
        public string strPrimalColTable { get; set; }
        public string strPrimalRowTable { get; set; }
        public string strRunIdTable { get; set; }
        public string InitialSearchItem { get; set; }

        /// <summary>
        /// The file given to OpenDocument.
        /// </summary>
        public string DocumentFile { get; private set; }
        public bool UserControl { get; private set; }
        /// <summary>
        /// The item and the row (true) or column (false) choice of the last search.
        /// </summary>
        public string SearchItem { get; private set; }
        public bool SearchRows { get; private set; }

        public void OpenDocument(string file)
        {
            DocumentFile = file;
        }

        public void SetUserCtrl(bool userControl)
        {
            UserControl = userControl;
        }

        public void UpdateSearchAndDisplay(string item, bool rows)
        {
            SearchItem = item;
            SearchRows = rows;
        }
    }
}

/*
 * Drives a COM automation Document from the Interop.MAnal library for one xlr run. The constructor
 * fixes the xlp path beside the xlr file. The parameterless ShowDialog creates and configures the
 * document the first time, and reuses it while a probe call still succeeds. The overload makes
 * sure a document exists, lets its window come to the front, and pushes a search term and display
 * mode to it.
 */
using Interop.MAnal;
using System;
using System.IO;

namespace XLRViewer
{
    public class MatrixAnalyzer
    {
        /// <summary>
        /// Stays null until the first successful setup, and is reset to null when setup fails.
        /// </summary>
        private Document manalDoc;
        private string xlpFilename;

        [System.Runtime.InteropServices.DllImport("ole32.dll")]
        private static extern void CoAllowSetForegroundWindow(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            object pUnk, IntPtr lpvReserved);

        public MatrixAnalyzer(string xlrfname)
        {
            // The xlp file used by Matrix Analyzer sits in the folder of the xlr file
            string xlpBaseName = "XlpFromXLR.xlp";
            // For example, an xlr file in C:\runs gives C:\runs\XlpFromXLR.xlp.
            xlpFilename = System.IO.Path.GetDirectoryName(xlrfname) + System.IO.Path.DirectorySeparatorChar + xlpBaseName;
        }

        //Returns true if Matrix Analyzer started up OK
        public bool ShowDialog()
        {
            if (!IsRunning())
            {
                try
                {
                    manalDoc = new Document();
                    // The flag stays true for the whole configuration sequence and is cleared once
                    // setup ends.
                    manalDoc.FromAutomationClient = true;
                    manalDoc.PIMS = true;
                    manalDoc.OpenDocument(xlpFilename);
                    manalDoc.SetUserCtrl(true);
                    manalDoc.strDaoDatabase = string.Empty;
                    manalDoc.strPrimalColTable = string.Empty;
                    manalDoc.strPrimalRowTable = string.Empty;
                    manalDoc.strRunIdTable = string.Empty;
                    manalDoc.RowDisplay = true;


                    manalDoc.FromAutomationClient = false;
                }
                catch
                {
                    // A document whose setup failed is not kept, so the next call starts over.
                    manalDoc = null;
                    return false;
                }
            }
            return true;
        }

        public void ShowDialog(string strSearch, bool rowDisplay)
        {

            if (!ShowDialog())
                return;


            // Lets the COM server process bring its own window to the foreground.
            CoAllowSetForegroundWindow(manalDoc, IntPtr.Zero);
            manalDoc.RowDisplay = rowDisplay;
            manalDoc.InitialSearchItem = strSearch;

            manalDoc.UpdateSearchAndDisplay(strSearch, manalDoc.RowDisplay);


        }

        private bool IsRunning()
        {
            try
            {
                // Setting a property serves as a liveness probe. Any exception counts as not
                // running, including the null reference before the first document exists, and that
                // leads to a new document.
                manalDoc.PIMS = true;
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}

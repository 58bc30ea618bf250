/*
 * Runs the dialog in which the user picks the output workbook path and the leaf sections to
 * include. The dialog binds to a freshly built section tree and keeps ReportFile in step with the
 * text box in both directions. On OK it gathers the names of checked leaves into
 * ReportSectionsSelected and closes with a true result. Callers set ReportFile and
 * ExcelFileExtension before the window loads and read ReportFile and ReportSectionsSelected after
 * it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using System.IO;

namespace XLRViewer
{
    /// <summary>
    /// Interaction logic for SelectReportSection.xaml
    /// </summary>
    public partial class SelectReportSection : Window
    {
        private string reportFile;
        private string excelFileExtension;
        private string[] reportSectionsSelected;
        private ReportSectionsViewModel rsModel;

        public SelectReportSection()
        {
            InitializeComponent();
            this.ReportFile = string.Empty;
            this.reportSectionsSelected = null;
            // The extension only chooses which filter the save dialog starts on; it is never
            // appended to the path.
            this.excelFileExtension = "xls"; // default is .XLS
            this.rsModel = new ReportSectionsViewModel();
            this.DataContext = rsModel;
        }

        public string ReportFile
        {
            get { return reportFile; }
            set { reportFile = value; }
        }

        public string ExcelFileExtension
        {
            get { return excelFileExtension; }
            set { excelFileExtension = value; }
        }

        public string[] ReportSectionsSelected
        {
            get { return reportSectionsSelected; }
            set { reportSectionsSelected = value; }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            List<String> reportSections = new List<string>();
            foreach (var item in rsModel.Items)
            {
                if (item.Items != null)
                {
                    foreach (var subItem in item.Items)
                    {
                        if (subItem.IsChecked)
                        {
                            reportSections.Add(subItem.Name);
                        }
                    }
                }
            }
            // If no leaf is checked, the array keeps its previous value (null unless a caller set
            // it), yet the dialog still closes with true.
            if(reportSections.Count > 0)
                reportSectionsSelected = reportSections.ToArray();           
            this.DialogResult = true;  
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ReportFileNameTextbox.Text = ReportFile;
        }

        private void SaveFile_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.Title = XLRViewer.Properties.Resources.ExportExcelReport;
            saveFileDialog.Filter = "Excel Workbook | *.xlsx |Excel 97-2003 Workbook | *.xls |All files | *.*";
            // FilterIndex is 1-based over the three filter pairs, and the comparison ignores case.
            // Example: the default "xls" gives 2, "XLSX" gives 1, and anything else gives 3, all
            // files.
            saveFileDialog.FilterIndex = (this.excelFileExtension.Equals("xlsx", StringComparison.OrdinalIgnoreCase)) ? 1 :
                (this.excelFileExtension.Equals("xls", StringComparison.OrdinalIgnoreCase)) ? 2 : 3;
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.FileName = Path.GetFileName(ReportFile);
            saveFileDialog.InitialDirectory = Path.GetDirectoryName(ReportFile);

            if (saveFileDialog.ShowDialog() == true)   // Modal Common Dialog returns true
            {
                // Setting Text fires TextChanged, which assigns the same path to ReportFile again,
                // so the box and the property end equal.
                ReportFileNameTextbox.Text = ReportFile = saveFileDialog.FileName;
            }
        }

        private void ReportFileNameTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A path typed by hand updates ReportFile on every keystroke, so the result reflects
            // the box content even without the save dialog.
            this.ReportFile = ReportFileNameTextbox.Text;
        }

        private void reportItemCB_Click(object sender, RoutedEventArgs e)
        {
            bool hasItemChecked = false;
            // This runs after the toggle has reached the view model through the two-way IsChecked
            // binding. OK stays enabled only while some leaf is checked, since only leaves are
            // collected.
            OKButton.IsEnabled = true;
            foreach (var item in rsModel.Items)
            {
                if (item.Items != null)
                {
                    foreach (var subItem in item.Items)
                    {
                        if (subItem.IsChecked)
                        {
                            hasItemChecked = true;
                            // break leaves only the inner loop; the remaining groups are still
                            // scanned, which does not change the result.
                            break;
                        }
                    }
                }
            }
            if (!hasItemChecked)
            {
                OKButton.IsEnabled = false;
            }
        }
    }
  
}

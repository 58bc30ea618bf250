/*
 * Main window of a viewer that loads an XLR report file and shows its data in tabs chosen from a
 * column of expanders, each holding a ListView of categories. A file name comes from the command
 * line or an open dialog. OpenXLRFile sets a wait cursor and starts DoWork on a new thread, which
 * loads the file into the shared App.XLRServiceObject and then runs UiDataReady on the UI thread
 * to refresh the model details, every selected list and every open tab. The first selection in a
 * list creates a closable tab for that expander and links list and tab through their Tag
 * properties; RefreshTabItemDataSource then fills the tab from the service for the selected index.
 * Selecting a tab expands the matching expander, and expanding one collapses the rest and brings
 * its tab forward; command handlers enable Open, Close, Print and the exports according to whether
 * a file name is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Printing;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace XLRViewer {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window {

        // Commands exposed by this type
        public static RoutedCommand OpenInSameTab = new RoutedCommand();
        public static RoutedCommand OpenInNewTab = new RoutedCommand();
        public static RoutedCommand OpenInNewTabAndSelect = new RoutedCommand();

        // Signature of the UI thread method called when loading finishes
        private delegate void UiWorkDelegate(bool bSuccess, bool bAbort, string strErrMsg);

        // Reference to the UI thread method to use when dealing with
        // events reported by the offline data thread
        private UiWorkDelegate UiWorkWrapper;

        // List view objects
        private ListView lvIterations;
        private ListView lvOptions;
        private ListView lvVariableTypes;
        private ListView lvEquationTypes;
        private ListView lvDiagnostics;
        private ListView lvInfeasibilities;

        // Diagnostics tabitem user control
        private VariableActiveBounds ucVarActiveBounds;
        /// <summary>
        /// Each of the five diagnostics controls in this group is created the first time its
        /// diagnostic is shown and then kept for reuse. A filter set on one therefore survives
        /// switching to another diagnostic and back, until ResetDiagnosticsItemsFilterSettings
        /// clears it.
        /// </summary>
        private VariableLargestChange ucVarLargestChange;
        private EquationLargestResiduals ucEqnLargestResiduals;
        private EquationLargestFeasibilitySlacks ucEqnLargestFeasibilitySlacks;
        private EquationLargestShadowPrices ucEqnLargestShadowPrices;

        // Infeasibilities user control
        private InfeasibleVariables ucInfeasibleVariables;
        /// <summary>
        /// Like the diagnostics controls, this and the field above are created on first use in
        /// RefreshTabItemDataSource and reused when the user switches back.
        /// </summary>
        private InfeasibleEquations ucInfeasibleEquations;

        // Settings
        Cursor oldCursor;               // Old Cursor
        /// <summary>
        /// Starts at 10 and may be replaced by the second command-line argument. DoWork copies it
        /// to the service as NumDiagnosticsToDisplay before each load, so a new value only affects
        /// files loaded afterwards.
        /// </summary>
        int numToDisplay;               // Maximum number of variables and equations for various diagnostics
        /// <summary>
        /// Also set by OpenFile and cleared by the Close command. Empty means no file is open:
        /// CommandCanExecute uses it to enable Open or else Close and the exports, and both report
        /// commands build their output paths from it.
        /// </summary>
        string strXLRInputFile;         // XLR input file is the filename passed in from command line
        /// <summary>
        /// Starts as "xls" and may be replaced by the lowercased third command-line argument; it
        /// becomes the extension of the suggested Excel report file name.
        /// </summary>
        string strExcelFileExtDefault;  // Default file extension of the Excel report

        // DLL EXPORT
        [DllImport("XSLPReport.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CreateAOExecutionReport(string filename);

        // Constructor
        public MainWindow() {
            InitializeComponent();

            // Stored so DoWork, which runs on a background thread, can pass it to
            // Dispatcher.Invoke and have UiDataReady run on the UI thread.
            UiWorkWrapper = UiDataReady;
            // Defaults used when the command line gives no override; OnWindowLoaded may replace
            // all three.
            numToDisplay = 10;
            strXLRInputFile = String.Empty;
            strExcelFileExtDefault = "xls";
        }

        #region Tab Item Command Event Processing

        private void OnOpenInSameTab(object sender, ExecutedRoutedEventArgs e) {
        }

        private void OnOpenInNewTab(object sender, ExecutedRoutedEventArgs e) {
        }

        private void OnOpenInNewTabAndSelect(object sender, ExecutedRoutedEventArgs e) {
        }

        #endregion // Tab Item Command Event Processing

        #region Window Event Processing

        /// <summary>
        /// The service object is created at initialization, before OnWindowLoaded can start a load
        /// that uses it, and is kept on App so DoWork and the command handlers all reach the same
        /// instance.
        /// </summary>
        private void OnWindowInitialized(object sender, EventArgs e) {
            // Create XLRDataService object
            App.XLRServiceObject = new XLRDataLib.XLRDataService();
        }

        /// <summary>
        /// Caches the six list views, opens the Variables expander with its first entry selected,
        /// then reads up to three command-line arguments in order: report path, diagnostic count
        /// and Excel extension.
        /// </summary>
        private void OnWindowLoaded(object sender, RoutedEventArgs e) {
            // Get the ListView controls
            this.lvIterations = (((DockPanel)Iterations.Content).Children[0]) as ListView;
            // Each of these lookups assumes the expander content is a DockPanel whose first child
            // is the ListView; another layout makes the cast throw or leaves the field null.
            this.lvOptions = (((DockPanel)Options.Content).Children[0]) as ListView;
            this.lvVariableTypes = (((DockPanel)Variables.Content).Children[0]) as ListView;
            this.lvEquationTypes = (((DockPanel)Equations.Content).Children[0]) as ListView;
            this.lvDiagnostics = (((DockPanel)Diagnostics.Content).Children[0]) as ListView;
            this.lvInfeasibilities = (((DockPanel)Infeasibilities.Content).Children[0]) as ListView;

            // Expand only the variable tab
            foreach (AtExpander exp in ExpanderList.Children) {
                // Every expander but Variables is collapsed. The foreach casts each child of
                // ExpanderList to AtExpander, so any other kind of child would throw here.
                if (exp.Name != "Variables") {
                    exp.IsExpanded = false;
                    continue;
                }

                // Setting index 0 below raises ListView_SelectionChanged, which creates the
                // Variables tab at startup before any file is loaded. This needs lvVariableTypes,
                // so it must stay after the lookups above. The expander content is laid out
                // first: until it is, the list has no visual parent and no expander is found.
                exp.IsExpanded = true;
                exp.UpdateLayout();

                // Set the selected index to 0
                lvVariableTypes.SelectedIndex = 0;
            }

            // Determine if an XLR file will be loaded
            string[] args = System.Environment.GetCommandLineArgs();

            // Check for optional arguments
            if (args.Length > 1) {
                // args[0] is the executable path. The name is kept even when the file does not
                // exist, which disables Open and enables Close and the export commands.
                // Made absolute before DoWork changes the current folder.
                strXLRInputFile = Path.GetFullPath(args[1]);

                // With only the file argument, the diagnostic count and the Excel extension keep
                // their defaults of 10 and xls.
                if (args.Length > 2) {
                    string numDiag = args[2];

                    try {
                        // A non-numeric value such as "abc" makes Parse throw and the count falls
                        // back to 10; a negative number such as "-5" parses and is kept as it is.
                        numToDisplay = Int32.Parse(numDiag);
                    }
                    catch {
                        numToDisplay = 10;
                    }

                    // Have a third argument
                    if (args.Length > 3) {
                        // Lowercased, so "XLSX" becomes "xlsx" before it is used for the suggested
                        // report name.
                        strExcelFileExtDefault = args[3].ToLower();
                    }
                }

                // Check if file exists, then read it
                // This comes after the arguments, so the load reads the count given.
                if (File.Exists(strXLRInputFile)) {
                    // The load runs in the background, so this handler returns before the data is
                    // ready.
                    OpenXLRFile(strXLRInputFile);
                }
            }
        }

        #endregion // Window Event Processing

        #region Window Main Frame

        /// <summary>
        /// Shows an open dialog filtered to .xlr files. On OK the chosen path becomes
        /// strXLRInputFile, which disables Open until Close clears it, and the file is loaded;
        /// Cancel changes nothing.
        /// </summary>
        private void OpenFile() {
            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".xlr"; 
            dlg.Filter = "PIMS XLR (.xlr)|*.xlr";   // Filter files by extension

            // Show open file dialog box
            bool? result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true) {
                // Open document
                strXLRInputFile = dlg.FileName;

                OpenXLRFile(strXLRInputFile);
            }
        }

        /// <summary>
        /// Closes the window; the Exit handler calls this.
        /// </summary>
        private void CloseWindow() {
            Close();
        }

        /// <summary>
        /// Runs on the UI thread through Dispatcher.Invoke at the end of every DoWork. On abort it
        /// only restores the cursor; on failure it clears the status text and shows any error
        /// message; on success it selects the last iteration and refreshes every view that shows
        /// loaded data.
        /// </summary>
        void UiDataReady(Boolean bSuccess, Boolean bAbort, String strErrMsg) {
            // Get the status bar item
            var statusBarItem = statusBar1.Items[0] as StatusBarItem;

            // When the thread was aborted, the status bar keeps its loading text and no message
            // appears; only the cursor is restored at the end.
            if (!bAbort) {
                if (!bSuccess) {
                    // Empty the status bar
                    statusBarItem.Content = string.Empty;

                    // A null or empty message shows no box, so a failure without text only clears
                    // the status bar.
                    if ((strErrMsg != null) && (strErrMsg.Length > 0)) {
                        System.Windows.MessageBox.Show(strErrMsg);
                    }
                }
                else {
                    // Index of the last iteration: with 5 iterations CurrentIteration becomes 4,
                    // and with none it becomes -1.
                    XLRDataLib.XLRDataService.CurrentIteration = (App.XLRServiceObject.XLRIterations.Length - 1);
                    this.AOModelDetails.Refresh();

                    // Refresh all the data source
                    foreach (AtExpander exp in ExpanderList.Children) {
                        // RefreshTabItemDataSource skips expanders whose list has no selection, so
                        // only lists with a selected entry push new data into their tab.
                        RefreshTabItemDataSource(exp);
                    }

                    // Refresh all the tab items
                    foreach (TabItem tabItem in PimsAOTabCtrl.Items) {
                        (tabItem.Content as Region).OnLoaded(this, null);
                    }

                    // Set the ready status bar item
                    statusBarItem.Content = XLRViewer.Properties.Resources.IDS_Ready;
                }
            }

            // Set cursor back
            Mouse.OverrideCursor = oldCursor;
        }

        /// <summary>
        /// Body of the background thread started by OpenXLRFile, with the report path as its state.
        /// Between CreateXSLPSolutionReport and DestroyXSLPSolutionReport it sets the current
        /// folder, passes the diagnostic count, loads the file and builds the MatrixAnalyzer, then
        /// reports the outcome to the UI thread on every path.
        /// </summary>
        void DoWork(object stateInfo) {
            Boolean bAbort = false;
            Boolean bSuccess = false;
            // stateInfo is the path string given to Thread.Start; ToString on a string returns the
            // same text.
            string strXLRFile = stateInfo.ToString();
            String strErrMsg = null;

            try {
                // Create the XSLP solution report
                App.XLRServiceObject.CreateXSLPSolutionReport();

                // Open the XLR file
                string strQualifiedXLRFile = strXLRFile;
                // GetDirectoryName gives an empty string for a bare name such as "model.xlr",
                // which is then joined to the current folder; a path with a folder makes that
                // folder current instead.
                string strCurrentDir = Path.GetDirectoryName(strXLRFile);

                if (String.IsNullOrEmpty(strCurrentDir)) {
                    strCurrentDir = Directory.GetCurrentDirectory();
                    strQualifiedXLRFile = strCurrentDir + Path.DirectorySeparatorChar + strXLRFile;
                }
                else {
                    // The current folder belongs to the whole process, so from here on relative
                    // paths anywhere in the program resolve against the report's folder.
                    Directory.SetCurrentDirectory(strCurrentDir);
                }

                // Need to set the number of diagnostics in IDM
                App.XLRServiceObject.NumDiagnosticsToDisplay = numToDisplay;

                // A non-zero return means the load failed; strErrMsg carries the service's message
                // to UiDataReady, and returning here still runs the finally block.
                if (App.XLRServiceObject.LoadXLRFile(strQualifiedXLRFile, out strErrMsg) != 0) {
                    bSuccess = false;
                    return;
                }

                // Built only after a successful load, from the path as it was passed in rather
                // than the qualified one.
                App.MatAnalyzer = new MatrixAnalyzer(strXLRFile);

                bSuccess = true;
            }
            catch (ThreadAbortException) {
                // Set only when this thread is aborted; UiDataReady then skips both its failure
                // and its success handling.
                bAbort = true;
            }
            catch (Exception e) {
                // This box is shown from the background thread, before UiDataReady runs; bSuccess
                // stays false, so the UI then takes its failure path.
                System.Windows.MessageBox.Show(e.Message);
            }
            finally {
                // Invoke blocks until UiDataReady has finished on the UI thread, so the refresh
                // reads the service data before the solution report is destroyed on the next line.
                this.Dispatcher.Invoke(this.UiWorkWrapper, bSuccess, bAbort, strErrMsg);

                // The solution report created at the start is released on every path, including
                // failure and abort.
                if (App.XLRServiceObject != null) {
                    App.XLRServiceObject.DestroyXSLPSolutionReport();
                }
            }
        }

        /// <summary>
        /// Starts the load on a new thread and returns at once; the loading text and the wait
        /// cursor stay until UiDataReady runs.
        /// </summary>
        private void OpenXLRFile(string strXLRFile) {
            // Update the status bar
            var statusBarItem = statusBar1.Items[0] as StatusBarItem;
            statusBarItem.Content = XLRViewer.Properties.Resources.IDS_Loading;

            // Set cursor
            this.oldCursor = this.Cursor;
            // OverrideCursor applies to the whole application, so the wait cursor shows over every
            // window until UiDataReady assigns the saved cursor back.
            Mouse.OverrideCursor = Cursors.Wait;

            // Load the model info file in the background
            var thd = new Thread(DoWork);
            // The load thread runs in a single-threaded apartment, separate from the UI thread.
            thd.SetApartmentState(ApartmentState.STA);
            // The path travels as the thread's state object and is read back in DoWork.
            thd.Start(strXLRFile);
        }

        #endregion // Window Main Frame

        #region Expander/Tab Item Event Processing

        /// <summary>
        /// Creates the tab for an expander the first time one of its entries is selected: a
        /// closable TabItem holding the matching Region, added to the tab control and selected. An
        /// expander that matches none of the six leaves both null and nothing is added. The
        /// ListView and TabItem then refer to each other through Tag, which
        /// ListView_SelectionChanged uses to avoid a second tab and ExpanderList_Expanded uses to
        /// bring the tab forward.
        /// </summary>
        private void AddTabItem(AtExpander expander) {

            TabItem tabItem = null;
            Region region = null;

            // Expanders are matched by reference to the named elements of the window.
            if (expander == Iterations) {

                tabItem = new TabItem();
                // Unlike the other headers this one is fixed text rather than a resource;
                // RefreshTabItemDataSource sets the same text again.
                tabItem.Header = "Iterations";

                region = new IterationDetails();

            }
            else if (expander == Options) {

                tabItem = new TabItem();
                tabItem.Header = XLRViewer.Properties.Resources.IDS_OPTIONS;

                region = new OptionDetails();

            }
            else if (expander == Variables) {

                tabItem = new TabItem();
                tabItem.Header = XLRViewer.Properties.Resources.IDS_VARIABLES;

                region = new VariablesControl();

            }
            else if (expander == Equations) {

                tabItem = new TabItem();
                tabItem.Header = XLRViewer.Properties.Resources.IDS_EQUATIONS;

                region = new EquationsControl();

            }
            else if (expander == Diagnostics) {

                tabItem = new TabItem();
                tabItem.Header = XLRViewer.Properties.Resources.IDS_DIAGNOSTICS;

                region = new DiagnosticsControl();

                // Opening a new diagnostics tab clears any filter left on the diagnostics
                // controls, which are reused across tabs.
                ResetDiagnosticsItemsFilterSettings();
            }
            else if (expander == Infeasibilities) {

                tabItem = new TabItem();
                tabItem.Header = XLRViewer.Properties.Resources.IDS_INFEASIBILITY_DIAGNOSTICS;

                region = new InfeasibilityDiagnosticsControl();
            }

            if ((tabItem != null) && (region != null)) {

                tabItem.Content = region;
                // The closable style's x button removes the tab.
                tabItem.Style = (Style)FindResource("ClosableTabItem");
                this.PimsAOTabCtrl.Items.Add(tabItem);
                // Changing the selected tab raises PimsAOTabCtrl_SelectionChanged, which expands
                // the expander for this tab's content type.
                this.PimsAOTabCtrl.SelectedItem = tabItem;

                // Assumes the same DockPanel layout as the lookups in OnWindowLoaded.
                ListView listView = (((DockPanel)expander.Content).Children[0] as ListView);

                // Set the back-reference between the TabItem and the ListView       
                listView.Tag = tabItem;
                tabItem.Tag = listView;
            }
        }

        private void ExpanderList_Expanded(object sender, RoutedEventArgs e) {
            // Only one of the expanders will be opened at a time. Close the other expanders,
            // and set all the other row heights to 30.
            int nRow = ExpanderList.Children.IndexOf(e.Source as AtExpander);

            // Close all the other expanders
            foreach (AtExpander exp in ExpanderList.Children) {
                // The expander just opened stays open and brings its tab forward; a list that has
                // never had a selection has no TabItem in its Tag, so no tab changes.
                if (exp == (AtExpander)e.Source) {
                    // Switch to the right tab
                    ListView listView1 = (((DockPanel)exp.Content).Children[0] as ListView);

                    if (listView1.Tag is TabItem) {
                        this.PimsAOTabCtrl.SelectedItem = listView1.Tag;
                    }

                    continue;
                }

                exp.IsExpanded = false;
            }

            // Update the row heights
            foreach (RowDefinition rd in ExpanderList.RowDefinitions) {
                // The opened expander's row sizes to its content, and every other row gets a fixed
                // height of 30.
                if (rd == ExpanderList.RowDefinitions[nRow]) {
                    rd.Height = GridLength.Auto;
                }
                else {
                    rd.Height = new GridLength(30);
                }
            }
        }

        /// <summary>
        /// Reads the expander's row from its Grid.Row attached property and sets only that row to
        /// 30; the other rows keep their heights.
        /// </summary>
        private void ExpanderList_Collapsed(object sender, RoutedEventArgs e) {
            // Set the row height of the collapsed expander to 30.
            int nRow = Grid.GetRow(e.Source as AtExpander);

            // Update the row heights
            ExpanderList.RowDefinitions[nRow].Height = new GridLength(30);
        }

        /// <summary>
        /// Delegates to the ListView overload for the expander's list, but only when it has a
        /// selection.
        /// </summary>
        private void RefreshTabItemDataSource(AtExpander expander) {

            ListView listView = ((DockPanel)expander.Content).Children[0] as ListView;

            // Without this check the ListView overload would index its names array with -1 and
            // throw.
            if (listView.SelectedIndex < 0) {
                return;
            }

            RefreshTabItemDataSource(listView);
        }

        /// <summary>
        /// Picks the data set by comparing the list with the six cached ListView fields, sets the
        /// tab header from the selected entry, and assigns the matching service collection to the
        /// tab's control. Requires listView.Tag to hold the tab made by AddTabItem and
        /// SelectedIndex to lie within that list's names array; otherwise the cast or the indexing
        /// fails.
        /// </summary>
        private void RefreshTabItemDataSource(ListView listView) {

            TabItem tabItem = listView.Tag as TabItem;

            if (listView == lvIterations) {

                // The selected object is the list view
                IterationDetails dataControl = tabItem.Content as IterationDetails;

                tabItem.Header = "Iterations";
                // The iterations tab ignores the selected index and always shows the whole
                // iteration collection.
                dataControl.IterationData = App.XLRServiceObject.Iterations;

                // Sort the underlying listview
                GetSortedListView(dataControl);

            }
            else if (listView == lvOptions) {

                // Index 0 is LP and index 1 is XSLP; the header reads, for example, "XSLP"
                // followed by the options resource text.
                string[] names = { "LP", "XSLP" };
                OptionDetails dataControl = tabItem.Content as OptionDetails;

                // An index above 1 throws here, before any options are assigned.
                tabItem.Header = string.Format("{0} {1}", names[listView.SelectedIndex], XLRViewer.Properties.Resources.IDS_OPTIONS);

                if (lvOptions.SelectedIndex == 0) {
                    dataControl.SolverOptions = App.XLRServiceObject.LpOptions;
                }
                else if (lvOptions.SelectedIndex == 1) {
                    dataControl.SolverOptions = App.XLRServiceObject.XslpOptions;
                }

                // Sort the underlying listview
                GetSortedListView(dataControl);
            }
            else if (listView == lvVariableTypes) {

                // Indexes 0 to 5 of the variable list map in this order to purchases, sales,
                // capacities, process limits, qualities and all; the if chain below uses the same
                // order.
                string[] names = { XLRViewer.Properties.Resources.IDS_PURCHASES, XLRViewer.Properties.Resources.IDS_SALES, XLRViewer.Properties.Resources.IDS_CAPACITIES, 
                                   XLRViewer.Properties.Resources.IDS_PROCESS_LIMITS, XLRViewer.Properties.Resources.IDS_QUALITIES, XLRViewer.Properties.Resources.IDS_ALL };
                VariablesControl dataControl = tabItem.Content as VariablesControl;

                // For index 1 the header is the sales resource text, a space, then the variables
                // resource text.
                tabItem.Header = string.Format("{0} {1}", names[listView.SelectedIndex], XLRViewer.Properties.Resources.IDS_VARIABLES);

                if (lvVariableTypes.SelectedIndex == 0) {
                    dataControl.VariableDetailsControl.XLRVariables = App.XLRServiceObject.XLRPurchaseVariables;
                }
                else if (lvVariableTypes.SelectedIndex == 1) {
                    dataControl.VariableDetailsControl.XLRVariables = App.XLRServiceObject.XLRSalesVariables;
                }
                else if (lvVariableTypes.SelectedIndex == 2) {
                    dataControl.VariableDetailsControl.XLRVariables = App.XLRServiceObject.XLRCapacityVariables;
                }
                else if (lvVariableTypes.SelectedIndex == 3) {
                    dataControl.VariableDetailsControl.XLRVariables = App.XLRServiceObject.XLRProcessLimitVariables;
                }
                else if (lvVariableTypes.SelectedIndex == 4) {
                    dataControl.VariableDetailsControl.XLRVariables = App.XLRServiceObject.XLRQualityVariables;
                }
                else if (lvVariableTypes.SelectedIndex == 5) {  // All
                    dataControl.VariableDetailsControl.XLRVariables = App.XLRServiceObject.XLRVariables;
                }

                // Sort the underlying listview
                GetSortedListView(dataControl);

            }
            else if (listView == lvEquationTypes) {

                // Nine equation categories, with index 8 meaning all; the if chain below maps the
                // same indexes to the service collections.
                string[] names = { XLRViewer.Properties.Resources.IDS_MATERIAL_BALANCES, XLRViewer.Properties.Resources.IDS_UTILITY_BALANCES, XLRViewer.Properties.Resources.IDS_CAPACITY_CONSTRAINTS, 
                                    XLRViewer.Properties.Resources.IDS_EQUALITY_ROWS, XLRViewer.Properties.Resources.IDS_CONTROL_ROWS, XLRViewer.Properties.Resources.IDS_RECURSION_BALANCES, XLRViewer.Properties.Resources.IDS_SPECIFICATION_EQUATIONS, 
                                   XLRViewer.Properties.Resources.IDS_OTHER, XLRViewer.Properties.Resources.IDS_ALL };
                EquationsControl dataControl = tabItem.Content as EquationsControl;

                // An index past 8 throws here, before any equations are assigned.
                tabItem.Header = string.Format("{0} {1}", names[listView.SelectedIndex], XLRViewer.Properties.Resources.IDS_EQUATIONS);

                if (lvEquationTypes.SelectedIndex == 0) {
                    dataControl.EquationDetailsCtrl.XLREquations = App.XLRServiceObject.XLRMaterialBalanceEquations;
                }
                else if (lvEquationTypes.SelectedIndex == 1) {
                    dataControl.EquationDetailsCtrl.XLREquations = App.XLRServiceObject.XLRUtilityBalanceEquations;
                }
                else if (lvEquationTypes.SelectedIndex == 2) {
                    dataControl.EquationDetailsCtrl.XLREquations = App.XLRServiceObject.XLRCapacityEquations;
                }
                else if (lvEquationTypes.SelectedIndex == 3) {
                    dataControl.EquationDetailsCtrl.XLREquations = App.XLRServiceObject.XLREqualityEquations;
                }
                else if (lvEquationTypes.SelectedIndex == 4) {
                    dataControl.EquationDetailsCtrl.XLREquations = App.XLRServiceObject.XLRControlEquations;
                }
                else if (lvEquationTypes.SelectedIndex == 5) {
                    dataControl.EquationDetailsCtrl.XLREquations = App.XLRServiceObject.XLRRecursionBalanceEquations;
                }
                else if (lvEquationTypes.SelectedIndex == 6) {
                    dataControl.EquationDetailsCtrl.XLREquations = App.XLRServiceObject.XLRSpecificationEquations;
                }
                else if (lvEquationTypes.SelectedIndex == 7) {
                    dataControl.EquationDetailsCtrl.XLREquations = App.XLRServiceObject.XLROtherEquations;
                }
                else if (lvEquationTypes.SelectedIndex == 8) {  // All
                    dataControl.EquationDetailsCtrl.XLREquations = App.XLRServiceObject.XLREquations;
                }

                // Sort the underlying listview
                GetSortedListView(dataControl);
            }
            else if (listView == lvDiagnostics) {

                // Five diagnostics, indexes 0 to 4, each shown by its own reusable control inside
                // dataControl.myGrid.
                string[] names = { XLRViewer.Properties.Resources.IDS_ACTIVE_VARIABLE_BOUNDS, XLRViewer.Properties.Resources.IDS_LARGEST_VARIABLE_CHANGE, XLRViewer.Properties.Resources.IDS_LARGEST_RESIDUALS,   
                                   XLRViewer.Properties.Resources.IDS_LARGEST_FEASIBILITY_SLACKS, XLRViewer.Properties.Resources.IDS_LARGEST_EQUATION_SHADOW_PRICES };
                DiagnosticsControl dataControl = tabItem.Content as DiagnosticsControl;

                // Diagnostic headers use the entry name alone, without a suffix.
                tabItem.Header = names[listView.SelectedIndex];

                // Each branch follows one pattern: an empty grid gets a newly created control,
                // which replaces the cached one; a grid holding another diagnostic is cleared and
                // gets this diagnostic's cached control, created if still null; a grid already
                // holding it is left alone. dataControl.ListView is pointed at the shown list so
                // PrintListView prints it.
                if (lvDiagnostics.SelectedIndex == 0) {
                    // Activate variable active bounds control
                    if (dataControl.myGrid.Children.Count == 0) {
                        ucVarActiveBounds = new VariableActiveBounds();
                        dataControl.myGrid.Children.Add(ucVarActiveBounds);
                        dataControl.ListView = ucVarActiveBounds.listView;
                    }
                    else {
                        if (!(dataControl.myGrid.Children[0] is VariableActiveBounds)) {
                            dataControl.myGrid.Children.Clear();

                            if (ucVarActiveBounds == null) {
                                ucVarActiveBounds = new VariableActiveBounds();
                            }

                            dataControl.myGrid.Children.Add(ucVarActiveBounds);
                            dataControl.ListView = ucVarActiveBounds.listView;
                        }
                    }

                    // Show active bounds
                    ucVarActiveBounds.XLRVariables = App.XLRServiceObject.XLRActiveBoundVariables;
                    // Returns so no later branch runs; the data is assigned again on every
                    // refresh, even when the control was already shown.
                    return;
                }
                else if (lvDiagnostics.SelectedIndex == 1) {
                    // Activate largest change control
                    if (dataControl.myGrid.Children.Count == 0) {
                        ucVarLargestChange = new VariableLargestChange();
                        dataControl.myGrid.Children.Add(ucVarLargestChange);
                        dataControl.ListView = ucVarLargestChange.listView;
                    }
                    else {
                        if (!(dataControl.myGrid.Children[0] is VariableLargestChange)) {
                            dataControl.myGrid.Children.Clear();

                            if (ucVarLargestChange == null) {
                                ucVarLargestChange = new VariableLargestChange();
                            }

                            dataControl.myGrid.Children.Add(ucVarLargestChange);
                            dataControl.ListView = ucVarLargestChange.listView;
                        }
                    }

                    // Show largest change
                    ucVarLargestChange.XLRVariables = App.XLRServiceObject.XLRLargestDeltaVariables;
                    return;
                }
                else if (lvDiagnostics.SelectedIndex == 2) {
                    // Activate largest residual control
                    if (dataControl.myGrid.Children.Count == 0) {
                        ucEqnLargestResiduals = new EquationLargestResiduals();
                        dataControl.myGrid.Children.Add(ucEqnLargestResiduals);
                        dataControl.ListView = ucEqnLargestResiduals.listView;
                    }
                    else {
                        if (!(dataControl.myGrid.Children[0] is EquationLargestResiduals)) {
                            dataControl.myGrid.Children.Clear();

                            if (ucEqnLargestResiduals == null) {
                                ucEqnLargestResiduals = new EquationLargestResiduals();
                            }

                            dataControl.myGrid.Children.Add(ucEqnLargestResiduals);
                            dataControl.ListView = ucEqnLargestResiduals.listView;
                        }
                    }

                    // Show largest residuals
                    ucEqnLargestResiduals.XLREquations = App.XLRServiceObject.XLRLargestResidualEquations;
                    return;
                }
                else if (lvDiagnostics.SelectedIndex == 3) {
                    // Activate largest feasibility slack control
                    if (dataControl.myGrid.Children.Count == 0) {
                        ucEqnLargestFeasibilitySlacks = new EquationLargestFeasibilitySlacks();
                        dataControl.myGrid.Children.Add(ucEqnLargestFeasibilitySlacks);
                        dataControl.ListView = ucEqnLargestFeasibilitySlacks.listView;
                    }
                    else {
                        if (!(dataControl.myGrid.Children[0] is EquationLargestFeasibilitySlacks)) {
                            dataControl.myGrid.Children.Clear();

                            if (ucEqnLargestFeasibilitySlacks == null) {
                                ucEqnLargestFeasibilitySlacks = new EquationLargestFeasibilitySlacks();
                            }

                            dataControl.myGrid.Children.Add(ucEqnLargestFeasibilitySlacks);
                            dataControl.ListView = ucEqnLargestFeasibilitySlacks.listView;
                        }
                    }

                    // Show largest feasibility slacks
                    ucEqnLargestFeasibilitySlacks.XLREquations = App.XLRServiceObject.XLRLargestFeasibilitySlackEquations;
                    return;
                }
                else if (lvDiagnostics.SelectedIndex == 4) {
                    // Activate largest shadow price control
                    if (dataControl.myGrid.Children.Count == 0) {
                        ucEqnLargestShadowPrices = new EquationLargestShadowPrices();
                        dataControl.myGrid.Children.Add(ucEqnLargestShadowPrices);
                        dataControl.ListView = ucEqnLargestShadowPrices.listView;
                    }
                    else {
                        if (!(dataControl.myGrid.Children[0] is EquationLargestShadowPrices)) {
                            dataControl.myGrid.Children.Clear();

                            if (ucEqnLargestShadowPrices == null) {
                                ucEqnLargestShadowPrices = new EquationLargestShadowPrices();
                            }

                            dataControl.myGrid.Children.Add(ucEqnLargestShadowPrices);
                            dataControl.ListView = ucEqnLargestShadowPrices.listView;
                        }
                    }

                    // Show largest shadow prices
                    ucEqnLargestShadowPrices.XLREquations = App.XLRServiceObject.XLRLargestShadowPriceEquations;
                    return;
                }
            }
            else if (listView == lvInfeasibilities) {

                string[] names = { XLRViewer.Properties.Resources.IDS_INFEASIBLE_VARIABLES, XLRViewer.Properties.Resources.IDS_INFEASIBLE_EQUATIONS };
                InfeasibilityDiagnosticsControl dataControl = tabItem.Content as InfeasibilityDiagnosticsControl;

                tabItem.Header = names[listView.SelectedIndex];

                // Same pattern as the diagnostics above, but no ListView is recorded, so
                // PrintListView prints the whole tab content for this tab.
                if (lvInfeasibilities.SelectedIndex == 0) {
                    // Activate infeasible variables control
                    if (dataControl.myGrid.Children.Count == 0) {
                        ucInfeasibleVariables = new InfeasibleVariables();
                        dataControl.myGrid.Children.Add(ucInfeasibleVariables);
                    }
                    else {

                        if (!(dataControl.myGrid.Children[0] is InfeasibleVariables)) {
                            dataControl.myGrid.Children.Clear();

                            if (ucInfeasibleVariables == null) {
                                ucInfeasibleVariables = new InfeasibleVariables();
                            }

                            dataControl.myGrid.Children.Add(ucInfeasibleVariables);
                        }
                    }

                    // Show infeasible variables
                    ucInfeasibleVariables.XLRVariables = App.XLRServiceObject.XLRInfeasibleVariables;
                    return;
                }
                else if (lvInfeasibilities.SelectedIndex == 1) {
                    // Activate infeasible equations control
                    if (dataControl.myGrid.Children.Count == 0) {
                        ucInfeasibleEquations = new InfeasibleEquations();
                        dataControl.myGrid.Children.Add(ucInfeasibleEquations);
                    }
                    else {

                        if (!(dataControl.myGrid.Children[0] is InfeasibleEquations)) {
                            dataControl.myGrid.Children.Clear();

                            if (ucInfeasibleEquations == null) {
                                ucInfeasibleEquations = new InfeasibleEquations();
                            }

                            dataControl.myGrid.Children.Add(ucInfeasibleEquations);
                        }
                    }

                    // Show infeasible equations
                    ucInfeasibleEquations.XLREquations = App.XLRServiceObject.XLRInfeasibleEquations;
                }
            }
        }

        // Get all the SortedListView controls in a composite control
        public static void GetSortedListView(UserControl userControl) {
            // Collects every SortedListView found under the control through UIHelper.FindChildren
            // and calls CheckLastSort on each after new data has been assigned.
            List<SortedListView> lstObjects = new List<SortedListView>();

            UIHelper.FindChildren<SortedListView>(userControl, lstObjects);

            foreach (SortedListView lvSorted in lstObjects) {
                lvSorted.CheckLastSort();
            }
        }

        /// <summary>
        /// Walks up the visual tree from the list to its first AtExpander ancestor and returns it,
        /// or null when the walk reaches the root without finding one.
        /// </summary>
        private AtExpander GetExpander(ListView listView) {
            DependencyObject obj = System.Windows.Media.VisualTreeHelper.GetParent(listView);

            while (obj != null) {
                if (obj is AtExpander) {
                    break;
                }

                obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
            }

            return obj as AtExpander;
        }

        /// <summary>
        /// Shared by all six lists. A cleared selection is ignored; the first selection in a list
        /// creates its tab, and every selection refreshes that tab's data.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            
            ListView lv = sender as ListView;

            if (lv.SelectedIndex < 0) {
                return;
            }

            // Add new tab if not already present
            if (lv.Tag == null) {
                // The list must already be in the visual tree under its expander for this lookup
                // to succeed.
                AtExpander expander = GetExpander(lv);
                AddTabItem(expander);
            }

            // Refresh the tab item data source
            RefreshTabItemDataSource(lv);
        }

        /// <summary>
        /// Keeps the expanders in step with the tabs: the selected tab's content type decides which
        /// expander opens.
        /// </summary>
        private void PimsAOTabCtrl_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // SelectedItem is null when no tab is selected, for example after the last tab has
            // been removed; then nothing changes.
            if (this.PimsAOTabCtrl.SelectedItem != null) {

                TabItem tabItem = PimsAOTabCtrl.SelectedItem as TabItem;

                if (tabItem.Content is IterationDetails) {
                    this.Iterations.IsExpanded = true;
                    return;
                }

                if (tabItem.Content is OptionDetails) {
                    this.Options.IsExpanded = true;
                    return;
                }

                if (tabItem.Content is VariablesControl) {
                    this.Variables.IsExpanded = true;
                    return;
                }

                if (tabItem.Content is EquationsControl) {
                    this.Equations.IsExpanded = true;
                    return;
                }

                if (tabItem.Content is DiagnosticsControl) {
                    this.Diagnostics.IsExpanded = true;
                    return;
                }

                if (tabItem.Content is InfeasibilityDiagnosticsControl) {
                    this.Infeasibilities.IsExpanded = true;
                    return;
                }
            }
        }

        #endregion // Expander/Tab Item Event Processing

        #region Window Frame Command Binding

        /// <summary>
        /// Prints the selected tab's diagnostics list when it holds one, else the tab's content.
        /// </summary>
        private void PrintListView() {
            TabItem tabItem = PimsAOTabCtrl.SelectedItem as TabItem;
            DiagnosticsControl diagnostics = tabItem.Content as DiagnosticsControl;
            // A diagnostics tab whose grid has not yet received a control has a null ListView and
            // prints the whole content instead.
            Visual visual = (diagnostics != null && diagnostics.ListView != null) ? diagnostics.ListView : (Visual)tabItem.Content;

            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == true) {
                // The tab header text is used as the print job description.
                printDialog.PrintVisual(visual, tabItem.Header.ToString());
            }
        }

        private void CommandCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            if (e.Command.Equals(ApplicationCommands.Open)) {
                // Open is available only while no report file name is set. Close and both
                // exports are available only while one is set; Exit always is.
                e.CanExecute = string.IsNullOrEmpty(strXLRInputFile);
            }
            else if (e.Command.Equals(ApplicationCommands.Close) || e.Command.Equals(Command.ExportReportCommand) || e.Command.Equals(Command.GenerateTextReportCommand)) {
                e.CanExecute = !string.IsNullOrEmpty(strXLRInputFile);
            }
            else if (e.Command.Equals(ApplicationCommands.Print)) {
                // Print needs a selected tab, because PrintListView reads the selected tab without
                // checking it.
                e.CanExecute = (this.PimsAOTabCtrl.SelectedItem != null);
            }
            else {
                // Any other command routed here is always enabled.
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Handles Open, Close and Print; any other command routed here does nothing.
        /// </summary>
        private void CommandExecuted(object sender, ExecutedRoutedEventArgs e) {
            if (e.Command.Equals(ApplicationCommands.Open)) {
                OpenFile();
            }
            else if (e.Command.Equals(ApplicationCommands.Close)) {

                // Close does not close the window. It calls Cleanup on the service, refreshes the
                // model details, every list's tab and every open tab so they show the emptied
                // data, then clears the file name, which enables Open again.
                App.XLRServiceObject.Cleanup();
                this.AOModelDetails.Refresh();

                // Refresh all the data source
                foreach (AtExpander exp in ExpanderList.Children) {
                    RefreshTabItemDataSource(exp);
                }

                // Refresh all the tab items
                foreach (TabItem tabItem in PimsAOTabCtrl.Items) {
                    (tabItem.Content as Region).OnLoaded(this, null);
                }

                // Clear filename
                strXLRInputFile = string.Empty;
            }
            else if (e.Command.Equals(ApplicationCommands.Print)) {
                PrintListView();
            }
        }

        private void Exit(object sender, RoutedEventArgs e) {
            CloseWindow();
        }

        /// <summary>
        /// Suggests a report path beside the XLR file with the default extension, so run.xlr with
        /// xls gives run.xls. The dialog lets the user change the path and choose sections, and the
        /// report is written only on an OK result.
        /// </summary>
        private void CreateExcelReport_Click(object sender, RoutedEventArgs e) {

            SelectReportSection sect = new SelectReportSection();
            sect.ExcelFileExtension = strExcelFileExtDefault;
            sect.ReportFile = Path.ChangeExtension(strXLRInputFile, strExcelFileExtDefault);

            // A null dialog result counts as cancel.
            if (sect.ShowDialog().GetValueOrDefault(false)) {
                // Create Excel report
                XLRExcelReport report = new XLRExcelReport(sect.ReportFile, sect.ReportSectionsSelected);
                report.WriteReport();
            }
        }

        /// <summary>
        /// Removes the item filter and resets the field, sign and value inputs on each diagnostics
        /// control created so far; controls not yet created are skipped.
        /// </summary>
        private void ResetDiagnosticsItemsFilterSettings() {
            if (ucVarActiveBounds != null) {
                ucVarActiveBounds.listView.Items.Filter = null;
                ucVarActiveBounds.cboField.SelectedIndex = 0;
                ucVarActiveBounds.cboSign.SelectedIndex = 0;
                ucVarActiveBounds.txtRhs.Text = null;
            }

            if (ucVarLargestChange != null) {
                ucVarLargestChange.listView.Items.Filter = null;
                ucVarLargestChange.cboField.SelectedIndex = 0;
                ucVarLargestChange.cboSign.SelectedIndex = 0;
                ucVarLargestChange.txtRhs.Text = null;
            }

            if (ucEqnLargestResiduals != null) {
                ucEqnLargestResiduals.listView.Items.Filter = null;
                ucEqnLargestResiduals.cboField.SelectedIndex = 0;
                ucEqnLargestResiduals.cboSign.SelectedIndex = 0;
                ucEqnLargestResiduals.txtRhs.Text = null;
            }

            if (ucEqnLargestFeasibilitySlacks != null) {
                ucEqnLargestFeasibilitySlacks.listView.Items.Filter = null;
                ucEqnLargestFeasibilitySlacks.cboField.SelectedIndex = 0;
                ucEqnLargestFeasibilitySlacks.cboSign.SelectedIndex = 0;
                ucEqnLargestFeasibilitySlacks.txtRhs.Text = null;
            }

            if (ucEqnLargestShadowPrices != null) {
                ucEqnLargestShadowPrices.listView.Items.Filter = null;
                ucEqnLargestShadowPrices.cboField.SelectedIndex = 0;
                ucEqnLargestShadowPrices.cboSign.SelectedIndex = 0;
                ucEqnLargestShadowPrices.txtRhs.Text = null;
            }
        }

        /// <summary>
        /// Passes the XLR path without its extension to the native CreateAOExecutionReport, so
        /// folder\run.xlr becomes folder\run. Any exception, such as XSLPReport.dll not being
        /// found, is shown in a message box.
        /// </summary>
        private void GenerateTextReport_Executed(object sender, ExecutedRoutedEventArgs e) {
            string filename = null;

            try {
                // Create the filename
                filename = System.IO.Path.GetFileNameWithoutExtension(strXLRInputFile);
                // The folder and the bare name are joined with a backslash.
                CreateAOExecutionReport(System.IO.Path.GetDirectoryName(strXLRInputFile) + "\\" + filename);
            } catch (Exception ex) {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        #endregion // Window Frame Command Binding
    }
}

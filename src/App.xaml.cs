using System.Windows;
using System.Threading;
using System.Printing;
using System.Runtime.InteropServices;
using XLRDataLib;

namespace XLRViewer
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		/// <summary>
		/// Shared data service and matrix analyzer, read statically by the report sections.
		/// </summary>
		static XLRDataService xlrService;
		static MatrixAnalyzer MAnal;

		public static MatrixAnalyzer MatAnalyzer
		{
			get { return MAnal; }
			set { MAnal = value; }
		}

		public static XLRDataService XLRServiceObject
		{
			get { return xlrService; }
			set { xlrService = value; }
		}

		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);

			// Makes resource lookups follow the user's format culture instead of the UI language.
			Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
		}

		void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			// Only print-system exceptions are considered; every other unhandled exception is left
			// unhandled.
			PrintSystemException printSysEx = e.Exception as PrintSystemException;

			if (printSysEx != null)
			{
				// Check for the value of 'errorcode' and handle if it is the one that you want to ignore.
				if (Marshal.GetHRForException(e.Exception) == -2147024774)
				{
					// Marking it handled keeps the app running after this one printing error code.
					e.Handled = true; // To ignore the exception
				}
			}
		}
	}
}

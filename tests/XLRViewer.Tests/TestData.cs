using System;
using System.Globalization;
using System.IO;
using Xunit;
using XLRDataLib;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XLRViewer.Tests
{
    /// <summary>
    /// Loads Data/small.xlr as MainWindow does, with the last entry current.
    /// </summary>
    static class TestData
    {
        public static XLRDataService Load()
        {
            XLRDataService service = new XLRDataService();
            service.CreateXSLPSolutionReport();
            int result = service.LoadXLRFile(Path.Combine(AppContext.BaseDirectory, "Data", "small.xlr"), out string err);
            service.DestroyXSLPSolutionReport();
            Assert.True(result == 0, err);
            XLRDataService.CurrentIteration = service.XLRIterations.Length - 1;
            return service;
        }

        /// <summary>
        /// Runs the call with a culture whose decimal separator is a comma.
        /// </summary>
        public static T InCommaCulture<T>(Func<T> call)
        {
            CultureInfo saved = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { return call(); }
            finally { CultureInfo.CurrentCulture = saved; }
        }
    }
}

using System;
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
    }
}

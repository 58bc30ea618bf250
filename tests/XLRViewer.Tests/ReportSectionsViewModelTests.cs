/*
 * Checks that unchecking the Variables group clears the check on each of its children, while the
 * items of the next group stay checked.
 */
using Xunit;

namespace XLRViewer.Tests
{
    public class ReportSectionsViewModelTests
    {
        [Fact]
        public void UncheckingAGroupUnchecksEachOfItsChildrenOnly()
        {
            ReportSectionsViewModel model = new ReportSectionsViewModel();
            ReportSectionItemViewModel variables = model.Items[1];

            variables.IsChecked = false;

            Assert.Equal("Variables", variables.Name);
            Assert.All(variables.Items, item => Assert.False(item.IsChecked));
            Assert.All(model.Items[2].Items, item => Assert.True(item.IsChecked));
        }
    }
}

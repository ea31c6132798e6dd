/*
 * Checks that setting DownloadProgress, UpdateVersion and IsWait on a new MainViewModel raises
 * PropertyChanged once each, with that property's own name, in the order the properties were set.
 */
using System.Collections.Generic;
using NetSparkle.TestAppWPF.ViewModels;
using Xunit;

namespace Ixlano.AppUpdate.Tests
{
    public class MainViewModelTests
    {
        [Fact]
        public void EachSetterRaisesPropertyChangedWithItsOwnName()
        {
            var viewModel = new MainViewModel();
            var raised = new List<string>();
            viewModel.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            viewModel.DownloadProgress = 40;
            viewModel.UpdateVersion = "1.2.0.0";
            viewModel.IsWait = true;

            Assert.Equal(new[] { "DownloadProgress", "UpdateVersion", "IsWait" }, raised);
        }
    }
}

using System.Collections.Generic;
using Xunit;

namespace Infragistics.Prototypes.Extensions.Tests
{
    public class ViewModelBaseTests
    {
        class KeyViewModel : ViewModelBase
        {
            string _productKey;

            public string ProductKey
            {
                get { return _productKey; }
                set { SetValue(ref _productKey, value); }
            }
        }

        // Overrides OnPropertyChanged as a hook, without calling the base, as the designer's guides,
        // segments and states do.
        class HookViewModel : KeyViewModel
        {
            public readonly List<string> Hooked = new List<string>();

            protected override void OnPropertyChanged(string property)
            {
                Hooked.Add(property);
            }
        }

        // Calls the base first, as the designer's interaction view models do.
        class BaseCallingViewModel : KeyViewModel
        {
            protected override void OnPropertyChanged(string property)
            {
                base.OnPropertyChanged(property);
            }
        }

        [Fact]
        public void SetterWithoutNamesRaisesItsProperty()
        {
            var viewModel = new KeyViewModel();
            var raised = new List<string>();
            viewModel.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            viewModel.ProductKey = "key";
            viewModel.ProductKey = "key";

            Assert.Equal(new[] { "ProductKey" }, raised);
        }

        [Fact]
        public void OverrideNotCallingBaseStillNotifiesAndRunsAsHook()
        {
            var viewModel = new HookViewModel();
            var raised = new List<string>();
            viewModel.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            viewModel.ProductKey = "key";

            Assert.Equal(new[] { "ProductKey" }, raised);
            Assert.Equal(new[] { "ProductKey" }, viewModel.Hooked);
        }

        [Fact]
        public void OverrideCallingBaseNotifiesOnce()
        {
            var viewModel = new BaseCallingViewModel();
            var raised = new List<string>();
            viewModel.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            viewModel.ProductKey = "key";

            Assert.Equal(new[] { "ProductKey" }, raised);
        }
    }
}

/*
 * Checks that SetValue, called without a property name, raises PropertyChanged with the calling
 * property's name. Setting the same value a second time raises nothing, so exactly one name is
 * recorded.
 */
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
    }
}

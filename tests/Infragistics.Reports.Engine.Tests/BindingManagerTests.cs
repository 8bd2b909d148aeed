/*
 * Tests that BindingManager.ResolveBindings, given a fresh EvaluationContext, evaluates each
 * binding's source expression and writes the value to the target the binding names on an
 * IBindable: an indexed property directly, an indexed property at the end of a dotted path, and an
 * int property given a number.
 */
namespace Infragistics.Reports.Engine.Tests
{
    using System.Collections.Generic;
    using Infragistics.Reports.Expressions;
    using Xunit;

    public class BindingManagerTests
    {
        /// <summary>
        /// Minimal IBindable whose string indexer, nested instance and int property give the
        /// bindings three kinds of target; Add collects the bindings that Bindings hands to the
        /// manager.
        /// </summary>
        private sealed class Captions : IBindable
        {
            private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();
            private readonly List<Binding> _bindings = new List<Binding>();

            public string this[string key]
            {
                // Reading a key that was never written throws KeyNotFoundException, so a binding
                // that misses the index fails the test with an exception rather than a wrong
                // value.
                get { return _texts[key]; }
                set { _texts[key] = value; }
            }

            public Captions Nested { get; set; }

            public int Count { get; set; }

            public IEnumerable<Binding> Bindings
            {
                get { return _bindings; }
            }

            public void Add(Binding binding)
            {
                _bindings.Add(binding);
            }
        }

        [Fact]
        public void ABindingToAnIndexedPropertySetsTheValueAtItsIndex()
        {
            var captions = new Captions();
            captions.Add(new Binding { Target = "Item[Title]", Source = "=\"Orders\"" });

            new BindingManager(new EvaluationContext()).ResolveBindings(captions);

            Assert.Equal("Orders", captions["Title"]);
        }

        [Fact]
        public void ADottedBindingEndingInAnIndexedPropertySetsTheValueAtItsIndex()
        {
            var captions = new Captions { Nested = new Captions() };
            // Nested is set beforehand, and the indexed step lands on that inner instance, not on
            // the outer one, as the assertion checks.
            captions.Add(new Binding { Target = "Nested.Item[Title]", Source = "=\"Orders\"" });

            new BindingManager(new EvaluationContext()).ResolveBindings(captions);

            Assert.Equal("Orders", captions.Nested["Title"]);
        }

        [Fact]
        public void ANumberBoundToAnIntegerPropertySetsItsValue()
        {
            var captions = new Captions();
            captions.Add(new Binding { Target = "Count", Source = "=3" });

            new BindingManager(new EvaluationContext()).ResolveBindings(captions);

            Assert.Equal(3, captions.Count);
        }
    }
}

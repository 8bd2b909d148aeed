/*
 * Composite binding for the When mode. At construction it asks its WhenBindingDefinition for the
 * child bindings, which are null when the condition rejects the source. Unbind unbinds this
 * binding first and then each child.
 */
namespace Infragistics.Models.Data.Bindings.Cases
{
    internal class WhenBinding : DataBinding
    {
        #region Fields
        private readonly DataBinding[] _bindings;
        #endregion //Fields

        #region Constructor

        public WhenBinding(DataBindingRelation relation, DataBindingDefinition definition)
        : base(relation, definition)
        {
            var whenDefinition = (WhenBindingDefinition)definition;
            // Children are only created here, not updated; the definition's UpdateTarget runs
            // them.
            _bindings = whenDefinition.CreateConditionalBindings(relation);
        }

        #endregion //Constructor

        #region Properties
        public DataBinding[] Bindings
        {
            get { return _bindings; }
        }
        #endregion //Properties

        #region Base class overrides

        public override void Unbind()
        {
            base.Unbind();

            // Null when the condition rejected the source, leaving no children to unbind.
            if (_bindings != null)
            {
                var count = _bindings.Length;

                for (var i = 0; i < count; i++)
                {
                    _bindings[i].Unbind();
                }
            }
        }
        #endregion //Base class overrides
    }
}

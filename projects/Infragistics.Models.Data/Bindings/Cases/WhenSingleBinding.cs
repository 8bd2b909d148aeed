/*
 * A binding that builds one conditional inner binding from its definition when it is constructed
 * and unbinds it together with itself.
 */
namespace Infragistics.Models.Data.Bindings.Cases
{
	internal class WhenSingleBinding : DataBinding
	{
		private readonly DataBinding _binding;

		public WhenSingleBinding(
			DataBindingRelation relation,
			DataBindingDefinition definition )
			: base( relation, definition )
		{
			WhenSingleBindingDefinition actDefinition = ( WhenSingleBindingDefinition )definition;
			_binding = actDefinition.CreateConditionalBinding( relation );
		}

		public DataBinding Binding
		{
			get { return _binding; }
		}
		public override void Unbind()
		{
			base.Unbind();
			// A null inner binding is skipped.
			if ( _binding != null )
				_binding.Unbind();
		}
	}
}

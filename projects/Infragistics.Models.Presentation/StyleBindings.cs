/*
 * Renders a DataObject by creating an instance of the bound target type and wrapping it in
 * UIObjectStyle, or in UIObjectStyleViewModel when a view model is given. The instance comes from
 * the metadata's CreateInstance factory when one is set; otherwise an emitted call to the public
 * parameterless constructor is built once and cached.
 */
using System;
using System.Reflection.Emit;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using System.Reflection;

namespace Infragistics.Models.Presentation
{
	internal class StyleBindings : IObjectRenderer
	{
		private readonly StylePartMetadata _metadata;
		private readonly DataBindingGroup _bindingGroup;
		private Func<object> _createInstance;

		public StyleBindings(StylePartMetadata metadata, DataBindingGroup bindingGroup)
		{
			// A null metadata argument is replaced by a shared default instance.
			_metadata = metadata ?? _DefaultMetadata;
			_bindingGroup = bindingGroup;
		}

		#region Public properties

		public Type TargetType
		{
			get { return _bindingGroup.ToType; }
		}

		public StylePartMetadata Metadata
		{
			get { return _metadata; }
		}

		public DataBindingDefinition[] Bindings
		{
			get { return _bindingGroup.Bindings; }
		}

		public int BindingCount
		{
			get { return this.Bindings.Length; }
		}

		#endregion Public properties

		#region IObjectRenderer implementation

		public UIObject Render(DataObject obj, DataObject viewModel, Func<string, object> getViewChild, DataRendererBindingContext context)
		{
			var instance = this.NewInstance(obj, context);
			// A non-UI render passes no owner to the UI object.
			var owner = context.RenderedObject.NonUiRender ? null : this;
			return viewModel == null 
				? new UIObjectStyle(instance, obj, context, owner) 
				: new UIObjectStyleViewModel(instance, obj, viewModel, getViewChild, context, owner);
		}

		private object NewInstance(DataObject obj, DataRendererBindingContext context)
		{
			if (_metadata != null && _metadata.CreateInstance != null)
			{
				return _metadata.CreateInstance(obj, context);
			}

			if (_createInstance == null)
			{
				// Emits a newobj of TargetType's public parameterless constructor and caches it as
				// a delegate for reuse on later renders.
				var dm = new DynamicMethod("CreateInstance", this.TargetType, Type.EmptyTypes);
				var il = dm.GetILGenerator();
				il.Emit(OpCodes.Newobj, this.TargetType.GetConstructor(Type.EmptyTypes));
				il.Emit(OpCodes.Ret);
				_createInstance = (Func<object>)dm.CreateDelegate(typeof(Func<object>));
			}

			return _createInstance();
		}

		private static readonly StylePartMetadata _DefaultMetadata = new StylePartMetadata();

		#endregion IObjectRenderer implementation
	}
}

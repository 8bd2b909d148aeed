using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
	/// <summary>
	/// Base class for editor operations associated for operations targetting a specific property.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	internal abstract class ChangePropertyOperation<TTarget, TOperation, TAppliedOperation> : EditorOperation<TTarget, TOperation, TAppliedOperation>, IChangePropertyOperation
		where TOperation : ChangeOperation
        where TTarget : DataObject
        where TAppliedOperation : class, IAppliedChangeProperty<TOperation>
    {
        private readonly DataProperty _property;  // target property

        /// <summary>
        /// The current View target for the operation.
        /// </summary>
		private TTarget _viewTarget;

		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty ViewNewValueProperty;
		public static readonly DataProperty SceneOldValueProperty;
		public static readonly DataProperty SceneNewValueProperty;

		private object _viewNewValue;
		private object _sceneOldValue;
		private object _sceneNewValue;

		static ChangePropertyOperation()
		{
			DataTypeInstance = new DataType(
				"Infragistics.Prototypes.Model.Views.Interactions.Operations",
				"ChangePropertyOperation",
				DataTypeKind.Class,
				typeof(ChangePropertyOperation<TTarget, TOperation, TAppliedOperation>),
				typeof(EditorOperation<TTarget, TOperation, TAppliedOperation>),
				new[] { typeof(TTarget), typeof(TOperation), typeof(TAppliedOperation) },
				DataObjectImpl.ThrowCreateInstanceNotSupported,
				LoadTypeMembers,
				null);

			ViewNewValueProperty = DataProperty.Create(DataTypeInstance, "ViewNewValue", typeof(object), null, DataPropertyFlags.Serializable | DataPropertyFlags.None);
			SceneOldValueProperty = DataProperty.Create(DataTypeInstance, "SceneOldValue", typeof(object), null, DataPropertyFlags.Serializable | DataPropertyFlags.None);
			SceneNewValueProperty = DataProperty.Create(DataTypeInstance, "SceneNewValue", typeof(object), null, DataPropertyFlags.Serializable | DataPropertyFlags.None);
		}

		/// <summary>
		/// Creates a new <see cref="ChangePropertyOperation{TTarget, TOperation, TAppliedOperation}"/>.
		/// </summary>
		public ChangePropertyOperation()
		{
		}

		/// <summary>
		/// Creates a new <see cref="ChangePropertyOperation{TTarget, TOperation, TAppliedOperation}"/>.
		/// </summary>
        protected ChangePropertyOperation( TTarget sceneTarget, TTarget viewTarget, DataProperty property, object sceneNewValue, object sceneOldValue, object viewNewValue)
			: base(sceneTarget)
		{
            _viewTarget = viewTarget;
            _property = property;
            SceneNewValue = sceneNewValue;
            SceneOldValue = sceneOldValue;
            ViewNewValue = viewNewValue;
		}

		/// <summary>
		/// The View target for the operation.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// When the editor operation is applied to the ViewScene the <see cref="IViewSceneMapper"/> interface is a means for obtaining
		/// the related object in the View scene. This is of particular importance when working with the <see cref="EditorOperation.Merge( IMergeContext, IList{IEditorOperation} )"/>
		/// method as the model specific implementation may need to find the associated View object to perform the expected operations
		/// that generated the changes.
		/// </para>
		/// </remarks>
		/// <seealso cref="EditorOperation.SceneTarget"/>
        public TTarget ViewTarget
		{
            get { return _viewTarget; }
        }

		/// <summary>
		/// The DataProperty being changed.
		/// </summary>
        public DataProperty Property
		{
			get { return this._property; }
		}

		/// <summary>
		/// The View value after the change.
		/// </summary>
		public object ViewNewValue
		{
			get { return _viewNewValue; }
			set
			{
				if (_viewNewValue != value)
					DataObjectImpl.SetObjectValue(this, ViewNewValueProperty, value, null, ref _viewNewValue);
			}
		}

		/// <summary>
		/// The scene value before the change.
		/// </summary>
		public object SceneOldValue
		{
			get { return _sceneOldValue; }
			set
			{
				if (_sceneOldValue != value)
					DataObjectImpl.SetObjectValue(this, SceneOldValueProperty, value, null, ref _sceneOldValue);
			}
		}

		/// <summary>
		/// The scene value after the change.
		/// </summary>
		public object SceneNewValue
		{
			get { return _sceneNewValue; }
			set
			{
				if (_sceneNewValue != value)
					DataObjectImpl.SetObjectValue(this, SceneNewValueProperty, value, null, ref _sceneNewValue);
			}
		}

		#region Base class overrides

		/// <summary>
		/// Updates the operation instance.
		/// </summary>
		/// <param name="operation">The updated operation</param>
		public override void Update(IEditorOperation operation)
		{
			base.Update(operation);

			// whenever we are updated we need to make sure our view target is updated
			this._viewTarget = ((ChangePropertyOperation<TTarget, TOperation, TAppliedOperation>)operation).ViewTarget;
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(ViewNewValueProperty, _viewNewValue);
			writer.WriteObject(SceneOldValueProperty, _sceneOldValue);
			writer.WriteObject(SceneNewValueProperty, _sceneNewValue);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop == ViewNewValueProperty)
				return ViewNewValue;

			if (prop == SceneOldValueProperty)
				return SceneOldValue;

			if (prop == SceneNewValueProperty)
				return SceneNewValue;

			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop == ViewNewValueProperty)
				ViewNewValue = value;
			else if (prop == SceneOldValueProperty)
				SceneOldValue = value;
			else if (prop == SceneNewValueProperty)
				SceneNewValue = value;
			else
				base.SetValue(prop, value);
		}
		#endregion //Base class overrides

		/// <summary>
		/// Checks if the two values are equal.
		/// </summary>
		/// <param name="a">The first operand.</param>
		/// <param name="b">The second operand.</param>
		/// <returns>True if the values are equal; false otherwise.</returns>
		public virtual bool EqualValues(object a, object b)
		{
			return ValueComparer.EqualValues(a, b);
		}

		/// <summary>
		/// Updates the values of the instance.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// This method is called when merging a new operation. The <see cref="ISceneEditor"/> will always contain the full history of the operations so generally it
		/// is best to use that information and update the existing operation instance.
		/// </para>
		/// </remarks>
		/// <param name="context">The context of the merge operation - the <see cref="IMergeContext"/> provides a snapshot of the editor prior to the merge operation.</param>
		/// <param name="sceneNewValue">The <see cref="ISceneEditor"/> (primary) value.</param>
		/// <param name="viewNewValue">The View value.</param>
		protected virtual void UpdateNewValue(IMergeContext context, object sceneNewValue, object viewNewValue)
		{
            this.SceneNewValue = sceneNewValue;
			this.ViewNewValue = viewNewValue;
		}

		/// <summary>
		/// Updates the SceneOld values.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sceneOldValue"></param>
		protected virtual void UpateSceneOldValue(IMergeContext context, object sceneOldValue)
		{
            SceneOldValue = sceneOldValue;
        }

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 3;
			collection.Add(ViewNewValueProperty);
			collection.Add(SceneOldValueProperty);
			collection.Add(SceneNewValueProperty);
		}
	}
}

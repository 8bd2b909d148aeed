using Infragistics.Prototypes.Model.Views.Data;
using System.Collections.Generic;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Represents an instance of a <see cref="KeyFrame"/>.
	/// </summary>
	public class KeyFrameInstance : IKeyFrameInstance
	{
		#region Members

		private readonly SceneInstance _scene;
		private readonly KeyFrame _keyFrame;

		/// <summary>
		/// Maps scene objects to the instances created for this key frame. It is filled only by
		/// SetSceneToInstance.
		/// </summary>
		private readonly Dictionary<DataObject, DataObject> _mappings;

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Creates a new instance of the <see cref="KeyFrameInstance"/> class.
		/// </summary>
		/// <param name="scene">The <see cref="SceneInstance"/> the object this instance represents.</param>
		/// <param name="keyFrame">The <see cref="KeyFrame"/> this instance represents.</param>
		public KeyFrameInstance(SceneInstance scene, KeyFrame keyFrame)
		{
			_scene = scene;
			_keyFrame = keyFrame;

			_mappings = new Dictionary<DataObject, DataObject>();
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets the <see cref="SceneInstance"/> the <see cref="KeyFrame"/>
		/// this instance represents is a part of.
		/// </summary>
		public SceneInstance Scene
		{
			get { return _scene; }
		}

		/// <summary>
		/// Gets the <see cref="KeyFrame"/> this instance represents.
		/// </summary>
		public KeyFrame KeyFrame
		{
			get { return _keyFrame; }
		}

		/// <summary>
		/// Returns the scene's Instance, not the SceneInstance itself.
		/// </summary>
		ISceneInstance IKeyFrameInstance.SceneInstance { get { return this._scene.Instance; } }
		string IKeyFrameInstance.Id { get { return KeyFrame.Id; } }

		#endregion //Properties

		#region Methods

		#region Public

		/// <summary>
		/// Returns an <see cref="OperationContext"/> that gets the appropriate instance for objects.
		/// </summary>
		/// <param name="sceneBindScope">The <see cref="IBindScope"/> to use to resolve references within the specified graph.</param>
		/// <returns>An <see cref="OperationContext"/>.</returns>
		public OperationContext CreateOperationContext(IBindScope sceneBindScope)
		{
			return OperationContext.CreateOperationContext(sceneBindScope, this, false);
		}

		/// <summary>
		/// Returns the mapping of an instance in the scene to the actual view instance.
		/// </summary>
		/// <typeparam name="T">The specified type of the instance to get.</typeparam>
		/// <param name="source">The <see cref="DataObject"/> to get the view instance of.</param>
		/// <returns>The instance of the specified <see cref="DataObject"/>.</returns>
		public T GetSceneMapping<T>(T source) where T : DataObject
		{
			DataObject target;
			if (_mappings.TryGetValue(source, out target))
				return (T)target;

			// Returns null for a source that was never mapped. A null source throws, because
			// Dictionary does not accept null keys.
			return default(T);
		}

		/// <summary>
		/// Associates an object in the scene with the actual instance created for the 
		/// current key frame.
		/// </summary>
		/// <typeparam name="T">The type of objects who should be associated with each other.</typeparam>
		/// <param name="source">The object in the <see cref="Scene"/>.</param>
		/// <param name="target">The object in the view instance.</param>
		public void SetSceneToInstance<T>(T source, T target) where T : DataObject
		{
			DataContract.NotNull(source, "source");
			DataContract.NotNull(target, "target");
			// The data types must match exactly. Outside interactive editor mode, mapping the same
			// source twice throws from Dictionary.Add. In interactive mode, the later target
			// replaces the earlier one.
			DataContract.Requires(source.GetDataType() == target.GetDataType(), "source.GetDataType() == target.GetDataType()");

			// We decided to not fix the collections so that we can track whether they are changed in design-time.
			// In runtime, however, we will allow mapping the same one multiple times.
			if (Module.EditorMode.HasFlag(EditorMode.Interactive))
				_mappings[source] = target;
			else
			_mappings.Add(source, target);

            // The control map is updated on every call, including when an existing mapping is
            // replaced.
            ControlMap.MapInstanceToSource(this, source, target);
		}

		/// <summary>
		/// Creates a template object where any types that need to support customizations will be
		/// created as TemplateDataObject instances.
		/// </summary>
		/// <param name="sharedControl">The <see cref="SharedControl"/> owning the object.</param>
		/// <param name="viewObject">The mapping in the view that references the instance within the <see cref="KeyFrame"/>.</param>
		public DataObject CreateTemplateObjectFromInstance(SharedControl sharedControl, DataObject viewObject)
		{
		    return sharedControl.CreateTemplateObjectFromInstance<DataObject>(this, viewObject);
		}

		#endregion //Public

		#endregion //Methods
	}
}

using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Clone;
using System;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Templates;


using System.CodeDom.Compiler;
using EX = Infragistics.Prototypes.Model.Views.EX;

namespace Infragistics.Prototypes.Model.Views
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public  class CustomControlInstance : SharedControl
	{
		#region Type Loader
		#region DataType Registration
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(TemplateReferenceProperty);
			collection.Add(TemplateProperty);
		}
		#endregion //DataType Registration
		#endregion //Type Loader
		#region Public Static 
		/// <summary>
		/// Provides the type information for the <see cref="CustomControlInstance"/> type. 
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// This value can be passed to the <see cref="TypeCache.Get(DataType)"/> method to obtain the <see cref="ManagedObjectType"/> that allows for reflection-type operations on this type of object.
		/// </para>
		/// </remarks>
		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty TemplateReferenceProperty;
		public static readonly DataProperty TemplateProperty;
		#endregion //Public Static 

		#region Private Fields
		private DocRef _templateReference;
		private CustomControl _template;
		#endregion //Private Fields

		#region Static Constructor
		static CustomControlInstance()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "CustomControlInstance", DataTypeKind.CompositeType, typeof(CustomControlInstance), typeof(SharedControl), null, extype => new CustomControlInstance(), LoadTypeMembers, null);
			TemplateReferenceProperty = DataProperty.Create(DataTypeInstance, "TemplateReference", DocRefDataType.Instance, null, DataPropertyFlags.None);
			TemplateProperty = DataProperty.Create(DataTypeInstance, "Template", typeof(CustomControl), null, (DataPropertyFlags)2304);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			DesignMetadata metadata = new DesignMetadata();
			metadata.Width = double.NaN;
			metadata.Height = double.NaN;
			metadata.DisplayInToolbox = false;
			metadata.ResizeDirection = ResizeDirections.None;
			metadata.IsDeletable = true;
			metadata.IsMovable = true;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
		}
		#endregion //Static Constructor

		#region Constructor
		public CustomControlInstance()
		{
		}
		#endregion //Constructor

		#region Public Static Properties

		public static Func<DocRef, CustomControl> PlatformTemplateLoader { get; set; }
		#endregion //Public Static Properties

		#region Public Properties

		public DocRef TemplateReference
		{
			get { return _templateReference; }
			set
			{
				if (_templateReference != value)
					DataObjectImpl.SetValue<DocRef>(this, TemplateReferenceProperty, value, null, ref _templateReference);
			}
		}

		public CustomControl Template
		{
			get { return _template; }
			set
			{
				if (_template != value)
					DataObjectImpl.SetDataObjectValue<CustomControl>(this, TemplateProperty, value, null, ref _template);
			}
		}
		#endregion //Public Properties

		#region DataType Members
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(TemplateReferenceProperty, _templateReference);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop == TemplateProperty)
				return Template;

			if (prop == TemplateReferenceProperty)
				return TemplateReference;

			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop == TemplateProperty)
			{
				Template = (CustomControl)value;
				return;
			}

			if (prop == TemplateReferenceProperty)
			{
				TemplateReference = (DocRef)value;
				return;
			}

			base.SetValue(prop, value);
		}
		#endregion //DataType Members

		#region Methods
		protected override void CustomCopyFrom(DataObject source, CloneContext context)
		{
			base.CustomCopyFrom(source, context);

			CustomControlInstance customControlInstance = (CustomControlInstance) source;
			Template = customControlInstance.Template;
		}


		#region Overrides

		protected override void ApplyTemplate(out ITemplateInstance templateInstance)
		{
			this.CreateTemplate().ApplyTemplate(this, out templateInstance);

			// We need to Go To here because the file may have been loaded before the template had loaded.
			// Now that we've loaded the template we need to make sure that we go to the default state.
			SceneManager.GoTo(Template.DefaultScene.Id, Instance, false, true);
		}

		protected override IBindScope CreateBindScope()
		{
			if (TemplateInstance == null)
				throw new InvalidOperationException(EX.TemplateNotApplied);

			return new CustomControlBindScope(this, Template.Scenes, TemplateInstance);
		}
		#endregion //Overrides

		#region Private Methods

		private CustomControlTemplate CreateTemplate()
		{
			var customControl = Template ?? LoadTemplate();

			return new CustomControlTemplate(customControl);
		}

		private CustomControl LoadTemplate()
		{          
			CustomControl template = null;

			if (this.OwnerView.HasViewContext)
			{
				IViewContext viewContext = OwnerView.ViewContext;
				viewContext.LoadFile(TemplateReference, result => template = (CustomControl)result);
			}
			else if (PlatformTemplateLoader != null)
			{
				template = PlatformTemplateLoader(TemplateReference);
			}

			return template;
		}

		#endregion //Private Methods
		#endregion //Methods

		#region Private Nested Classes

		private class CustomControlTemplate
		{
			#region Member Variables

			private readonly CustomControl _customControl;
			private readonly TemplateFactory _templateFactory;

			#endregion //Member Variables

			#region Constructor

			public CustomControlTemplate(CustomControl customControl)
			{
				_customControl = customControl;
				_templateFactory = new TemplateFactory(customControl);
			}

			#endregion //Constructor

			#region Methods
			public void ApplyTemplate(SharedControl sharedControl, out ITemplateInstance templateInstance)
			{
				templateInstance = _templateFactory.CreateInstance(sharedControl);

				var customControlInstance = (CustomControlInstance)sharedControl;
				customControlInstance.Template = _customControl;

				ViewElement instanceElement = templateInstance.Value;
				sharedControl.Instance = instanceElement;

				templateInstance.ApplyCustomizations();

				// Renaming
				var viewHost = ViewHost.GetViewHost(sharedControl);
				if (viewHost != null && viewHost.IsDesignMode)
				{
					new WeakDocumentListener(customControlInstance).Bind();
				}
			}
			#endregion //Methods
		}




		private class WeakDocumentListener
		{
			#region Private Members

			private readonly WeakReference _controlInstanceReference;
			private readonly DataDocument _templateDocument;

			private bool _updating;

			#endregion //Private Members

			#region Constructor

			public WeakDocumentListener(CustomControlInstance customControlInstance)
			{
				_templateDocument = DataDocument.GetDocument(customControlInstance.Template.Scenes);
				_controlInstanceReference = new WeakReference(customControlInstance);
			}

			#endregion //Constructor

			#region Methods

			public void Bind()
			{
				_templateDocument.PropertyChanged += OnDocumentChanged;
				_templateDocument.CollectionChanged += OnDocumentChanged;
			}

			private void Unbind()
			{
				// Don't try and remove the handlers if the document is disposed
				if (!this._templateDocument.IsDisposed)
				{
					_templateDocument.PropertyChanged -= OnDocumentChanged;
					_templateDocument.CollectionChanged -= OnDocumentChanged;
				}
			}

			private void OnDocumentChanged(object sender, EventArgs e)
			{
				if (_controlInstanceReference.IsAlive)
				{
					if (_updating == false)
					{
						var customControlInstance = _controlInstanceReference.Target as CustomControlInstance;
						if (customControlInstance != null &&
							customControlInstance.OwnerView != null)
						{
							this._updating = true;
							try
							{
								// The _previousIndex is probably wrong since we're regenerating the actions, so GoTo instead of just running the actions.
								SceneManager.ReapplyGoto(customControlInstance.Instance);
							}
							finally
							{
								this._updating = false;
							}
						}
					}
				}
				else
				{
					Unbind();
				}
			}

			#endregion //Methods
		}
		#endregion //Private Nested Classes
	}
}

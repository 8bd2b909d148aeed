using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Design.Commands;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Templates;
using Infragistics.Prototypes.Extensions.Portable;

namespace Infragistics.Prototypes.Model.Views
{
	[GeneratedCode( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public class ScreenPartInstance : SharedControl, IEditableContainer
	{
		// data members
		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty TemplateReferenceProperty;
		public static readonly DataProperty NameWithoutExtensionProperty;

		// private data members
		private static readonly HashSet<DocRef> _TemplatesBeingApplied = new HashSet<DocRef>( );
		private DocRef _templateReference;

		// expressions
		private DataPropertyExpression<ScreenPartInstance, string> _nameWithoutExtension;

		private static string GetNameWithoutExtension( DocRef path )
		{
			if ( path == null )
				return string.Empty;
			return path.FileNameWithoutExtension;
		}

		// callbacks
		public static Func<DocRef, ScreenPart> PlatformTemplateLoader
		{
			get;
			set;
		}

		public ScreenPart Template { get; set; }

		Control IEditableContainer.Owner
		{
			get { return this; }
		}

		IContainer IEditableContainer.EditableContent
		{
			get
			{
				var content = Instance as Content;
				if ( content != null )
					return content.Layers[ 0 ];
				return null;
			}
		}

		protected internal override ITemplate GetTemplate( )
		{
			if ( this.TemplateReference != null )
			{
				this.Template = LoadTemplate( );
			}
			
            return this.Template;
		}

		protected override ITemplateInstance PerformApplyTemplate( )
		{
		    return new TemplateInstance(this, true);
		}

		protected override void OnTemplateApplied( )
		{
			UpdateIsEnabled( );
		}

		protected override IBindScope CreateBindScope( )
		{
			if ( this.TemplateInstance == null )
				throw new InvalidOperationException( EX.TemplateNotApplied );

			return new ScreenPartInstanceBindScope( this, this.Template.DefaultScene, this.Template.Scenes, this.TemplateInstance );
		}

		protected override void SetState( string stateId )
		{
			if ( this.Instance == null )
				return;

			var scene = this.Template.DefaultScene;
		    var sceneId = !string.IsNullOrEmpty(stateId)
		                      ? !this.Template.Scenes.All(s => s.Id != stateId) ? stateId : scene.Id
		                      : scene.Id;
			SceneManager.SwitchTo( sceneId, this.Instance, scene );
		}

		protected override void OnIsEnabledPropertyChanged( bool oldValue, bool newValue )
		{
			UpdateIsEnabled( );
		}

		private ScreenPart LoadTemplate( )
		{
			if ( this.TemplateReference != null )
			{
				var viewHost = ViewHost.GetViewHost( this );
				if ( viewHost != null )
				{
					ScreenPart template = null;
					viewHost.LoadFile( this.TemplateReference ).ContinueWith(
						result =>
						{
							if ( result.Status == TaskStatus.RanToCompletion )
							{
								template = (ScreenPart)result.Result;
							}
						}, TaskContinuationOptions.ExecuteSynchronously ).Wait( );
					return template;
				}
				
                if ( PlatformTemplateLoader != null )
				{
					return PlatformTemplateLoader( this.TemplateReference );
				}
			}
			return null;
		}

		private void UpdateIsEnabled( )
		{
			if ( this.Instance != null )
			{
				DesignMetadata.SetParentScreenPartInstanceIsEnabled( this.Instance, this.IsEnabled );
			}
		}

		static ScreenPartInstance( )
		{
			DataTypeInstance = new DataType( "Infragistics.Prototypes.Model.Views", "ScreenPartInstance", DataTypeKind.Class, typeof( ScreenPartInstance ), typeof( SharedControl ), null, t => new ScreenPartInstance( ), LoadTypeMembers, null );
			TemplateReferenceProperty = DataProperty.Create( DataTypeInstance, "TemplateReference", DocRefDataType.Instance, null, DataPropertyFlags.None );
			NameWithoutExtensionProperty = DataProperty.Create( DataTypeInstance, "NameWithoutExtension", typeof( string ), string.Empty, DataPropertyFlags.ReadOnly | DataPropertyFlags.Calculated | DataPropertyFlags.NotPersistent | DataPropertyFlags.NotCloneable );
			DataObjectImpl.SetMetadataCapacity( DataTypeInstance, 1 );

			var metadata = new ContainerDesignMetadata( );
			metadata.Width = double.NaN;
			metadata.Height = double.NaN;
			metadata.DisplayInToolbox = false;
			metadata.IsDeletable = true;
			metadata.IsMovable = true;
			metadata.Scrollable = false;
			metadata.TextProperty = NameWithoutExtensionProperty;
			metadata.HasVerticalAutoSize = true;
			metadata.HasHorizontalAutoSize = true;
			DataObjectImpl.AddMetadata( DataTypeInstance, metadata );
		}

		public ScreenPartInstance( )
		{
			Initialize( );
		}

		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
		{
			collection.Capacity = 2;
			collection.Add( TemplateReferenceProperty );
			collection.Add( NameWithoutExtensionProperty );
		}

		public override DataType GetDataType( )
		{
			return DataTypeInstance;
		}

		protected override void WriteValues( IDataPropertyWriter writer )
		{
			writer.WriteObject( TemplateReferenceProperty, _templateReference );
			base.WriteValues( writer );
		}

		protected override object GetValue( DataProperty prop, bool createDefaultInstance )
		{
			if ( prop == TemplateReferenceProperty )
				return this.TemplateReference;
			if ( prop == NameWithoutExtensionProperty )
				return this.NameWithoutExtension;
			return base.GetValue( prop, createDefaultInstance );
		}

		protected override void SetValue( DataProperty prop, object value )
		{
			if ( prop == TemplateReferenceProperty )
			{
				this.TemplateReference = (DocRef)value;
				return;
			}
			if ( prop == NameWithoutExtensionProperty )
				DataObjectImpl.ThrowCannotSetCalculatedProperty( "NameWithoutExtension" );
			base.SetValue( prop, value );
		}

		private void Initialize( )
		{
			_nameWithoutExtension = new DataPropertyExpression<ScreenPartInstance, string>( this, NameWithoutExtensionProperty,
				( o, e ) => GetNameWithoutExtension( e.RegisterDependency( o, "TemplateReference" ).TemplateReference ) );
		}

		public DocRef TemplateReference
		{
			get { return _templateReference; }
			set
			{
				if ( _templateReference != value )
					DataObjectImpl.SetValue<DocRef>( this, TemplateReferenceProperty, value, null, ref _templateReference );
			}
		}

		public string NameWithoutExtension
		{
			get { return _nameWithoutExtension.Evaluate( ); }
		}

        private class ScreenPartInstanceBindScope : IBindScopeInternal
        {
            private readonly SharedControl _sharedControl;
            private readonly Scene _defaultScene;
            private readonly ITemplateInstance _templateInstance;
            private readonly DataCollection<Scene> _templateScenes;
            private View _view;
            private ControlMap _controlMap;
            private SceneManager _sceneManager;

            public ScreenPartInstanceBindScope(SharedControl sharedControl, Scene defaultScene, DataCollection<Scene> templateScenes, ITemplateInstance templateInstance)
            {
                _sharedControl = sharedControl;
                _defaultScene = defaultScene;
                _templateScenes = templateScenes;
                _templateInstance = templateInstance;
            }

            public ViewElement Content
            {
                get { return _sharedControl.Instance; }
            }

            public ViewElement Owner
            {
                get { return _sharedControl; }
            }

            public DataObject SourceObject
            {
                get { return _sharedControl; }
            }

            public View View
            {
                get { return _view ?? (_view = _sharedControl.OwnerView); }
            }

            public DataObject ViewModel
            {
                get { return this.SharedControl; }
            }

            public ControlMap ControlMap
            {
                get { return _controlMap ?? (_controlMap = new ControlMap(this)); }
            }

            public virtual SceneManager SceneManager
            {
                get { return _sceneManager ?? (_sceneManager = SceneManager.Create(_sharedControl, _defaultScene, _templateScenes)); }
            }

            public IBindScope Parent
            {
                get
                {
                    if (this.View == null)
                    {
                        return null;
                    }

                    return DataBindingResolver.GetBindScope(this.View);
                }
            }

            protected SharedControl SharedControl
            {
                get { return _sharedControl; }
            }

            public DataObject Resolve(string id, bool searchParent = true, bool throwIfNotFound = true)
            {
                return ObjectReference.Resolve(this, id, searchParent, throwIfNotFound);
            }

            public T ToViewObject<T>(T sceneObject) where T : DataObject
            {
                var obj = Templates.Templates.ToTemplateObject(sceneObject);
                if (obj == null)
                {
                    if (_templateInstance.IsTemplatePart(sceneObject))
                    {
                        obj = sceneObject;
                    }
                    else
                    {
                        var sourceObj = ControlMap.ToSourceObject(sceneObject);
                        if (sourceObj != null)
                        {
                            return sourceObj;
                        }

                        var contextView = this.View;
                        if (contextView != null)
                        {
                            var viewObj = contextView.BindScope.ToViewObject(sceneObject);
                            if (viewObj != null)
                            {
                                return viewObj;
                            }
                        }
                    }
                }

                if (obj != null)
                {
                    var viewObj2 = ControlMap.ToSourceObject(obj);
                    return viewObj2 ?? obj;
                }

                return null;
            }
        }
    }
}

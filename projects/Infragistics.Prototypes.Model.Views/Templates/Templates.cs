using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;


namespace Infragistics.Prototypes.Model.Views.Templates
{
	public static class Templates
	{
		/// <summary>
		/// Applies the templates of the shared controls in the specified object's tree.
		/// </summary>
		public static void ApplyTemplates( DataObject dataObject, bool reapply = false )
		{
			ApplyTemplates( new DataObject[] { dataObject }, reapply );
		}

		public static void ApplyTemplates( IEnumerable<DataObject> dataObjects, bool reapply = false )
		{
			foreach ( var dataObject in dataObjects )
			{
				Infragistics.Models.Data.Visitors.DataVisitor.Visit( dataObject, ( parent, property, value ) =>
				{
					// Calculated and weak property values are never walked.
					if ( property != null && ( property.IsCalculated || property.IsWeak ) )
						return Infragistics.Models.Data.Visitors.VisitorAction.Skip;

					// Templated items containers apply their own template first and then each
					// ViewElement child, each as a separate root.
					var listContainer = value as ITemplatedItemsControl;
					if ( listContainer != null )
					{
						ApplyTemplates( listContainer.Template, reapply );
						foreach ( var child in System.Linq.Enumerable.OfType<ViewElement>( listContainer.Children ) )
							ApplyTemplates( child, reapply );
						return Infragistics.Models.Data.Visitors.VisitorAction.Skip;
					}

					var control = value as SharedControl;
					if ( control != null )
					{
						if ( !reapply || !control.Reapply() )
							control.ApplyTemplate();
						return Infragistics.Models.Data.Visitors.VisitorAction.Skip;
					}

					return Infragistics.Models.Data.Visitors.VisitorAction.Continue;
				} );
			}
		}

		public static SharedControl GetInstanceRoot( this DataObject instanceObject )
		{
			DataContract.NotNull( instanceObject, "instanceObject" );

			var sourceObjectOwner = TemplateInternals.GetSourceObject( instanceObject );
			return sourceObjectOwner != null ? sourceObjectOwner.Root : GetScreenPartInstance( instanceObject );
		}

		public static bool IsTemplatePart( this DataObject obj, bool checkLastParent = false )
		{
			DataContract.NotNull( obj, "obj" );

			// An object with an instance list is a template part; otherwise it counts as one when
			// it sits under a Template that has a TemplateOwner.
			if ( TemplateInternals.GetInstances( obj ) != null )
				return true;

			{
				var template = obj as ViewElement;
				while ( template != null )
				{
					if ( template is Template )
					{
						if ( ( ( Template )template ).TemplateOwner != null )
							return true;
					}

					// With checkLastParent, a detached element keeps walking through its
					// LastParent.
					template = template.ParentElement ?? ( checkLastParent ? template.LastParent : null );
				}
			}

			return false;
		}

		public static bool IsTemplateInstance( this DataObject obj )
		{
			DataContract.NotNull( obj, "obj" );

			return GetInstanceRoot( obj ) != null;
		}

		public static bool WasAddedByInstantiatedTemplate( this DataObject obj )
		{
			DataContract.NotNull( obj, "obj" );

			var instanceObjectOwner = TemplateInternals.GetSourceObject( obj );
			// The recorded source decides: a copy whose source is a template part came from the
			// template, otherwise from a customization, which is the template's too when its shared
			// control came from one (a List item in a placed part); without one, a placed part's
			// scene content came from the template.
			return instanceObjectOwner != null ? IsTemplatePart( instanceObjectOwner.Source ) || WasAddedByInstantiatedTemplate( instanceObjectOwner.Root ) : GetScreenPartInstance( obj ) != null;
		}

		// A placed screen part's content is its part's scenes' Adds, applied on the instance by its scene manager: such an
		// element records no source, but its owner scene is one of the part's and its bind scope is the instance's.
		static ScreenPartInstance GetScreenPartInstance( DataObject obj )
		{
			var element = obj as ViewElement;
			var scene = element != null ? element.GetOwnerScene( false ) : null;
			return scene != null && scene.Owner is ScreenPart ? element.GetBindScopeRoot() as ScreenPartInstance : null;
		}

		public static bool WasAddedByCustomization( DataObject obj )
		{
			var instanceObjectOwner = TemplateInternals.GetSourceObject( obj );
			return instanceObjectOwner != null && !IsTemplatePart( instanceObjectOwner.Source );
		}

		public static bool IsApplyingTemplateOver( this DataObject obj )
		{
			DataContract.NotNull( obj, "obj" );

			if ( !IsTemplateInstance( obj ) )
				return false;

			var element = obj as ViewElement;
			if ( element != null )
			{
				// Only a view element inside a SharedControl can report true.
				var control = element.GetFirstVisualParent<SharedControl>();
				if ( control != null )
					return control.IsApplyingTemplate;
			}

			return false;
		}

		public static T ToTemplateObject<T>( this T instanceObject ) where T : DataObject
		{
			DataContract.NotNull( instanceObject, "instanceObject" );

			var instanceObjectOwner = TemplateInternals.GetSourceObject( instanceObject );
			if ( instanceObjectOwner != null )
				return ( T )instanceObjectOwner.Source;

			// Without a recorded source, only elements in a scene owned by a ScreenPart resolve,
			// through their bind scope; anything else yields null.
			var instanceElement = instanceObject as ViewElement;
			if ( instanceElement != null )
			{
				ISceneInstance scene = instanceElement.GetOwnerScene( false );

				if ( scene != null && scene.Owner is ScreenPart )
				{
					var bindScope = DataBindingResolver.GetBindScope( instanceElement, true );

					// The scope of a shared control (a placed part, a list item) asks this method first:
					// there the part's scene mapping answers, as the part's own view scope does.
					return bindScope.Control is SharedControl ? ControlMap.GetSceneMapping( instanceObject ) : bindScope.ToViewObject( instanceObject );
				}
			}

			return null;
		}

		public static IEnumerable<T> ToInstanceObject<T>( T templateObject ) where T : DataObject
		{
			return TemplateFactory.ToInstanceObject( templateObject );
		}

		public static T ToInstanceObject<T>( SharedControl parent, T templateObject ) where T : DataObject
		{
			DataContract.NotNull( parent, "parent" );
			DataContract.NotNull( templateObject, "templateObject" );

			// Null while the control has no instance.
			if ( parent.Instance == null )
				return null;

			var bindScope = DataBindingResolver.GetBindScope( parent.Instance, true );

			return bindScope.ToSceneObject( templateObject, null, true );
		}
	}
}

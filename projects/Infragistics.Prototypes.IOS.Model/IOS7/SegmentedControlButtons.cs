using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using System.Windows;
using System.Windows.Media;
using Colors = System.Windows.Media.Colors;
using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;
using Polyline = Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;
using Orientation = Infragistics.Prototypes.Model.Views.Controls.Orientation;
using Thickness = System.Windows.Thickness;


namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	#region Class SegmentedControlButtons

    /// <summary>
    /// Represents the class that contains the definition of the type of the SegmentedControlButtons class from the Infragistics.Prototypes.IOS.Model.IOS7 namespace.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SegmentedControlButtons : SegmentedToggle, ICompositeControlPart
    {
		#region Constructors

        public SegmentedControlButtons()
        {
            
        }

		#endregion Constructors

        #region Fields
			/// <summary>
			/// Gets value that contains the data type information for the current type.
			/// </summary>
			public static readonly Infragistics.Models.Data.DataType DataTypeInstance;

        #endregion Fields

		#region Methods

        #region Static

        #endregion Static

		#region Public
            #region GetDataType
			/// <summary>
			/// Gets the <see cref="DataType"/> of the current object.
			/// </summary>
			/// <returns>The <see cref="DataType"/> of the current object.</returns>
            public override Infragistics.Models.Data.DataType GetDataType()
            {
                return DataTypeInstance;
            }
            #endregion //GetDataType

            #region OtherPartsPresentIn
            /// <summary>
            /// Determines whether the provided elements contain the list part that belongs to the same composite control.
            /// </summary>
            /// <param name="elements">Composite parts to search.</param>
            /// <returns>True if a matching list part is present; otherwise false.</returns>
            public bool OtherPartsPresentIn(IEnumerable<ICompositeControlPart> elements)
            {
                string key = CompositeControl.GetKey(this);
                return elements.Any(element => CompositeControl.GetKey((Infragistics.Models.Data.DataObject)element) == key && element is ContainerList);
            }
            #endregion //OtherPartsPresentIn

            #region OnUserRemove
            /// <summary>
            /// Removes the associated list part from its parent when the control is removed by the user.
            /// </summary>
            public override void OnUserRemove()
            {
                if (Container == null)
                {
                    return;
                }
                IContainer parent = Container.ParentElement as IContainer;
                if (parent != null)
                {
                    parent.Remove(Container);
                }
            }
            #endregion //OnUserRemove
        #endregion Public

        #region Internal

        #endregion Internal

        #region Protected
            /// <summary>
            /// Override that customizes copying from the value of the provided source.
            /// </summary>
            /// <param name="source"><see cref="DataObject"/> that contains the source that is copied from.</param>
            /// <param name="context">Clone context that holds information about the cloning operation.</param>
            protected override void CustomCopyFrom(Infragistics.Models.Data.DataObject source, CloneContext context)
            {
                base.CustomCopyFrom(source, context);
                CompositeControl.CustomCopyFrom(source, this, context);
            }

            /// <summary>
            /// Gets default background of the control.
            /// </summary>
            /// <returns>Instance of the Color class with the default background.</returns>
            protected override Color GetDefaultBackground()
            {
                return Colors.White;
            }

            /// <summary>
            /// Gets default selected background of the control.
            /// </summary>
            /// <returns>Instance of the Color class with the default selected background.</returns>
            protected override Color GetDefaultSelectedBackground()
            {
                return Color.FromArgb(255, 0, 122, 255);
            }

            /// <summary>
            /// Gets default font size of the control.
            /// </summary>
            /// <returns>Default font size.</returns>
            protected override double GetDefaultFontSize()
            {
                return 12;
            }

            #region PropertyGetters
            #endregion PropertyGetters
        #endregion Protected

        #region Private
        #endregion Private
		#endregion Methods

		#region Properties
        #region Public

            #region Container
            private ContainerList _container;
            /// <summary>
            /// Gets the associated template
            /// </summary>
            public ContainerList Container
            {
                get
                {
                    if (_container == null && CompositeParts != null)
                    {
                        _container = CompositeParts.OfType<ContainerList>().FirstOrDefault();
                    }
                    return _container;
                }
            }
            #endregion
        #endregion Public

        #region Internal

        #endregion Internal

        #region Protected

        #endregion Protected

        #region Private

			#region CompositeParts
			    /// <summary>
			    /// Gets the collection of CompositeParts that constitute composite control.
			    /// </summary>
			    public IEnumerable<Control> CompositeParts { get; set; }
			#endregion CompositeParts
        #endregion Private
		#endregion Properties

        static SegmentedControlButtons()
        {

            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model.IOS7", "SegmentedControlButtons",
                Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(SegmentedControlButtons), typeof(SegmentedToggle), null, (DataType t) => new SegmentedControlButtons(), null, null);
	
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata metadata1 = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
    metadata1.Width = 160D;
    metadata1.MinWidth = 30;
    metadata1.Height = 29D;
    metadata1.MinHeight = 12;
    metadata1.DisplayInToolbox = false;
    metadata1.ControlName = SR.SegmentedTabs;

            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, metadata1);
        }
    }
	#endregion //Class SegmentedControlButtons
}

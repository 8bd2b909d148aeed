namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Prototypes.Model.Views.Design;
    
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ListItemContent: ContainerBox
    {
        #region Type Definition
        
        #region DataTypeInstance
        /// <summary>
        /// Represents the contract implementation for the attribute
        /// </summary>
        /// <remarks>
        /// Used for registering metadata for properties and methods, commands.
        /// </remarks>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Controls", 
            @"ListItemContent",
            DataTypeKind.Object,
            typeof(ListItemContent), 
            typeof(ContainerBox), 
            null, 
            t => new ListItemContent(), 
            null);
        #endregion DataTypeInstance

        #region METADATA
        
        static ListItemContent()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ContainerDesignMetadata designMetadata = new ContainerDesignMetadata();
            designMetadata.MinHeight = 6;
            designMetadata.MinWidth = 6;
            designMetadata.DisplayInToolbox = false;
            designMetadata.Fixed = true;
            designMetadata.IsMovable = false;
            designMetadata.InVisualTree = false;
            designMetadata.IsDeletable = false;
            designMetadata.IsCopyable = false;
            designMetadata.Scrollable = false;
            designMetadata.ControlNameFunc = GetDefaultDescription;
            designMetadata.CanBeAddedToScreenpart = false;
            designMetadata.CanBeGrouped = false;
            designMetadata.SelectableOnEditMode = true;
            designMetadata.HideEnableDisableAllIteractionsAction = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata);
        }

        #endregion METADATA

        #endregion Type Definition
        
        #region Constructors
        
        public ListItemContent()
        {
        }
        #endregion Constructors
        
        #region Public implementation
        
        #region DataObject Implementation
        
        /// <summary>
        /// Gets the type of the current data object.
        /// </summary>
        /// <returns>The type of the current data object.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        
        #endregion DataObject Implementation
        #endregion Public implementation

        #region Property Support
        
        public List List
        {
            get
            {
                List result = ParentContainer as List;
                if (result == null)
                {
                    Template template = ParentElement as Template;
                    if(template != null)
                    {
                        result = template.TemplateOwner as List;
                    }
                }

                if (result == null)
                {
                    throw DataContract.RaiseInvalidOperationException("ListItemContent is not a child of a List");
                }

                return result;
            }
        } 
        #endregion Property Support
        #region PropertyMetadata support
        
        public static string GetDefaultDescription(DataObject listItemContent)
        {
            var itemContent = (ViewElement)listItemContent;
            return (itemContent.ParentElement is Template) ? SR.ItemTemplate : SR.Item;
        }
        
        protected override void SetParent(DataObject parent, DataProperty property)
        {
            base.SetParent(parent, property);

            //Update dependencies that may have changed due to the parent change
            UpdateDependencies("List");
        }
        #endregion PropertyMetadata support
        #region Extensibility Methods
        
        protected override Color GetDefaultBackground()
        {
            return Colors.Transparent;
        }
        
        protected override Thickness GetDefaultPadding()
        {
            return new Thickness(3.0);
        }
        #endregion Extensibility Methods
    } // Infragistics.Prototypes.Model.Views.Controls.ListItemContent
}

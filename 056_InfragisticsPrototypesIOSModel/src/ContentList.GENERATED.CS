using System.CodeDom.Compiler;
using System.ComponentModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

using Infragistics.Models.Action;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Expressions.Language;
using Infragistics.Models.Injection;
using Infragistics.Models.Injection.Serialization;
using M = Infragistics.Models;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Models.Primitives;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.SegmentationGeneratorFormat;
using Infragistics.Prototypes.Model.Serialization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Actions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Storyboards;
using Infragistics.Prototypes.Model.Views.Transformations;

namespace Infragistics.Prototypes.IOS.Model
{
    /// <summary>
    /// Specialization of content list that has a content container with a particular size and background.
    /// </summary>
    /// <remarks>
    /// The list displays a content container with predefined settings, which you can customize at your will.
    /// 
    /// ![](content-list@2x.png)
    /// </remarks>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ContentList : List
    {

        #region Type declaration
        /// <summary>
        /// Represents the type object for the <see cref="ContentList"/> class.
        /// </summary>
        public static readonly DataType DataTypeInstance = 
            new DataType("Infragistics.Prototypes.IOS.Model", "ContentList", DataTypeKind.Custom, typeof(ContentList), typeof(List), t => new ContentList());

        static ContentList()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata = new ControlDesignMetadata();
            metadata.Width = 320;
            metadata.Height = double.NaN;
            metadata.Index = 6;
            metadata.Category = ControlCategory.Lists;
            metadata.ControlName = SR.ContentList;
            metadata.ImageResource = "IOSContentListImage";
            metadata.HasHorizontalAutoSize = true;
            var searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 1;
            searchTerms.Add(SR.Email);
            metadata.HasVerticalAutoSize = true;
            metadata.HideEnableDisableAllIteractionsAction = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }
        #endregion

        #region Type
        /// <summary>
        /// Returns the <see cref="DataType" /> instance for this object.
        /// </summary>
        /// <returns>The type of object.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion
    }

}

#pragma warning disable 1591
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.ComponentModel;
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.Windows.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Primitives;

    /// <summary>
    /// A class placed on top of the page content to display content that is a task/context-specific.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Overlay : Infragistics.Prototypes.Model.Views.Container
    {
        #region Static Fields

        /// <summary>
        /// The DataType object representing this Overlay class.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance =
            new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "Overlay",
            Infragistics.Models.Data.DataTypeKind.Class,
            typeof(Infragistics.Prototypes.Model.Views.Controls.Overlay),
            typeof(Infragistics.Prototypes.Model.Views.Container)
            ,null
            ,t => { return new Infragistics.Prototypes.Model.Views.Controls.Overlay(); }
            ,null
            ,null);
        #endregion //Static Fields

        /// <summary>
        /// Initializes a new Overlay
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public Overlay()
        {
        }

        /// <summary>
        /// Returns the DataType object reference.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return Overlay.DataTypeInstance;
        }
    }
}

#pragma warning restore 1591

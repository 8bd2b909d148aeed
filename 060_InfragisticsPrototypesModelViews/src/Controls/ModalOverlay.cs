namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using Infragistics;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Path;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.FSM;
    using Infragistics.Prototypes.Model.Views.Input;
    using Infragistics.Prototypes.Model.Views.Interaction;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Prototypes.Model.Views.Resources;
    using Infragistics.Systems.Data;
    using Infragistics.Types.Collections;


    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ModalOverlay : Overlay
    {
        #region Events

        #endregion

        #region Initialization

		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views.Controls",
			"ModalOverlay",
			DataTypeKind.Object,
			typeof(ModalOverlay),
			typeof(Infragistics.Prototypes.Model.Views.Controls.Overlay),
			null,
			(t) => new ModalOverlay(),
			null,
			null);

        public ModalOverlay()
        {
        }

        #endregion

        #region Methods

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion

        #region Properties

        #endregion
    }
}

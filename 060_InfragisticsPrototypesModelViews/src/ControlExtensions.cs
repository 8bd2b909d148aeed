namespace Infragistics.Prototypes.Model.Views
{
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;
    using Infragistics.Prototypes.Model.Views.Data.Commands;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using System.CodeDom.Compiler;

    public partial class ControlExtensions : DataObject
    {
    }
}

/*
 * Adds no members; all of its behavior comes from StateBoundViewModel.
 */
using System.Reactive.Linq;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class StateLabelViewModel : StateBoundViewModel
    {
    }
}

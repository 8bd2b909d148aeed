using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Primitives;
using System.Windows;
namespace Infragistics.Prototypes.Documents.Tasks{public interface IInteractiveOperationElement:IInteractiveSnapElement{void Move();void ResizeTopLeft();void ResizeTopRight();void ResizeBottomLeft();void ResizeBottomRight();void ResizeTop();void ResizeLeft();void ResizeBottom();void ResizeRight();}}

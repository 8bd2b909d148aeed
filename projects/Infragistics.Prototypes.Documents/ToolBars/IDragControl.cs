using System;
using Infragistics.Prototypes.Model.Primitives;
using System.Windows.Controls;
using System.Windows;
namespace Infragistics.Prototypes.Documents.ToolBars{public interface IDragControl:IDisposable{System.Windows.Controls.Control Control{get;}System.Windows.FrameworkElement ModelVisual{get;}System.Windows.Size Size{get;}}}

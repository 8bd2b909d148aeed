// Stands in for Silverlight's SDK assembly System.Windows.Controls.Data: DataGrid's parts are forwarded to WPF's types of the same names
// (DataGrid and DataGridTemplateColumn, which behave as Silverlight's, are in DataGrid.cs).
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls.Primitives")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls.Sdk")]
[assembly: TypeForwardedTo(typeof(DataGridColumn))]
[assembly: TypeForwardedTo(typeof(DataGridTextColumn))]
[assembly: TypeForwardedTo(typeof(DataGridCheckBoxColumn))]
[assembly: TypeForwardedTo(typeof(DataGridRow))]
[assembly: TypeForwardedTo(typeof(DataGridCell))]
[assembly: TypeForwardedTo(typeof(DataGridColumnHeader))]
[assembly: TypeForwardedTo(typeof(DataGridRowHeader))]

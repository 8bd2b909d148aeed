/*
 * Holds the text, severity, anchor element and OK and dismiss commands of a designer notice as
 * plain auto-properties.
 */
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using System.Windows;
using System.Windows.Input;
namespace Infragistics.Prototypes.Documents.Views
{
	public class ViewDesignerNoticeViewModel : ViewModelBase, IDesignerNotice
	{
		public string Title
		{
			get;
			set;
		}
		public string Description
		{
			get;
			set;
		}
		public string OkLabel
		{
			get;
			set;
		}
		public UIElement RelativeTo
		{
			get;
			set;
		}
		public NoticeSeverity Severity
		{
			get;
			set;
		}
		public bool DismissOnInteraction
		{
			get;
			set;
		}
		/// <summary>
		/// Both commands are only stored here. Nothing in this class invokes them or raises change
		/// notification when they are set.
		/// </summary>
		public ICommand OnDismiss
		{
			get;
			set;
		}
		public ICommand OnOk
		{
			get;
			set;
		}
	}
}

/*
 * Exposes two settable commands, one for adding an animation group and one for an on-load
 * transition, with no logic of its own.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using System.Windows;
using Infragistics.Prototypes.Extensions.Commands;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	public class AddToTimelineViewModel : ViewModelBase
	{
		public DelegateCommand AddAnimationGroup { get; set; }
		public DelegateCommand AddOnLoadTransition { get; set; }
	}
}

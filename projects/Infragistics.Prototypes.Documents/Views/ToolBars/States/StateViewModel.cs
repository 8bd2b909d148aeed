/*
 * Base for state nodes in the flow: it flags itself as a state and lifts its z-index while being
 * dragged.
 */
using System.Windows;
using Infragistics.Models.Injection.Adapters;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	public class StateViewModel : TargetViewModel
	{
		public SceneInstance SceneTarget { get; set; }

		public override int ZIndex
		{
			get
			{
				// 100 while dragged, above the base value of 20, so the dragged node stacks over
				// the others.
				if (this.IsDragged)
				{
					return 100;
				}
				else
				{
					return base.ZIndex;
				}
			}
		}

		public override bool IsState
		{
			get
			{
				return true;
			}
		}

		public override void Dispose()
		{
			base.Dispose();
			this.SceneTarget = null;
			this.Scene = null;
			this.Screen = null;
		}
	}
}

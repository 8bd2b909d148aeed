using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States {
	/// <summary>
	/// A user control to display a state change in a flow presenter
	/// </summary>
	public partial class StateChange : IFlowItem {
		public StateChange() {
			// Required to initialize variables
			this.InitializeComponent();
		}

		#region ZIndex
		/// <summary>
		/// ZIndex
		/// </summary>
		public Int32 ZIndex { get { return 2; } }
		#endregion

		#region IFlowItem Members
		/// <summary>
		/// Explicit members forward to the base binding so IFlowItem callers reach it.
		/// </summary>
		void IFlowItem.Bind() {
			base.Bind();
		}

		void IFlowItem.Unbind() {
			base.Unbind();
		}
		#endregion
	}
}

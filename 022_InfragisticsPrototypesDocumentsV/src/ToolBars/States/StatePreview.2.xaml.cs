/*
 * A user control that shows a target's info and a status line; setting the TargetInfo dependency
 * property runs its change callback, which makes the value the info panel's data context, while
 * UpdateHoveredTargetText picks which status text is visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States{
	public partial class StatePreview:UserControl{
		public StatePreview() {
			this.InitializeComponent();
			// A local null keeps the panel from inheriting the control's own data context until
			// TargetInfo is set.
			this.TargetInfoContent.DataContext = null;
		}

		public static readonly System.Windows.DependencyProperty TargetInfoProperty = System.Windows.DependencyProperty.Register(
			"TargetInfo",
			typeof(TargetInfo),
			typeof(StatePreview),
			new System.Windows.PropertyMetadata(null, OnTargetInfoChanged)
		);
		public TargetInfo TargetInfo {
			get { return (TargetInfo)GetValue(TargetInfoProperty); }
			set { SetValue(TargetInfoProperty, value); }
		}

		public void UpdateHoveredTargetText(
			Infragistics.Prototypes.Model.Views.Interactions.Scene targetScene,
			Infragistics.Prototypes.Model.Views.Interactions.Scene currentScene,
			Boolean inviteToOpen
		) {
			// Both texts are hidden first so at most one shows: the active-design text when the
			// target scene is the current one, otherwise the invite text only if inviteToOpen is
			// true.
			this.InviteToOpenText.Visibility = Visibility.Collapsed;
			this.ActiveDesignText.Visibility = Visibility.Collapsed;
			if (targetScene == currentScene) {
				this.ActiveDesignText.Visibility = Visibility.Visible;
				return;
			}
			if (inviteToOpen) {
				this.InviteToOpenText.Visibility = Visibility.Visible;
			}
		}


		private static void OnTargetInfoChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e) {
			((StatePreview)d).UpdateTargetInfo();
		}

		private void UpdateTargetInfo() {
			this.TargetInfoContent.DataContext = this.TargetInfo;
		}
	}
}

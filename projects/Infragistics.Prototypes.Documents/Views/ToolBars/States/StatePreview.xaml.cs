/*
 * Code-behind for a preview that shows a target's details and picks between an active-design note
 * and an invite-to-open note. Changes to TargetInfo or CurrentScene both rerun the same visibility
 * logic, and a TargetInfo change also rebinds the details panel. UpdateHoveredTargetText is a
 * separate path that compares two scenes the caller passes in.
 */
using Infragistics.Prototypes.Model.Views.Interactions;
using System.Windows.Controls;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public partial class StatePreview : UserControl
    {
        public StatePreview()
        {
            // Notes are hidden before any property is set, and the details panel starts with a
            // null data context instead of inheriting one.
            this.InitializeComponent();
            this.UpdateInviteText();
            this.TargetInfoContent.DataContext = null;
        }

        public TargetInfo TargetInfo
        {
            get { return (TargetInfo)GetValue(TargetInfoProperty); }
            set { SetValue(TargetInfoProperty, value); }
        }
        public static readonly DependencyProperty TargetInfoProperty =
            DependencyProperty.Register("TargetInfo", typeof(TargetInfo), typeof(StatePreview), 
            new PropertyMetadata(null, OnTargetInfoChanged));

        public Scene CurrentScene
        {
            get { return (Scene)GetValue(CurrentSceneProperty); }
            set { SetValue(CurrentSceneProperty, value); }
        }
        public static readonly DependencyProperty CurrentSceneProperty =
            DependencyProperty.Register("CurrentScene", typeof(Scene), typeof(StatePreview), 
            new PropertyMetadata(null, OnCurrentSceneChanged));

        private static void OnTargetInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StatePreview)d).UpdateTargetInfo();
        }

        private static void OnCurrentSceneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StatePreview)d).UpdateCurrentScene();
        }

        /// <summary>
        /// Both notes are hidden first; matching scenes show only the active note, otherwise the
        /// invite note appears only when the caller asks for it.
        /// </summary>
        public void UpdateHoveredTargetText(Scene targetScene, Scene currentScene, bool inviteToOpen)
        {
            this.InviteToOpenText.Visibility = Visibility.Collapsed;
            this.ActiveDesignText.Visibility = Visibility.Collapsed;
            if (targetScene == currentScene)
            {
                this.ActiveDesignText.Visibility = Visibility.Visible;
                return;
            }
            if (inviteToOpen)
                this.InviteToOpenText.Visibility = Visibility.Visible;
        }

        void UpdateTargetInfo()
        {
            this.TargetInfoContent.DataContext = this.TargetInfo;
            this.UpdateInviteText();
        }

        void UpdateCurrentScene()
        {
            this.UpdateInviteText();
        }

        void UpdateInviteText()
        {
            this.InviteToOpenText.Visibility = Visibility.Collapsed;
            this.ActiveDesignText.Visibility = Visibility.Collapsed;

            // Both notes stay hidden without a target or when it reports an error.
            if (this.TargetInfo != null && this.TargetInfo.ErrorKind == ErrorKind.None)
            {
                // The null check stops a target with no scene from matching a null current scene.
                if (this.TargetInfo.Scene != null && this.TargetInfo.Scene == this.CurrentScene)
                {
                    this.ActiveDesignText.Visibility = Visibility.Visible;
                }
                else if (this.TargetInfo.Scene != null || this.TargetInfo.TargetKind == TargetKind.NavigateTo || this.TargetInfo.TargetKind == TargetKind.ScreenPartNavigateTo)
                {
                    // A target whose scene is not current, or either kind of navigate-to target,
                    // invites opening.
                    this.InviteToOpenText.Visibility = Visibility.Visible;
                }
            }
        }
    }
}

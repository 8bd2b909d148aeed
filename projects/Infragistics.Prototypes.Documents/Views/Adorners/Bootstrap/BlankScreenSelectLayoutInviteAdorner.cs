/*
 * Offers a blank-screen invite that lists four Bootstrap grid layout presets plus a mobile-first
 * option, registering itself with BlankScreenInviteServices on construction. Picking a preset
 * builds a BootstrapBox through BootstrapBoxEditor, clones it, and inside one transaction switches
 * the responsive breakpoint, adds the clone to the active layer, selects it and hides the view's
 * guides. IsActive is recomputed after viewport changes, edited-state changes and dismissal; it is
 * true only when not dismissed, the current device id is "Browser" and the current scene is the
 * root scene. IsActiveChanged fires only when that value flips. LayoutPreset carries each entry's
 * id, display text and select command.
 */
using System;
using System.Collections.ObjectModel;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services.Analytics;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    public class BlankScreenSelectLayoutInviteAdorner : ViewModelBase, IBlankScreenInvite
    {
        #region fields

        private readonly ViewDesignerServices _services;
        private readonly BlankScreenInviteServices _blankScreenInviteServices;
        private readonly ObservableCollection<LayoutPreset> _layouts;
        private readonly BootstrapBoxEditor _editor;
        /// <summary>
        /// Cached so that IsActiveChanged is raised only on a real change.
        /// </summary>
        private bool _isActive = false;
        /// <summary>
        /// Once set by OnDismiss, nothing in this class clears it, so the invite stays inactive for
        /// this instance.
        /// </summary>
        private bool _wasDismissed = false;

        #endregion

        #region properties

        public DelegateCommand Dismiss { get; set; }

        public DelegateCommand MobileFirst { get; set; }

        public ObservableCollection<LayoutPreset> Layouts
        {
            get
            {
                return this._layouts;
            }
        }

        #endregion

        #region constructors

        public BlankScreenSelectLayoutInviteAdorner(ViewDesignerServices services, BlankScreenInviteServices blankScreenServices, BootstrapBoxEditor editor)
        {
            this._services = services;
            this._blankScreenInviteServices = blankScreenServices;
            this._editor = editor;

            // Each Select builds a fresh box and passes its description as the analytics label; Id
            // is not read in this class.
            this._layouts = new ObservableCollection<LayoutPreset>
            {
                new LayoutPreset
                {
                    Id = "3cols_header_footer",
                    Description = "Header\n4-4-4\nFooter",
                    Select = new DelegateCommand(() =>
                    {
                        ApplyLayout(New3ColumnsHeaderAndFooter(), "Header\n4-4-4\nFooter");
                    })
                },
                new LayoutPreset
                {
                    Id = "2cols_header_footer",
                    Description = "Header\n9-3\nFooter",
                    Select = new DelegateCommand(() =>
                    {
                        ApplyLayout(New2ColumnsHeaderAndFooter(), "Header\n9-3\nFooter");
                    })
                },
                new LayoutPreset
                {
                    Id = "2cols",
                    Description = "3-9",
                    Select = new DelegateCommand(() =>
                    {
                        ApplyLayout(New2Columns(), "3-9");
                    })
                },
                new LayoutPreset
                {
                    Id = "blank",
                    Description = "Blank",
                    Select = new DelegateCommand(() =>
                    {
                        ApplyLayout(NewBlank(), "Blank");
                    })
                },
            };

            // Subscribed before the first evaluation so that later device or scene changes
            // re-check activity.
            this._services.PageViewportServices.ViewportChanged += this.OnViewportChanged;
            this._services.SceneEditorServices.EditedStateChanged += this.OnEditedStateChanged;
            // Sets the initial state before registration, so the service sees the correct
            // IsActive.
            UpdateIsActive();

            this._blankScreenInviteServices.RegisterInvite(this);
            _wasDismissed = false;

            Dismiss += new Action(OnDismiss);
            MobileFirst += new Action(OnMobileFirst);
        }
        #endregion

        #region methods

        /// <summary>
        /// One row split into three columns of width 12 at the ExtraSmall form factor, so each
        /// column spans the full 12-unit grid.
        /// </summary>
        private BootstrapBox MobileFirstLayout()
        {
            var box = new BootstrapBox();
            var row = this._editor.AddRow(box);
            this._editor.SplitRow(box, row, new[] { 12, 12, 12 }, BootstrapFormFactor.ExtraSmall, revert: true);
            return box;
        }

        /// <summary>
        /// Widths 3 and 9 fill one 12-unit row.
        /// </summary>
        private BootstrapBox New2Columns()
        {
            var box = new BootstrapBox();
            var row = this._editor.AddRow(box);
            this._editor.SplitRow(box, row, new[] { 3, 9 }, BootstrapFormFactor.Small, revert: true);
            return box;
        }

        /// <summary>
        /// Rows are added in order: a full-width header, three 4-wide columns, then a full-width
        /// footer.
        /// </summary>
        private BootstrapBox New3ColumnsHeaderAndFooter()
        {
            var box = new BootstrapBox();

            var header = this._editor.AddRow(box);
            this._editor.SplitRow(box, header, new[] { 12 }, BootstrapFormFactor.Small, revert: true);

            var columns = this._editor.AddRow(box);
            this._editor.SplitRow(box, columns, new[] { 4, 4, 4 }, BootstrapFormFactor.Small, revert: true);

            var footer = this._editor.AddRow(box);
            this._editor.SplitRow(box, footer, new[] { 12 }, BootstrapFormFactor.Small, revert: true);

            return box;
        }

        /// <summary>
        /// Same shape as the three-column preset, but the middle row is split 9 and 3.
        /// </summary>
        private BootstrapBox New2ColumnsHeaderAndFooter()
        {
            var box = new BootstrapBox();

            var header = this._editor.AddRow(box);
            this._editor.SplitRow(box, header, new[] { 12 }, BootstrapFormFactor.Small, revert: true);

            var columns = this._editor.AddRow(box);
            this._editor.SplitRow(box, columns, new[] { 9, 3 }, BootstrapFormFactor.Small, revert: true);

            var footer = this._editor.AddRow(box);
            this._editor.SplitRow(box, footer, new[] { 12 }, BootstrapFormFactor.Small, revert: true);

            return box;
        }

        private BootstrapBox NewBlank()
        {
            var box = new BootstrapBox();
            return box;
        }

        /// <summary>
        /// The box built by the editor is not inserted itself; its clone is. The preset number goes
        /// to GetPreset; grid presets use the default 2, and OnMobileFirst passes 0.
        /// </summary>
        private void ApplyLayout(BootstrapBox bootstrapBox, string layoutDescription, int preset = 2)
        {
            var bootstrapBoxClone = bootstrapBox.Clone();

            this._services.ExecuteInsideTransaction("Set preset layout", () =>
            {
                AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CBootstrap,
                                                      AnalyticsTracker.ASetBootstrapPresetLayout, layoutDescription);

                // The breakpoint is switched before the controls are added, so the new box is
                // inserted while that breakpoint is current.
                var size = this._services.ResponsiveServices.GetPreset(preset);

                this._services.ResponsiveServices.GoToBreakpoint(size, false);
                var newControls = this._services.AddChildTo(this._services.LayerManager.ActiveLayer, bootstrapBoxClone);
                // Replaces any existing selection with just the inserted controls.
                this._services.SelectionServices.SelectOnly(newControls);

                // Turns off guides on the current view as part of the same transaction.
                this._services.SceneEditorServices.UpdateViewObject<View>(this._services.SceneEditorServices.CurrentView, view =>
                {
                    Design.SetShowGuides(view, false);
                }, null, true);

            });
        }

        private void OnDismiss()
        {
            // Marks the invite as dismissed for good and re-evaluates, which raises
            // IsActiveChanged if the invite was active.
            this._wasDismissed = true;
            AnalyticsTracker.Track(AnalyticsTracker.CBootstrap, AnalyticsTracker.ADismissBootstrapPresetLayout);
            UpdateIsActive();
        }
        private void OnMobileFirst()
        {
            // Unlike OnDismiss, this does not set the dismissed flag, so applying the mobile-first
            // layout leaves the invite active.
            ApplyLayout(MobileFirstLayout(), "Mobile First", 0);
        }

        private void OnViewportChanged(object sender, EventArgs e)
        {
            this.UpdateIsActive();
        }

        private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            this.UpdateIsActive();
        }

        private void UpdateIsActive()
        {
            // For example, not dismissed, device "Browser" and a root scene give true; switching
            // to any other device id gives false and raises the event.
            bool newIsActive =
                !_wasDismissed &&
                this._services.PageViewportServices.CurrentDevice.Id == "Browser" &&
                this._services.SceneEditorServices.CurrentScene.IsRootScene;
            if (newIsActive != this._isActive)
            {
                this._isActive = newIsActive;
                if (this.IsActiveChanged != null)
                    this.IsActiveChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler<EventArgs> IsActiveChanged;

        #endregion

        #region IBlankScreenInvite Members

        /// <summary>
        /// The invite's displayed content is this object, so a view can bind to Layouts, Dismiss
        /// and MobileFirst here.
        /// </summary>
        public ViewModelBase Content => this;

        public bool IsActive => this._isActive;

        /// <summary>
        /// BlankScreenInvitationAdorner orders invites by this value and shows only the highest.
        /// </summary>
        public int Priority => 10;

        #endregion
    }

    /// <summary>
    /// One selectable layout entry; Id and Description go through SetValue, while Select is a plain
    /// auto-property.
    /// </summary>
    public class LayoutPreset : ViewModelBase
    {
        private string _id;
        private string _description;

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                // The property name is passed as a string literal, so renaming Id means updating
                // this argument too.
                this.SetValue(ref this._id, value, "Id");
            }
        }

        /// <summary>
        /// Gets or sets the description. This is meant to be used for the user to see the name of the layout and does not have to be an identifier.
        /// </summary>
        /// <value> The description. </value>
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this.SetValue(ref this._description, value, "Description");
            }
        }

        /// <summary>
        /// Gets or sets the select.
        /// </summary>
        /// <value>
        /// The select.
        /// </value>
        public DelegateCommand Select { get; set; }
    }
}

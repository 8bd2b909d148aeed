namespace Infragistics.Controls.Layouts.Primitives
{
    using System;
    using System.Windows;
    using Infragistics.Controls.Layouts;
    using System.Collections.Generic;

    /// <summary>
    /// Command for a <see cref="PaneBase"/>
    /// </summary>
    public abstract class XamDockPaneCommandBase : CommandBase
    {
        /// <summary>
        /// When implemented by a derived class contains the logic to be performed when this command is executed on the specified <see cref="PaneBase"/>
        /// </summary>
        /// <param name="pane"><see cref="PaneBase"/> to execute the command on</param>
        protected abstract void ExecuteCommand(PaneBase pane);

        /// <summary>
        /// When implemented by a derived class this returns whether the command can be executed on the <see cref="PaneBase"/>
        /// </summary>
        /// <param name="pane"><see cref="PaneBase"/> to execute the command on</param>
        protected abstract bool CanExecuteCommand(PaneBase pane);

        /// <summary>
        /// See <see cref="CommandBase.CanExecute"/>.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            // Parameters that are not panes, including null, fall through to the base
            // implementation instead of the pane-specific check.
            PaneBase pane = parameter as PaneBase;

            if (null != pane)
            {
                return this.CanExecuteCommand(pane);
            }

            return base.CanExecute(parameter);
        }

        /// <summary>
        /// See <see cref="CommandBase.Execute"/>.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override void Execute(object parameter)
        {
            PaneBase pane = parameter as PaneBase;

            // Handled is set only when a pane was supplied and the command ran on it.
            if (null != pane)
            {
                this.ExecuteCommand(pane);

                if(this.CommandSource != null)
                    this.CommandSource.Handled = true;
            }


            // The base Execute runs for every parameter, after the pane logic when there is one.
            base.Execute(parameter);
        }
    }

    /// <summary>
    /// Command that docks a <see cref="ContentPane"/> in this <see cref="XamDockManager"/> 
    /// </summary>
    public class DockCommand : XamDockPaneCommandBase
    {
        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            bool supportsDock = null != pane && pane.SupportsDocking;
            // A pane that cannot dock itself can still dock when its owner can; the check recurses
            // up the owner chain until a pane supports docking or an owner is null. A null pane
            // would fail here because the owner is read after the null test has already made
            // supportsDock false.
            if (!supportsDock && null != pane.OwnerPane)
            {
                // CanExecute is used instead of CanExecuteCommand so a null owner is routed to the
                // base check rather than into this method.
                supportsDock = this.CanExecute(pane.OwnerPane);
            }
            return supportsDock;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (null != pane)
                pane.DockPaneInternal();
        }
    }

    /// <summary>
    /// Command that docks a <see cref="TabGroupPane"/> in this <see cref="XamDockManager"/> 
    /// </summary>
    public class DockTabCommand : XamDockPaneCommandBase
    {
        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            bool supportsDock = null != pane && pane.SupportsDocking;
            if (!supportsDock)
            {
                // Only tab groups defer to their owner; other panes that do not support docking
                // are rejected outright.
                if (pane is TabGroupPane)
                {
                    // The owner may be null here, in which case the base CanExecute decides.
                    supportsDock = this.CanExecute(pane.OwnerPane);
                }
            }

            return supportsDock;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            // Execution is a no-op for anything that is not a tab group, even when CanExecute
            // returned true through the owner.
            TabGroupPane tgPane = pane as TabGroupPane;
            if (null != tgPane)
                tgPane.DockPane();
        }
    }


    /// <summary>
    /// Command that floats a <see cref="PaneBase"/> in this <see cref="XamDockManager"/> 
    /// </summary>
    public class FloatCommand : XamDockPaneCommandBase
    {
        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            return null != pane && pane.SupportsFloating;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (null != pane)
                pane.FloatPane();
        }
    }

    /// <summary>
    /// Command that always floats a <see cref="PaneBase"/> in this <see cref="XamDockManager"/> 
    /// </summary>
    public class AlwaysFloatCommand : XamDockPaneCommandBase
    {
        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            // Unlike FloatCommand, this skips the SupportsFloating check and floats any non-null
            // pane.
            return null != pane;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (null != pane)
                pane.FloatPane();
        }
    }


    /// <summary>
    /// Command that unpins a <see cref="PaneBase"/> in this <see cref="XamDockManager"/> 
    /// </summary>
    public class UnpinCommand : XamDockPaneCommandBase
    {

        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            return null != pane && pane.SupportsUnpinning;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (null != pane)
                pane.UnpinPane();
        }
    }

    /// <summary>
    /// Command that opens up an unpinned <see cref="ContentPane"/> in this <see cref="XamDockManager"/> 
    /// </summary>
    public class OpenUnpinnedPaneCommand : XamDockPaneCommandBase
    {
        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            // Only an unpinned content pane whose flyout is fully closed qualifies, so a flyout
            // already showing is not reopened.
            return pane is ContentPane && ((ContentPane)pane).IsPinned == false && ((ContentPane)pane).FlyoutState == UnpinnedFlyoutState.Closed;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (pane is ContentPane)
                ((ContentPane)pane).FlyoutState = UnpinnedFlyoutState.Shown;
        }
    }

    /// <summary>
    /// Command that closes a <see cref="PaneBase"/> in this <see cref="XamDockManager"/> 
    /// </summary>
    public class HideCommand : XamDockPaneCommandBase
    {

        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            // Hidden or collapsed panes cannot be closed again.
            if (null != pane && pane.Visibility == Visibility.Visible)
            {
                var tgp = pane as TabGroupPane;
                // For a docked tab group only the selected tab's AllowClose matters; a docked
                // group with no selection is closable.
                if (null != tgp && false == tgp.IsFloating)
                {
                    if (null != tgp.SelectedPane)
                        return tgp.SelectedPane.AllowClose;
                }
                else
                {
                    // Floating tab groups and all other panes require every contained content pane
                    // to allow closing; a pane with no content panes is closable.
                    var list = pane.GetAllContentPanes(pane, false);
                    foreach (var childpane in list)
                    {
                        if (false == childpane.AllowClose)
                            return false;
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (null != pane)
                pane.ClosePane();
        }

    }

    /// <summary>
    /// Command that activates a <see cref="PaneBase"/> in this <see cref="XamDockManager"/> 
    /// </summary>
    public class ActivateCommand : XamDockPaneCommandBase
    {

        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            return null != pane;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (null != pane)
                pane.Activate();
        }
    }

    /// <summary>
    /// Command that shows a <see cref="PaneBase"/> in this <see cref="XamDockManager"/> 
    /// </summary>
    /// <remarks>
    /// <para class="body">The <see cref="UnhideCommand"/> opens a collapsed <see cref="PaneBase"/> in this <see cref="XamDockManager"/>.</para>
    /// </remarks>
    public class UnhideCommand : XamDockPaneCommandBase
    {

        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            // Only collapsed panes can be shown; a Hidden state does not qualify.
            return null != pane && pane.Visibility == Visibility.Collapsed;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (null != pane)
                pane.OpenPane();
        }
    }

    /// <summary>
    /// Command that maximizes a <see cref="PaneBase"/> in this <see cref="XamDockManager"/> 
    /// </summary>
    /// <remarks>
    /// <para class="body">The <see cref="MaximizePaneCommand"/> maximizes the <see cref="PaneBase"/> in this <see cref="XamDockManager"/>.
    /// The <see cref="PaneBase"/> has to be floating and not already maximized.</para>
    /// </remarks>
    public class MaximizePaneCommand : XamDockPaneCommandBase
    {
        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            // Maximizing applies only to floating panes that are not yet maximized.
            return null != pane && pane.IsFloating && !pane.IsMaximized;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (null != pane)
                pane.IsMaximized = true;
        }
    }

    /// <summary>
    /// Command that restores a <see cref="PaneBase"/> in this <see cref="XamDockManager"/> 
    /// </summary>
    /// <remarks>
    /// <para class="body">The <see cref="RestorePaneCommand"/> restores a maximized <see cref="PaneBase"/> in this <see cref="XamDockManager"/>.</para>
    /// </remarks>
    public class RestorePaneCommand : XamDockPaneCommandBase
    {
        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            return null != pane && pane.IsMaximized;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (null != pane)
                pane.IsMaximized = false;
        }
    }

    /// <summary>
    /// Command that toggles the maximized state of a <see cref="PaneBase"/> in this <see cref="XamDockManager"/> 
    /// </summary>
    /// <remarks>
    /// <para class="body">The <see cref="ToggleMaximizePaneCommand"/> maximizes the floating <see cref="PaneBase"/> in this <see cref="XamDockManager"/> if it is not maximized, otherwise
    /// it restores it.</para>
    /// </remarks>
    public class ToggleMaximizePaneCommand : XamDockPaneCommandBase
    {
        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            // Toggling skips the maximized-state test, so any floating pane can flip either way.
            return null != pane && pane.IsFloating;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (null != pane)
                pane.IsMaximized = !pane.IsMaximized;
        }
    }


    /// <summary>
	/// Command that selects a <see cref="ContentPane"/> in this <see cref="XamDockManager"/> 
	/// </summary>
	public class SelectCommand : XamDockPaneCommandBase
	{
		/// <summary>
		/// Returns value indicating whether the command can be executed on the pane
		/// </summary>
		/// <param name="pane"></param>
		/// <returns></returns>
		protected override bool CanExecuteCommand(PaneBase pane)
		{
			return null != pane;
		}

		/// <summary>
		/// Contains the logic to be performed when this command is executed on the pane
		/// </summary>
		/// <param name="pane"></param>
		protected override void ExecuteCommand(PaneBase pane)
		{
			if (null != pane)
			{
				// cp is null when the pane is not a content pane, which clears the owning group's
				// selection.
				ContentPane cp = pane as ContentPane;
				TabGroupPane parent = pane.OwnerPane as TabGroupPane;
				// Panes not owned by a tab group are left untouched.
				if (null != parent)
				{
					parent.SelectedPane = cp;
				}
			}
		}

	}

    /// <summary>
    /// Command that closes all panes except this <see cref="PaneBase"/> in this <see cref="XamDockManager"/>'s DocumentHost.
    /// </summary>
    /// <remarks>
    /// <para class="body">The <see cref="CloseAllButThisCommand"/> closes every other pane in the tab groups of the <see cref="DocumentContentHost"/> of this <see cref="XamDockManager"/>.</para>
    /// </remarks>
    public class CloseAllButThisCommand : XamDockPaneCommandBase
    {
        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            if (null != pane && null != pane.XamDockManager)
            {
                DocumentContentHost documentHost = pane.XamDockManager.DocumentContentHost;
                if (null != documentHost)
                {
                    // Enabled when there are at least two tab groups, or one group holding at
                    // least two panes; a single document gives nothing to close.
                    if (documentHost.Panes.Count > 1 || (1 == documentHost.Panes.Count && 1 < documentHost.Panes[0].Panes.Count))
                        return true;

                }
            }

            return false;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (null != pane && null != pane.XamDockManager)
            {
                DocumentContentHost documentHost = pane.XamDockManager.DocumentContentHost;
                if (null != documentHost)
                {
                    // The groups and their panes are copied first because closing a pane can
                    // change these collections while they are being walked.
                    var tabGroups = new System.Collections.Generic.List<TabGroupPane>(documentHost.Panes);
                    foreach (var tpg in tabGroups)
                    {
                        var panes = new System.Collections.Generic.List<ContentPane>(tpg.Panes);

                        foreach (var p in panes)
                        {
                            // The pane passed in is kept open in whichever group it sits.
                            if (p != pane)
                            {
                                p.ClosePane();
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Command that docks a <see cref="PaneBase"/> in this <see cref="XamDockManager"/>'s DocumentHost
    /// </summary>
    /// <remarks>
    /// <para class="body">The <see cref="DockAsTabbedDocumentCommand"/> docks the <see cref="PaneBase"/> as a tabbed document in the DocumentHost of this <see cref="XamDockManager"/>
    /// if it is not already in the DocumentHost and is allowed there.</para>
    /// </remarks>
    public class DockAsTabbedDocumentCommand : XamDockPaneCommandBase
    {
        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            if (null != pane && null != pane.XamDockManager && null != pane.XamDockManager.DocumentContentHost)
            {
                ContentPane contentPane = pane as ContentPane;
                // Content panes that disallow the document host are refused even when the host
                // exists.
                if (null != contentPane && false == contentPane.AllowInDocumentHost)
                    return false;

                ContainerPane owner = pane.OwnerPane;
                // Panes with no owner, or whose owner is outside the document host, can be moved
                // there; panes already in it cannot.
                if (null == owner || null == owner.DocumentContentHost)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            // The full CanExecute is rechecked, because Execute can be called without a prior
            // check.
            if (this.CanExecute(pane))
                pane.DockAsTabbedDocument();
        }
    }

    /// <summary>
    /// Command that adds a new <see cref="TabGroupPane"/> to the <see cref="DocumentContentHost"/> of this <see cref="XamDockManager"/> with a horizontal orientation
    /// </summary>
    /// <remarks>
    /// <para class="body">The <see cref="NewHorizontalTabGroupCommand"/> moves the document to a new horizontal <see cref="TabGroupPane"/>.</para>
    /// </remarks>
    public class NewHorizontalTabGroupCommand : XamDockPaneCommandBase
    {
        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            if (null != pane && pane is ContentPane && null != pane.XamDockManager && null != pane.XamDockManager.DocumentContentHost)
            {
                TabGroupPane owner = pane.OwnerPane as TabGroupPane;
                // The owning group needs at least two panes, otherwise moving the only pane would
                // leave its old group empty.
                if (null != owner && null != owner.DocumentContentHost && 1 < owner.GetPanes().Count)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (this.CanExecuteCommand(pane))
            {
                DocumentContentHost documentContentHost = pane.OwnerPane.DocumentContentHost;
                // Orientation is set on the whole host, so existing groups are re-laid out
                // horizontally too.
                documentContentHost.Orientation = System.Windows.Controls.Orientation.Horizontal;
                TabGroupPane newTabGroup = new TabGroupPane();
                int index = documentContentHost.Panes.IndexOf((TabGroupPane)(pane.OwnerPane));
                // The new group is inserted just after the pane's current group, e.g. the group at
                // index 1 gives a new group at index 2.
                documentContentHost.Panes.Insert(index + 1, newTabGroup);
                // The pane is detached from its old owner before being added, since a pane can
                // have only one owner.
                pane.OwnerPane.RemovePane(pane);
                newTabGroup.AddPane(pane);
            }
        }
    }

    /// <summary>
    /// Command that adds a new <see cref="TabGroupPane"/> to the <see cref="DocumentContentHost"/> of this <see cref="XamDockManager"/> with a vertical orientation
    /// </summary>
    /// <remarks>
    /// <para class="body">The <see cref="NewVerticalTabGroupCommand"/> moves the document to a new vertical <see cref="TabGroupPane"/>.</para>
    /// </remarks>
    public class NewVerticalTabGroupCommand : XamDockPaneCommandBase
    {

        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            if (null != pane && pane is ContentPane && null != pane.XamDockManager && null != pane.XamDockManager.DocumentContentHost)
            {
                TabGroupPane owner = pane.OwnerPane as TabGroupPane;
                if (null != owner && null != owner.DocumentContentHost && 1 < owner.GetPanes().Count)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (this.CanExecuteCommand(pane))
            {
                DocumentContentHost documentContentHost = pane.OwnerPane.DocumentContentHost;
                // Orientation is set on the whole host, so existing groups are re-laid out
                // vertically too.
                documentContentHost.Orientation = System.Windows.Controls.Orientation.Vertical;
                TabGroupPane newTabGroup = new TabGroupPane();
                int index = documentContentHost.Panes.IndexOf((TabGroupPane)(pane.OwnerPane));
                // The new group goes right after the current one, so groups after it shift up by
                // one index.
                documentContentHost.Panes.Insert(index + 1, newTabGroup);
                pane.OwnerPane.RemovePane(pane);
                newTabGroup.AddPane(pane);
            }
        }

    }

    /// <summary>
    /// Command that moves the document tab to the next tab group
    /// </summary>
    public class MoveToNextTabGroupCommand : XamDockPaneCommandBase
    {
        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            if (null != pane && pane is ContentPane && null != pane.XamDockManager && null != pane.XamDockManager.DocumentContentHost)
            {
                TabGroupPane owner = pane.OwnerPane as TabGroupPane;
                if (null != owner && null != owner.DocumentContentHost && 1 < owner.DocumentContentHost.Panes.Count)
                {
                    int currentIndex = owner.DocumentContentHost.Panes.IndexOf(owner);
                    // The last group has no next group, so the command is disabled there.
                    if (currentIndex != owner.DocumentContentHost.Panes.Count - 1)
                        return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (this.CanExecuteCommand(pane))
            {
                TabGroupPane ownerTabGroup = (TabGroupPane)pane.OwnerPane;
                DocumentContentHost ownerDocumentContentHost = ownerTabGroup.DocumentContentHost;
                // The index is taken before removal because removing the pane can change the
                // host's group list.
                int tabGroupPaneIndex = ownerDocumentContentHost.Panes.IndexOf(ownerTabGroup);
                pane.RemoveFromContainer();
                // When removal leaves the old group empty, that group no longer sits at this
                // index, so the index steps back one and index + 1 still points at the original
                // next group. For example, from group 1 of [0,1,2], emptying group 1 gives [0,2]
                // and the target becomes index 1.
                if (0 == ownerTabGroup.Panes.Count)
                    tabGroupPaneIndex--;
                ownerDocumentContentHost.Panes[tabGroupPaneIndex + 1].AddPane(pane);
            }
        }

    }

    /// <summary>
    /// Command that moves the document tab to the previous tab group
    /// </summary>
    public class MoveToPreviousTabGroupCommand : XamDockPaneCommandBase
    {
        /// <summary>
        /// Returns value indicating whether the command can be executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        /// <returns></returns>
        protected override bool CanExecuteCommand(PaneBase pane)
        {
            if (null != pane && pane is ContentPane && null != pane.XamDockManager && null != pane.XamDockManager.DocumentContentHost)
            {
                TabGroupPane owner = pane.OwnerPane as TabGroupPane;
                if (null != owner && null != owner.DocumentContentHost && 1 < owner.DocumentContentHost.Panes.Count)
                {
                    int currentIndex = owner.DocumentContentHost.Panes.IndexOf(owner);
                    // The first group has no previous group, so the command is disabled there.
                    if (currentIndex != 0)
                        return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Contains the logic to be performed when this command is executed on the pane
        /// </summary>
        /// <param name="pane"></param>
        protected override void ExecuteCommand(PaneBase pane)
        {
            if (this.CanExecuteCommand(pane))
            {
                TabGroupPane ownerTabGroup = (TabGroupPane)pane.OwnerPane;
                DocumentContentHost ownerDocumentContentHost = ownerTabGroup.DocumentContentHost;
                // Groups before the current one are not affected by removing the pane, so index -
                // 1 stays valid even if the old group empties.
                int tabGroupPaneIndex = ownerDocumentContentHost.Panes.IndexOf(ownerTabGroup);
                pane.RemoveFromContainer();
                ownerDocumentContentHost.Panes[tabGroupPaneIndex - 1].AddPane(pane);
            }
        }

    }



}

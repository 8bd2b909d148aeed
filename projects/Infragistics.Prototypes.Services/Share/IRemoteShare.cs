/*
 * Read-only properties describe one listed share: its identity and text, visibility and kind, when
 * it was last shared, its owner, its related project and a design count.
 */
using System;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// A share as the share server lists it.
    /// </summary>
    public interface IRemoteShare
    {
        string Id { get; }
        string Title { get; }
        string Description { get; }
        string[] Tags { get; }
        bool IsPublic { get; }
        ShareKind Kind { get; }
        DateTime LastSharedOn { get; }
        string Password { get; }
        string OwnerUsername { get; }
        string ProjectId { get; }
        int DesignCount { get; }
    }
}

namespace Infragistics.Designers
{
    /// <summary>
    /// Utility class for indicating container access.
    /// </summary>
    public static class ContainerScope
    {
        /// <summary>
        /// Grid-specific metadata ID.
        /// </summary>
        public const string SurfaceId = "SurfaceId";

        /// <summary>
        /// Metadata ID for standardized metadata restricted for Editors.
        /// </summary>
        public const string Accessibility = "Accessibility";

        /// <summary>
        /// Private container access scope.
        /// </summary>
        public const string PrivatePart = "Private";

        /// <summary>
        /// Public container access scope.
        /// </summary>
        public const string PublicPart = "Public";

        /// <summary>
        /// Private services that are registered as public for service resolution.
        /// </summary>
        public const string PrivateAsPublicPart = "PrivateAsPublicPart";
    }
}

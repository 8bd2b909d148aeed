namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Provides <see cref="ShellService.UpdateScreens()"/> choice result.
    /// </summary>
    public sealed class UpdateScreensResult
    {
        /// <summary>
        /// Three fixed instances serve as the only values. The private constructor prevents others,
        /// so the Is* checks can compare by reference.
        /// </summary>
        private static readonly UpdateScreensResult _UpdateAllScreens = new UpdateScreensResult();
        private static readonly UpdateScreensResult _DontUpdateScreens = new UpdateScreensResult();
        private static readonly UpdateScreensResult _Canceled = new UpdateScreensResult();
        private static readonly UpdateScreensResult _NoReferencesResolved = new UpdateScreensResult();

        private UpdateScreensResult()
        {
        }

        /// <summary>
        /// Gets an <see cref="UpdateScreensResult"/> instance with options set to update all screens.
        /// </summary>
        public static UpdateScreensResult UpdateAllScreens
        {
            get { return _UpdateAllScreens; }
        }

        /// <summary>
        /// Get an <see cref="UpdateScreensResult"/> instance with user
        /// choice to cancel the operation.
        /// </summary>
        public static UpdateScreensResult Canceled
        {
            get { return _Canceled; }
        }

        /// <summary>
        /// Gets an <see cref="UpdateScreensResult"/> instance with options set to not update screens.
        /// </summary>
        public static UpdateScreensResult DontUpdateScreens
        {
            get { return _DontUpdateScreens; }
        }

        /// <summary>Nothing was saved or closed, so no screen references had to be resolved.</summary>
        public static UpdateScreensResult NoReferencesResolved
        {
            get { return _NoReferencesResolved; }
        }

        /// <summary>
        /// Gets whether the result is <see cref="UpdateAllScreens"/> instance.
        /// </summary>
        public bool IsUpdateAllScreens
        {
            // Reference comparison suffices because only the three static instances exist.
            get { return ReferenceEquals(this, _UpdateAllScreens); }
        }

        /// <summary>
        /// Gets whether the result is <see cref="DontUpdateScreens"/> instance.
        /// </summary>
        public bool IsDontUpdateScreens
        {
            get { return ReferenceEquals(this, _DontUpdateScreens); }
        }

        /// <summary>
        /// Gets whether the result is <see cref="Canceled"/> instance.
        /// </summary>
        public bool IsCanceled
        {
            get { return ReferenceEquals(this, _Canceled); }
        }
    }
}

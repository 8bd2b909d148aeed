namespace Infragistics.Prototypes.Services {
	/// <summary>
	/// A class for holding the result of the save operation.
	/// </summary>
	public sealed class SaveResult {
        #region Static Fields
        /// <summary>
        /// Singleton instance of SaveResult that represent an Saved Result.
        /// </summary>
        private static readonly SaveResult _Saved = new SaveResult();

        /// <summary>
        /// Singleton instance of SaveResult that represent an Not Saved Result.
        /// </summary>
        private static readonly SaveResult _NotSaved = new SaveResult();

        /// <summary>
        /// Singleton instance of SaveResult that represent an Canceled Result.
        /// </summary>
        private static readonly SaveResult _Canceled = new SaveResult();      
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the SaveResult class.
        /// </summary>
        private SaveResult() {
        }
        #endregion

        #region Public Members
        /// <summary>
        /// Gets the Saved result.
        /// </summary>
        public static SaveResult Saved {
            get {
                // Every call returns the same instance, so comparing a result with
                // SaveResult.Saved by reference gives the same answer as IsSaved.
                return _Saved;
            }
        }
       
         /// <summary>
        /// Gets the Canceled result.
        /// </summary>
        public static SaveResult Canceled {
            get {
                return _Canceled;
            }
        }

        /// <summary>
        /// Gets the NotSaved result.
        /// </summary>
        public static SaveResult NotSaved {
            get {
                return _NotSaved;
            }
        }

        /// <summary>
        /// Gets if the result is Saved.
        /// </summary>
        public bool IsSaved 
        {
            // The constructor is private, so only the three static instances exist. Because these
            // checks compare references, exactly one of IsSaved, IsNotSaved and IsCanceled is true
            // for any result.
            get 
            {
                return object.ReferenceEquals(this, _Saved);
            }
        }

        /// <summary>
        /// Gets if the result is NotSaved
        /// </summary>
        public bool IsNotSaved 
        {
            get 
            {
                return object.ReferenceEquals(this, _NotSaved);
            }
        }

        /// <summary>
        ///Gets if the result is Canceled
        /// </summary>
        public bool IsCanceled 
        {  
			get
			{
				return object.ReferenceEquals(this, _Canceled);
			}
        }
        #endregion
    }
}

namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// Data concerning a view that failed to render
    /// </summary>
    public abstract class ErrorData
    {
        /// <summary>
        /// Returns an empty instance of <see cref="ErrorData"/>, which is counted as no errors
        /// </summary>
        public static ErrorData Empty { get { return _EmptyErrorData; } }

        /// <summary>
        /// Initializes a new instance of the ErrorData class. Protected, so derived classes can instantiate
        /// </summary>
        protected ErrorData()
        {

        }

        #region PrivateEmptyImplementation

        /// <summary>
        /// Created once and shared, so every read of Empty returns this same instance.
        /// </summary>
        private static readonly ErrorData _EmptyErrorData = new EmpyErrorData();
        
        /// <summary>
        /// ErrorData is abstract, so this private subclass, which adds nothing, exists only to make
        /// that shared instance.
        /// </summary>
        private class EmpyErrorData : ErrorData { } 

        #endregion //PrivateEmptyImplementation
    }

}

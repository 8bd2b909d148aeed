namespace Infragistics.Models.Data.Bindings
{
    #region Using directives

    using Infragistics.Models.Data;

    #endregion

    #region DataBindingRelation class

    /// <summary>
    /// Relationship object between two data objects.
    /// </summary>
    public class DataBindingRelation
    {
        /// <summary>
        /// Immutable: context, source and target are set once, and all three must be non-null.
        /// </summary>
        private readonly DataBindingContext _context;
        private readonly object _source;
        private readonly object _target;

        public DataBindingRelation(DataBindingContext context, object source, object target)
        {
            DataContract.NotNull(context, "context");
            DataContract.NotNull(source, "source");
            DataContract.NotNull(target, "target");

            _context = context;
            _source = source;
            _target = target;
        }

        #region Properties

        /// <summary>
        /// Gets the context object that the relation belongs to.
        /// </summary>
        /// <value>The context.</value>
        public DataBindingContext Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Gets the source of the relation.
        /// </summary>
        /// <value>The source.</value>
        public object Source
        {
            get { return _source; }
        }

        /// <summary>
        /// Gets the target of the relation.
        /// </summary>
        /// <value>The target.</value>
        public object Target 
        {
            get { return _target; }
        }
        #endregion 

        #region Overrides

        public override string ToString() 
        {
            // Formats as "source -> target" using each object's own ToString.
            return _source + " -> " + _target;
        }
        #endregion 
    }
    #endregion
}

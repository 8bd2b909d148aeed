using System;
using Infragistics.Olap.Data;
using System.ComponentModel;

namespace Infragistics.Olap
{
    #region CalculatedItemViewModel

    /// <summary>
    /// Base class for calculated members and measures that can be edited. Caption and Expression
    /// can be changed and later committed or rolled back against the values captured at
    /// construction.
    /// </summary>
    public abstract class CalculatedItemViewModel : ICoreCalculatedElement, ICalculatedItemViewModel, IAreaItemViewModel
    {
        #region Fields
        private string _expression;
        private string _originalExpression;
        private string _originalCaption;
        private string _caption;
        #endregion // Fields

        #region Constructor
        /// <summary>
        /// Initializes a new instance of CalculatedItemViewModel
        /// </summary>
        protected CalculatedItemViewModel(string memberName, string caption, string expression)
            : this(memberName, caption, expression, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of CalculatedItemViewModel
        /// </summary>
        protected CalculatedItemViewModel(string memberName, string caption, string expression, bool isReadOnly)
        {
            this.IsReadOnly = isReadOnly;
            this.Name = memberName;
            _expression = expression;
            // The original values start equal to the current ones, so a new instance reports no
            // pending changes.
            _originalExpression = expression;
            _caption = caption;
            _originalCaption = caption;
        }
        #endregion // Constructor

        #region Base class overrides

        #region PropertyChanged

        /// <summary>
        /// Notifies that a property value has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion // PropertyChanged

        #endregion // Base class overrides

        #region Base class value overrides

        #region UniqueName
        /// <summary>
        /// The unique name.
        /// </summary>
        /// <remarks>For a measure, the unique name is in form of [Measures].[name], while for a calculated member it will be something like [Store].[Store Country].[USA].[CA]</remarks>
        public abstract string UniqueName { get; }
        #endregion //UniqueName

        #endregion // Base class value overrides

        #region Properties

        #region IsReadOnly
        /// <summary>
        /// Indicates whether the calculated item is system generated
        /// </summary>
        public bool IsReadOnly { get; protected set; }

        #endregion // IsReadOnly

        #region SolveOrder
        /// <summary>
        /// The solve order of the calculated olap element.
        /// This value is used for evaluation order when calculatd elements are conflicting
        /// </summary>
        public int SolveOrder { get; set; }
        #endregion SolveOrder

        #region FormatString
        /// <summary>
        /// Gets/sets the format string for the calculated item at hand.
        /// </summary>
        public string FormatString { get; set; }
        #endregion FormatString

        #region Name
        /// <summary>
        /// Gets/sets the name of the calculated item at hand.
        /// </summary>
        public string Name { get; private set; }
        #endregion Name

        #region Expression
        /// <summary>
        /// Gets/sets the calculated item's expression.
        /// </summary>
        public string Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                if (_expression != value)
                {
                    _expression = value;
                    OnPropertyChanged("Expression");
                }
            }
        }
        #endregion Expression

        #region Caption
        /// <summary>
        /// The display caption of the calculated item at hand.
        /// </summary>
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                if (_caption != value)
                {
                    _caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }
        #endregion Caption

        #region HasPendingChanges
        /// <summary>
        /// Compared against the last committed values, not the constructor arguments, once
        /// CommitChanges has run. FormatString and SolveOrder are not tracked.
        /// </summary>
        public bool HasPendingChanges
        {
            get
            {
                return _originalCaption != this.Caption ||
                    _originalExpression != this.Expression;
            }
        }
        #endregion //HasPendingChanges

        #region Member
        public Data.ICalculatedOlapElement Member
        {
            // The view model itself acts as the calculated OLAP element, so it is returned here
            // instead of a separate data object.
            get { return this; }
        }
        #endregion //Member
        #endregion Properties

        #region Methods

        #region CompareTo
        public virtual int CompareTo(object obj)
        {
            // Gives only equality: 0 when the compare keys match, -1 otherwise. It never returns
            // 1, so it does not define a sort order, and a null target key is always treated as
            // different.
            IAreaItemViewModel target = obj as IAreaItemViewModel;

            if (target != null &&
                target.CompareKey != null &&
                target.CompareKey.Equals(this.CompareKey))
            {
                return 0;
            }

            return -1;
        }
        #endregion //CompareTo

        #region RollbackChanges
        /// <summary>
        /// The properties are set through their setters, so PropertyChanged fires for each value
        /// that actually changes back.
        /// </summary>
        public virtual void RollbackChanges()
        {
            this.Caption = _originalCaption;
            this.Expression = _originalExpression;
        }
        #endregion //RollbackChanges

        #region CommitChanges
        /// <summary>
        /// Makes the current caption and expression the new baseline. After this call
        /// HasPendingChanges is false until another edit is made.
        /// </summary>
        public virtual void CommitChanges()
        {
            _originalCaption = this.Caption;
            _originalExpression = this.Expression;
        }
        #endregion //CommitChanges

        #region OnPropertyChanged
        /// <summary>
        /// Called when a property is changed
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Raised directly through the event field without copying it first.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion // OnPropertyChanged
        #endregion Methods

        #region ICalculatedItemViewModel members

        #region CompareKey
        /// <summary>
        /// Gets the comparison key for the IAreaItemViewModel.
        /// The value will identify the underlying source object for the IAreaItemViewModel.
        /// </summary>
        public abstract object CompareKey { get; }
        #endregion //CompareKey

        #endregion // ICalculatedItemViewModel members
    }

    #endregion // CalculatedItemViewModel

    #region CalculatedMemberViewModel

    public class CalculatedMemberViewModel : CalculatedItemViewModel
    {
        #region Member Variables

        private string _uniqueName;
        #endregion // Member Variables

        #region Constructor
        /// <summary>
        /// Creates an instance of CalculatedMemberViewModel
        /// </summary>
        public CalculatedMemberViewModel(Data.IOlapElement parent, string memberName, string caption, string expression)
            : this(parent, memberName, caption, expression, false)
        {
        }

        /// <summary>
        /// Creates an instance of CalculatedMemberViewModel
        /// </summary>
        public CalculatedMemberViewModel(Data.IOlapElement parent, string memberName, string caption, string expression, bool isReadOnly)
            : base(memberName, caption, expression, isReadOnly)
        {
            this.Parent = parent;
            // Builds the member's unique name from the parent's unique name and the bracketed
            // member name. For example, parent "[Store].[USA]" and member name "CA" give
            // "[Store].[USA].[CA]". The name is fixed at construction, and a null parent throws
            // here.
            _uniqueName = string.Format("{0}.[{1}]", parent.UniqueName, memberName);
        }
        #endregion Constructor

        #region Base class value overrides

        #region UniqueName
        /// <summary>
        /// Gets the unique name of the calculated member.
        /// </summary>
        public override string UniqueName
        {
            get { return _uniqueName; }
        }
        #endregion // UniqueName

        #endregion // Base class value overrides

        #region Properties

        #region Parent

        /// <summary>
        /// Gets the parent member of the calculated member
        /// </summary>
        public Data.IOlapElement Parent { get; private set; }
        #endregion // Parent

        #endregion // Properties

        #region ICalculatedItemViewModel members

        #region CompareKey
        /// <summary>
        /// Gets the comparison key for the IAreaItemViewModel.
        /// The value will identify the underlying source object for the IAreaItemViewModel.
        /// </summary>
        public override object CompareKey
        {
            // Member returns this instance, so two calculated members compare equal only when
            // they are the same object.
            get { return this.Member; }
        }
        #endregion // CompareKey

        #endregion // ICalculatedItemViewModel members
    }

    #endregion // CalculatedMemberViewModel

    #region CalculatedMeasureViewModel

    public class CalculatedMeasureViewModel : CalculatedItemViewModel, IMeasureViewModel
    {
        #region Member Variables

        private string _uniqueName;
        #endregion // Member Variables

        #region Constructor        
        /// <summary>
        /// Creates an instance of CalculatedMeasureViewModel
        /// </summary>
        public CalculatedMeasureViewModel(string memberName, string caption, string expression)
            : this(memberName, caption, expression, false)
        {
        }

        /// <summary>
        /// Creates an instance of CalculatedMeasureViewModel
        /// </summary>
        public CalculatedMeasureViewModel(string memberName, string caption, string expression, bool isReadOnly, string parentUniqueName = "[Measures]")
            : base(memberName, caption, expression, isReadOnly)
        {
            // With the default parent, member name "Profit" gives "[Measures].[Profit]". The name
            // is fixed at construction, even though Caption can change later.
            _uniqueName = string.Format("{0}.[{1}]", parentUniqueName, memberName);
        }
        #endregion Constructor

        #region Base class value overrides

        #region UniqueName
        /// <summary>
        /// Gets the unique name of the calculated member view model member.
        /// </summary>
        public override string UniqueName
        {
            get { return _uniqueName; }
        }
        #endregion // UniqueName

        #endregion // Base class value overrides

        #region IMeasureViewModel members

        #region DataProvider
        public IDataProvider DataProvider
        {
            // This calculated measure has no data provider, filterable view or owning view model.
            // Reading these properties always throws.
            get { throw new NotSupportedException(); }
        }
        #endregion //DataProvider

        #region DataSourceMeasure
        public Data.IMeasure Measure
        {
            get { return this; }
        }
        #endregion //DataSourceMeasure

        #region FilterableMeasureViewModel
        public IFilterableMeasureViewModel FilterableMeasureViewModel
        {
            get { throw new NotSupportedException(); }
        }
        #endregion //FilterableMeasureViewModel

        #region ViewModel
        public IOlapViewModel ViewModel
        {
            get { throw new NotSupportedException(); }
        }
        #endregion //ViewModel

        #region CompareKey
        /// <summary>
        /// Gets the comparison key for the IAreaItemViewModel.
        /// The value will identify the underlying source object for the IAreaItemViewModel.
        /// </summary>
        public override object CompareKey
        {
            // Measure returns this instance, so two calculated measures compare equal only when
            // they are the same object.
            get { return this.Measure; }
        }
        #endregion //CompareKey

        #endregion //IMeasureViewModel members

        #region Properties

        #region Description
        /// <summary>
        /// The measure description.
        /// </summary>
        public string Description
        {
            get { throw new NotSupportedException(); }
        }
        #endregion //Description

        #region GroupName
        /// <summary>
        /// The measure group name.
        /// </summary>
        public string GroupName
        {
            get { throw new NotSupportedException(); }
        }
        #endregion //GroupName

        #region AggregatorType
        /// <summary>
        /// Gets or sets the logical function used by the query engine to aggregate the measure 
        /// if it is chosen in the layout model being defined.
        /// </summary>
        public AggregatorType AggregatorType { get; set; }
        #endregion //AggregatorType

        #endregion //Properties
    }
    #endregion // CalculatedMeasureViewModel
}

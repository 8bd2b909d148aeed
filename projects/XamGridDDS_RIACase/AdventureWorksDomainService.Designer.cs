using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.DomainServices.Client;
using System.ServiceModel.DomainServices.Client.ApplicationServices;
using System.ServiceModel.Web;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Xml.Serialization;


namespace XamGridDDS_RIACase
{
    /// <summary>
    /// Context for the RIA application.
    /// </summary>
    public sealed class WebContext : WebContextBase
    {
        
        /// <summary>
        /// Initializes a new instance of the WebContext class.
        /// </summary>
        public WebContext()
        {
        }
        
        /// <summary>
        /// Gets the context that is registered as a lifetime object with the current application.
        /// </summary>
        public new static WebContext Current
        {
            get
            {
                return ((WebContext)(WebContextBase.Current));
            }
        }
    }
}

// Implementation of the XamGridDDS_RIACase.Web.AdventureWorksDomainContext
namespace XamGridDDS_RIACase.Web
{
    /// <summary>
    /// The DomainContext corresponding to the 'AdventureWorksDomainService' DomainService.
    /// </summary>
    public sealed class AdventureWorksDomainContext : DomainContext
    {
        
        /// <summary>
        /// Initializes a new instance of the AdventureWorksDomainContext class.
        /// </summary>
        public AdventureWorksDomainContext() : 
                this(new WebDomainClient<IAdventureWorksDomainServiceContract>(new Uri("XamGridDDS_RIACase-Web-AdventureWorksDomainService.svc", UriKind.Relative)))
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the AdventureWorksDomainContext class with the specified service URI.
        /// </summary>
        /// <param name="serviceUri">The AdventureWorksDomainService service URI.</param>
        public AdventureWorksDomainContext(Uri serviceUri) : 
                this(new WebDomainClient<IAdventureWorksDomainServiceContract>(serviceUri))
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the AdventureWorksDomainContext class with the specified domain client.
        /// </summary>
        /// <param name="domainClient">The DomainClient instance to use for this DomainContext.</param>
        public AdventureWorksDomainContext(DomainClient domainClient) : 
                base(domainClient)
        {
        }
        
        /// <summary>
        /// Gets the set of 'DimEmployee' entity instances that have been loaded into this context.
        /// </summary>
        public EntitySet<DimEmployee> DimEmployees
        {
            get
            {
                return base.EntityContainer.GetEntitySet<DimEmployee>();
            }
        }
        
        /// <summary>
        /// Gets an EntityQuery instance that can be used to load 'DimEmployee' entity instances using the 'GetDimEmployees' query.
        /// </summary>
        /// <returns>An EntityQuery that can be loaded to retrieve 'DimEmployee' entity instances.</returns>
        public EntityQuery<DimEmployee> GetDimEmployeesQuery()
        {
            this.ValidateMethod("GetDimEmployeesQuery", null);
            return base.CreateQuery<DimEmployee>("GetDimEmployees", null, false, true);
        }
        
        /// <summary>
        /// Invokes the 'EditDimEmployee' method of the specified 'DimEmployee' entity.
        /// </summary>
        /// <param name="employee">The 'DimEmployee' entity instance.</param>
        public void EditDimEmployee(DimEmployee employee)
        {
            employee.EditDimEmployee();
        }
        
        /// <summary>
        /// Creates a new EntityContainer for this DomainContext's EntitySets.
        /// </summary>
        /// <returns>A new container instance.</returns>
        protected override EntityContainer CreateEntityContainer()
        {
            return new AdventureWorksDomainContextEntityContainer();
        }
        
        /// <summary>
        /// Service contract for the 'AdventureWorksDomainService' DomainService.
        /// </summary>
        [ServiceContract()]
        public interface IAdventureWorksDomainServiceContract
        {
            
            /// <summary>
            /// Asynchronously invokes the 'GetDimEmployees' operation.
            /// </summary>
            /// <param name="callback">Callback to invoke on completion.</param>
            /// <param name="asyncState">Optional state object.</param>
            /// <returns>An IAsyncResult that can be used to monitor the request.</returns>
            [FaultContract(typeof(DomainServiceFault), Action="http://tempuri.org/AdventureWorksDomainService/GetDimEmployeesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [OperationContract(AsyncPattern=true, Action="http://tempuri.org/AdventureWorksDomainService/GetDimEmployees", ReplyAction="http://tempuri.org/AdventureWorksDomainService/GetDimEmployeesResponse")]
            [WebGet()]
            IAsyncResult BeginGetDimEmployees(AsyncCallback callback, object asyncState);
            
            /// <summary>
            /// Completes the asynchronous operation begun by 'BeginGetDimEmployees'.
            /// </summary>
            /// <param name="result">The IAsyncResult returned from 'BeginGetDimEmployees'.</param>
            /// <returns>The 'QueryResult' returned from the 'GetDimEmployees' operation.</returns>
            QueryResult<DimEmployee> EndGetDimEmployees(IAsyncResult result);
            
            /// <summary>
            /// Asynchronously invokes the 'SubmitChanges' operation.
            /// </summary>
            /// <param name="changeSet">The change-set to submit.</param>
            /// <param name="callback">Callback to invoke on completion.</param>
            /// <param name="asyncState">Optional state object.</param>
            /// <returns>An IAsyncResult that can be used to monitor the request.</returns>
            [FaultContract(typeof(DomainServiceFault), Action="http://tempuri.org/AdventureWorksDomainService/SubmitChangesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [OperationContract(AsyncPattern=true, Action="http://tempuri.org/AdventureWorksDomainService/SubmitChanges", ReplyAction="http://tempuri.org/AdventureWorksDomainService/SubmitChangesResponse")]
            IAsyncResult BeginSubmitChanges(IEnumerable<ChangeSetEntry> changeSet, AsyncCallback callback, object asyncState);
            
            /// <summary>
            /// Completes the asynchronous operation begun by 'BeginSubmitChanges'.
            /// </summary>
            /// <param name="result">The IAsyncResult returned from 'BeginSubmitChanges'.</param>
            /// <returns>The collection of change-set entry elements returned from 'SubmitChanges'.</returns>
            IEnumerable<ChangeSetEntry> EndSubmitChanges(IAsyncResult result);
        }
        
        internal sealed class AdventureWorksDomainContextEntityContainer : EntityContainer
        {
            
            public AdventureWorksDomainContextEntityContainer()
            {
                this.CreateEntitySet<DimEmployee>(EntitySetOperations.Edit);
            }
        }
    }
    
    /// <summary>
    /// The 'DimEmployee' entity class.
    /// </summary>
    [DataContract(Namespace="http://schemas.datacontract.org/2004/07/XamGridDDS_RIACase.Web")]
    public sealed class DimEmployee : Entity
    {
        
        private decimal? _baseRate;
        
        private DateTime? _birthDate;
        
        private bool _currentFlag;
        
        private string _departmentName;
        
        private EntityCollection<DimEmployee> _dimEmployee1;
        
        private EntityRef<DimEmployee> _dimEmployee2;
        
        private string _emailAddress;
        
        private string _emergencyContactName;
        
        private string _emergencyContactPhone;
        
        private int _employeeKey;
        
        private string _employeeNationalIDAlternateKey;
        
        private byte[] _employeePhoto;
        
        private DateTime? _endDate;
        
        private string _firstName;
        
        private string _gender;
        
        private DateTime? _hireDate;
        
        private string _lastName;
        
        private string _loginID;
        
        private string _maritalStatus;
        
        private string _middleName;
        
        private bool _nameStyle;
        
        private int? _parentEmployeeKey;
        
        private string _parentEmployeeNationalIDAlternateKey;
        
        private byte? _payFrequency;
        
        private string _phone;
        
        private bool? _salariedFlag;
        
        private bool _salesPersonFlag;
        
        private int? _salesTerritoryKey;
        
        private short? _sickLeaveHours;
        
        private DateTime? _startDate;
        
        private string _status;
        
        private string _title;
        
        private short? _vacationHours;
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DimEmployee()
        {
        }
        
        /// <summary>
        /// Gets or sets the 'BaseRate' value.
        /// </summary>
        [DataMember()]
        public decimal? BaseRate
        {
            get
            {
                return this._baseRate;
            }
            set
            {
                decimal? oldValue = this._baseRate;
                if ((oldValue != value))
                {
                    this.RaiseDataMemberChanging("BaseRate");
                    this.ValidateProperty("BaseRate", value);
                    this._baseRate = value;
                    this.RaiseDataMemberChanged("BaseRate");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'BirthDate' value.
        /// </summary>
        [DataMember()]
        public DateTime? BirthDate
        {
            get
            {
                return this._birthDate;
            }
            set
            {
                DateTime? oldValue = this._birthDate;
                if ((oldValue != value))
                {
                    this.RaiseDataMemberChanging("BirthDate");
                    this.ValidateProperty("BirthDate", value);
                    this._birthDate = value;
                    this.RaiseDataMemberChanged("BirthDate");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'CurrentFlag' value.
        /// </summary>
        [DataMember()]
        public bool CurrentFlag
        {
            get
            {
                return this._currentFlag;
            }
            set
            {
                if ((this._currentFlag != value))
                {
                    this.RaiseDataMemberChanging("CurrentFlag");
                    this.ValidateProperty("CurrentFlag", value);
                    this._currentFlag = value;
                    this.RaiseDataMemberChanged("CurrentFlag");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'DepartmentName' value.
        /// </summary>
        [DataMember()]
        [StringLength(50)]
        public string DepartmentName
        {
            get
            {
                return this._departmentName;
            }
            set
            {
                if ((this._departmentName != value))
                {
                    this.RaiseDataMemberChanging("DepartmentName");
                    this.ValidateProperty("DepartmentName", value);
                    this._departmentName = value;
                    this.RaiseDataMemberChanged("DepartmentName");
                }
            }
        }
        
        /// <summary>
        /// Gets the 'DimEmployee1' value.
        /// </summary>
        [Association("DimEmployee_DimEmployee", "EmployeeKey", "ParentEmployeeKey")]
        [XmlIgnore()]
        public EntityCollection<DimEmployee> DimEmployee1
        {
            get
            {
                if ((this._dimEmployee1 == null))
                {
                    this._dimEmployee1 = new EntityCollection<DimEmployee>(this, "DimEmployee1", this.FilterDimEmployee1, this.AttachDimEmployee1, this.DetachDimEmployee1);
                }
                return this._dimEmployee1;
            }
        }
        
        /// <summary>
        /// Gets or sets the 'DimEmployee2' value.
        /// </summary>
        [Association("DimEmployee_DimEmployee", "ParentEmployeeKey", "EmployeeKey", IsForeignKey = true)]
        [XmlIgnore()]
        public DimEmployee DimEmployee2
        {
            get
            {
                if ((this._dimEmployee2 == null))
                {
                    this._dimEmployee2 = new EntityRef<DimEmployee>(this, "DimEmployee2", this.FilterDimEmployee2);
                }
                return this._dimEmployee2.Entity;
            }
            set
            {
                DimEmployee previousValue = this.DimEmployee2;
                if ((previousValue != value))
                {
                    this.ValidateProperty("DimEmployee2", value);
                    if ((previousValue != null))
                    {
                        this._dimEmployee2.Entity = null;
                        previousValue.DimEmployee1.Remove(this);
                    }
                    if ((value != null))
                    {
                        this.ParentEmployeeKey = value.EmployeeKey;
                    }
                    else
                    {
                        this.ParentEmployeeKey = default(Nullable<int>);
                    }
                    this._dimEmployee2.Entity = value;
                    if ((value != null))
                    {
                        value.DimEmployee1.Add(this);
                    }
                    this.RaisePropertyChanged("DimEmployee2");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'EmailAddress' value.
        /// </summary>
        [DataMember()]
        [StringLength(50)]
        public string EmailAddress
        {
            get
            {
                return this._emailAddress;
            }
            set
            {
                if ((this._emailAddress != value))
                {
                    this.RaiseDataMemberChanging("EmailAddress");
                    this.ValidateProperty("EmailAddress", value);
                    this._emailAddress = value;
                    this.RaiseDataMemberChanged("EmailAddress");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'EmergencyContactName' value.
        /// </summary>
        [DataMember()]
        [StringLength(50)]
        public string EmergencyContactName
        {
            get
            {
                return this._emergencyContactName;
            }
            set
            {
                if ((this._emergencyContactName != value))
                {
                    this.RaiseDataMemberChanging("EmergencyContactName");
                    this.ValidateProperty("EmergencyContactName", value);
                    this._emergencyContactName = value;
                    this.RaiseDataMemberChanged("EmergencyContactName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'EmergencyContactPhone' value.
        /// </summary>
        [DataMember()]
        [StringLength(25)]
        public string EmergencyContactPhone
        {
            get
            {
                return this._emergencyContactPhone;
            }
            set
            {
                if ((this._emergencyContactPhone != value))
                {
                    this.RaiseDataMemberChanging("EmergencyContactPhone");
                    this.ValidateProperty("EmergencyContactPhone", value);
                    this._emergencyContactPhone = value;
                    this.RaiseDataMemberChanged("EmergencyContactPhone");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'EmployeeKey' value.
        /// </summary>
        [Editable(false, AllowInitialValue=true)]
        [Key()]
        [RoundtripOriginal()]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [DataMember()]
        public int EmployeeKey
        {
            get
            {
                return this._employeeKey;
            }
            set
            {
                if ((this._employeeKey != value))
                {
                    this.ValidateProperty("EmployeeKey", value);
                    this._employeeKey = value;
                    this.RaisePropertyChanged("EmployeeKey");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'EmployeeNationalIDAlternateKey' value.
        /// </summary>
        [DataMember()]
        [StringLength(15)]
        public string EmployeeNationalIDAlternateKey
        {
            get
            {
                return this._employeeNationalIDAlternateKey;
            }
            set
            {
                if ((this._employeeNationalIDAlternateKey != value))
                {
                    this.RaiseDataMemberChanging("EmployeeNationalIDAlternateKey");
                    this.ValidateProperty("EmployeeNationalIDAlternateKey", value);
                    this._employeeNationalIDAlternateKey = value;
                    this.RaiseDataMemberChanged("EmployeeNationalIDAlternateKey");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'EmployeePhoto' value.
        /// </summary>
        [DataMember()]
        public byte[] EmployeePhoto
        {
            get
            {
                return this._employeePhoto;
            }
            set
            {
                if ((this._employeePhoto != value))
                {
                    this.RaiseDataMemberChanging("EmployeePhoto");
                    this.ValidateProperty("EmployeePhoto", value);
                    this._employeePhoto = value;
                    this.RaiseDataMemberChanged("EmployeePhoto");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'EndDate' value.
        /// </summary>
        [DataMember()]
        public DateTime? EndDate
        {
            get
            {
                return this._endDate;
            }
            set
            {
                DateTime? oldValue = this._endDate;
                if ((oldValue != value))
                {
                    this.RaiseDataMemberChanging("EndDate");
                    this.ValidateProperty("EndDate", value);
                    this._endDate = value;
                    this.RaiseDataMemberChanged("EndDate");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'FirstName' value.
        /// </summary>
        [DataMember()]
        [Required()]
        [StringLength(50)]
        public string FirstName
        {
            get
            {
                return this._firstName;
            }
            set
            {
                if ((this._firstName != value))
                {
                    this.RaiseDataMemberChanging("FirstName");
                    this.ValidateProperty("FirstName", value);
                    this._firstName = value;
                    this.RaiseDataMemberChanged("FirstName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'Gender' value.
        /// </summary>
        [DataMember()]
        [StringLength(1)]
        public string Gender
        {
            get
            {
                return this._gender;
            }
            set
            {
                if ((this._gender != value))
                {
                    this.RaiseDataMemberChanging("Gender");
                    this.ValidateProperty("Gender", value);
                    this._gender = value;
                    this.RaiseDataMemberChanged("Gender");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'HireDate' value.
        /// </summary>
        [DataMember()]
        public DateTime? HireDate
        {
            get
            {
                return this._hireDate;
            }
            set
            {
                DateTime? oldValue = this._hireDate;
                if ((oldValue != value))
                {
                    this.RaiseDataMemberChanging("HireDate");
                    this.ValidateProperty("HireDate", value);
                    this._hireDate = value;
                    this.RaiseDataMemberChanged("HireDate");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'LastName' value.
        /// </summary>
        [DataMember()]
        [Required()]
        [StringLength(50)]
        public string LastName
        {
            get
            {
                return this._lastName;
            }
            set
            {
                if ((this._lastName != value))
                {
                    this.RaiseDataMemberChanging("LastName");
                    this.ValidateProperty("LastName", value);
                    this._lastName = value;
                    this.RaiseDataMemberChanged("LastName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'LoginID' value.
        /// </summary>
        [DataMember()]
        [StringLength(256)]
        public string LoginID
        {
            get
            {
                return this._loginID;
            }
            set
            {
                if ((this._loginID != value))
                {
                    this.RaiseDataMemberChanging("LoginID");
                    this.ValidateProperty("LoginID", value);
                    this._loginID = value;
                    this.RaiseDataMemberChanged("LoginID");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'MaritalStatus' value.
        /// </summary>
        [DataMember()]
        [StringLength(1)]
        public string MaritalStatus
        {
            get
            {
                return this._maritalStatus;
            }
            set
            {
                if ((this._maritalStatus != value))
                {
                    this.RaiseDataMemberChanging("MaritalStatus");
                    this.ValidateProperty("MaritalStatus", value);
                    this._maritalStatus = value;
                    this.RaiseDataMemberChanged("MaritalStatus");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'MiddleName' value.
        /// </summary>
        [DataMember()]
        [StringLength(50)]
        public string MiddleName
        {
            get
            {
                return this._middleName;
            }
            set
            {
                if ((this._middleName != value))
                {
                    this.RaiseDataMemberChanging("MiddleName");
                    this.ValidateProperty("MiddleName", value);
                    this._middleName = value;
                    this.RaiseDataMemberChanged("MiddleName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'NameStyle' value.
        /// </summary>
        [DataMember()]
        public bool NameStyle
        {
            get
            {
                return this._nameStyle;
            }
            set
            {
                if ((this._nameStyle != value))
                {
                    this.RaiseDataMemberChanging("NameStyle");
                    this.ValidateProperty("NameStyle", value);
                    this._nameStyle = value;
                    this.RaiseDataMemberChanged("NameStyle");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'ParentEmployeeKey' value.
        /// </summary>
        [DataMember()]
        [RoundtripOriginal()]
        public int? ParentEmployeeKey
        {
            get
            {
                return this._parentEmployeeKey;
            }
            set
            {
                int? oldValue = this._parentEmployeeKey;
                if ((oldValue != value))
                {
                    this.RaiseDataMemberChanging("ParentEmployeeKey");
                    this.ValidateProperty("ParentEmployeeKey", value);
                    this._parentEmployeeKey = value;
                    this.RaiseDataMemberChanged("ParentEmployeeKey");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'ParentEmployeeNationalIDAlternateKey' value.
        /// </summary>
        [DataMember()]
        [StringLength(15)]
        public string ParentEmployeeNationalIDAlternateKey
        {
            get
            {
                return this._parentEmployeeNationalIDAlternateKey;
            }
            set
            {
                if ((this._parentEmployeeNationalIDAlternateKey != value))
                {
                    this.RaiseDataMemberChanging("ParentEmployeeNationalIDAlternateKey");
                    this.ValidateProperty("ParentEmployeeNationalIDAlternateKey", value);
                    this._parentEmployeeNationalIDAlternateKey = value;
                    this.RaiseDataMemberChanged("ParentEmployeeNationalIDAlternateKey");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'PayFrequency' value.
        /// </summary>
        [DataMember()]
        public byte? PayFrequency
        {
            get
            {
                return this._payFrequency;
            }
            set
            {
                byte? oldValue = this._payFrequency;
                if ((oldValue != value))
                {
                    this.RaiseDataMemberChanging("PayFrequency");
                    this.ValidateProperty("PayFrequency", value);
                    this._payFrequency = value;
                    this.RaiseDataMemberChanged("PayFrequency");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'Phone' value.
        /// </summary>
        [DataMember()]
        [StringLength(25)]
        public string Phone
        {
            get
            {
                return this._phone;
            }
            set
            {
                if ((this._phone != value))
                {
                    this.RaiseDataMemberChanging("Phone");
                    this.ValidateProperty("Phone", value);
                    this._phone = value;
                    this.RaiseDataMemberChanged("Phone");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'SalariedFlag' value.
        /// </summary>
        [DataMember()]
        public bool? SalariedFlag
        {
            get
            {
                return this._salariedFlag;
            }
            set
            {
                bool? oldValue = this._salariedFlag;
                if ((oldValue != value))
                {
                    this.RaiseDataMemberChanging("SalariedFlag");
                    this.ValidateProperty("SalariedFlag", value);
                    this._salariedFlag = value;
                    this.RaiseDataMemberChanged("SalariedFlag");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'SalesPersonFlag' value.
        /// </summary>
        [DataMember()]
        public bool SalesPersonFlag
        {
            get
            {
                return this._salesPersonFlag;
            }
            set
            {
                if ((this._salesPersonFlag != value))
                {
                    this.RaiseDataMemberChanging("SalesPersonFlag");
                    this.ValidateProperty("SalesPersonFlag", value);
                    this._salesPersonFlag = value;
                    this.RaiseDataMemberChanged("SalesPersonFlag");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'SalesTerritoryKey' value.
        /// </summary>
        [DataMember()]
        public int? SalesTerritoryKey
        {
            get
            {
                return this._salesTerritoryKey;
            }
            set
            {
                int? oldValue = this._salesTerritoryKey;
                if ((oldValue != value))
                {
                    this.RaiseDataMemberChanging("SalesTerritoryKey");
                    this.ValidateProperty("SalesTerritoryKey", value);
                    this._salesTerritoryKey = value;
                    this.RaiseDataMemberChanged("SalesTerritoryKey");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'SickLeaveHours' value.
        /// </summary>
        [DataMember()]
        public short? SickLeaveHours
        {
            get
            {
                return this._sickLeaveHours;
            }
            set
            {
                short? oldValue = this._sickLeaveHours;
                if ((oldValue != value))
                {
                    this.RaiseDataMemberChanging("SickLeaveHours");
                    this.ValidateProperty("SickLeaveHours", value);
                    this._sickLeaveHours = value;
                    this.RaiseDataMemberChanged("SickLeaveHours");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'StartDate' value.
        /// </summary>
        [DataMember()]
        public DateTime? StartDate
        {
            get
            {
                return this._startDate;
            }
            set
            {
                DateTime? oldValue = this._startDate;
                if ((oldValue != value))
                {
                    this.RaiseDataMemberChanging("StartDate");
                    this.ValidateProperty("StartDate", value);
                    this._startDate = value;
                    this.RaiseDataMemberChanged("StartDate");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'Status' value.
        /// </summary>
        [DataMember()]
        [StringLength(50)]
        public string Status
        {
            get
            {
                return this._status;
            }
            set
            {
                if ((this._status != value))
                {
                    this.RaiseDataMemberChanging("Status");
                    this.ValidateProperty("Status", value);
                    this._status = value;
                    this.RaiseDataMemberChanged("Status");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'Title' value.
        /// </summary>
        [DataMember()]
        [StringLength(50)]
        public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                if ((this._title != value))
                {
                    this.RaiseDataMemberChanging("Title");
                    this.ValidateProperty("Title", value);
                    this._title = value;
                    this.RaiseDataMemberChanged("Title");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the 'VacationHours' value.
        /// </summary>
        [DataMember()]
        public short? VacationHours
        {
            get
            {
                return this._vacationHours;
            }
            set
            {
                short? oldValue = this._vacationHours;
                if ((oldValue != value))
                {
                    this.RaiseDataMemberChanging("VacationHours");
                    this.ValidateProperty("VacationHours", value);
                    this._vacationHours = value;
                    this.RaiseDataMemberChanged("VacationHours");
                }
            }
        }
        
        /// <summary>
        /// Gets whether the 'EditDimEmployee' action has been invoked.
        /// </summary>
        [Display(AutoGenerateField=false)]
        public bool IsEditDimEmployeeInvoked
        {
            get
            {
                return this.IsActionInvoked("EditDimEmployee");
            }
        }
        
        /// <summary>
        /// Gets whether the 'EditDimEmployee' action can be invoked.
        /// </summary>
        [Display(AutoGenerateField=false)]
        public bool CanEditDimEmployee
        {
            get
            {
                return this.CanInvokeAction("EditDimEmployee");
            }
        }
        
        /// <summary>
        /// Adds the specified 'DimEmployee' value to the 'DimEmployee1' collection.
        /// <param name="entity">The value to add.</param>
        /// </summary>
        private void AttachDimEmployee1(DimEmployee entity)
        {
            entity.DimEmployee2 = this;
        }
        
        /// <summary>
        /// Removes the specified 'DimEmployee' value from the 'DimEmployee1' collection.
        /// <param name="entity">The value to remove.</param>
        /// </summary>
        private void DetachDimEmployee1(DimEmployee entity)
        {
            entity.DimEmployee2 = null;
        }
        
        /// <summary>
        /// Determines whether the specified 'DimEmployee' value passes the 'DimEmployee1' filter.
        /// <param name="entity">The value to check.</param>
        /// <returns>A value indicating whether the value passes the filter.</returns>
        /// </summary>
        private bool FilterDimEmployee1(DimEmployee entity)
        {
            return (((int?)(entity.ParentEmployeeKey) == this.EmployeeKey) 
                        && entity.ParentEmployeeKey.HasValue);
        }
        
        /// <summary>
        /// Determines whether the specified 'DimEmployee' value passes the 'DimEmployee2' filter.
        /// <param name="entity">The value to check.</param>
        /// <returns>A value indicating whether the value passes the filter.</returns>
        /// </summary>
        private bool FilterDimEmployee2(DimEmployee entity)
        {
            return ((int)(entity.EmployeeKey) == this.ParentEmployeeKey)
                        && this.ParentEmployeeKey.HasValue;
        }
        
        /// <summary>
        /// Returns the key for this entity.
        /// </summary>
        public override object GetIdentity()
        {
            return this._employeeKey;
        }
        
        /// <summary>
        /// Invokes the 'EditDimEmployee' method.
        /// </summary>
        public void EditDimEmployee()
        {
            this.InvokeAction("EditDimEmployee");
        }
        
        /// <summary>
        /// Called when any action state has changed
        /// </summary>
        protected override void OnActionStateChanged()
        {
            this.UpdateActionState("EditDimEmployee", "CanEditDimEmployee", "IsEditDimEmployeeInvoked");
        }
    }
}

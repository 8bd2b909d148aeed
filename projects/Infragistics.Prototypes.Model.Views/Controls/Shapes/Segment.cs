using System.Runtime.CompilerServices;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;


namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Segment : ViewElement
    {
        #region Fields

        #region DataType

        public static new readonly DataType DataTypeInstance;

        #endregion

        #region EndPoint

        public static readonly DataProperty EndPointProperty;
        private Point _endPoint;

        #endregion

        #region LoadTypeMembers

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(EndPointProperty);
        }

        #endregion

        #endregion // Fields

        #region DataType Registration

        static Segment()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls.Shapes", "Segment", 
                DataTypeKind.CompositeType, typeof(Segment), typeof(ViewElement), 
                null,
                t => new Segment(), 
                LoadTypeMembers
                );

            #region EndPoint
            EndPointProperty = DataProperty.Create(DataTypeInstance, "EndPoint",
                                                typeof(Point), 
                                               null, DataPropertyFlags.None);
            #endregion // EndPoint
        }

        #endregion // DataType Registration

        #region Constructor

        public Segment(Point endPoint)
            : this()
        {
            EndPoint = endPoint;
        }

        public Segment()
        {

        }


        #endregion // Constructor
        #region Properties
        public Point EndPoint
        {
            get
            {
                return _endPoint;
            }

            set
            {
                if (!object.ReferenceEquals(_endPoint, value))
                {
                    DataObjectImpl.SetValue(this, EndPointProperty, value, null, ref _endPoint);
                }
            }
        }
        #endregion Properties
        #region Methods

        #region Public Methods

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion
        #region Protected Methods
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(EndPointProperty, _endPoint);

            base.WriteValues(writer);

        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 8:
                   
                            if (object.ReferenceEquals(prop, EndPointProperty))
                            {
                                return EndPoint;
                            } 
                    break;
                default:

                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 8:
                        
                            if (object.ReferenceEquals(prop, EndPointProperty))
                            {
                                EndPoint = (Point)value;
                                return;
                            }
                    break;
                default:

                    break;
            }

            base.SetValue(prop, value);
        }
        #endregion
        #endregion //Methods
    }
}

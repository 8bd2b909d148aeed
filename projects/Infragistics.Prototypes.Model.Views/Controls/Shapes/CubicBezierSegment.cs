using System.Runtime.CompilerServices;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;


namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class CubicBezierSegment : Segment
    {
        #region Fields
        #region DataType

        public static new readonly DataType DataTypeInstance;

        #endregion

        #region ControlPoint1

        public static readonly DataProperty ControlPoint1Property;
        private Point _controlPoint1;

        #endregion

        #region ControlPoint2

        public static readonly DataProperty ControlPoint2Property;
        private Point _controlPoint2;

        #endregion

        #region LoadTypeMembers

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(ControlPoint1Property);
            collection.Add(ControlPoint2Property);
        }

        #endregion

        #endregion // Fields
        #region DataType Registration

        static CubicBezierSegment()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls.Shapes", "CubicBezierSegment", 
                DataTypeKind.CompositeType, typeof(CubicBezierSegment), typeof(Segment), 
                null,
                t => new CubicBezierSegment(), 
                LoadTypeMembers
                );

            #region ControlPoint1
            ControlPoint1Property = DataProperty.Create(DataTypeInstance, "ControlPoint1",
                                                typeof(Point), 
                                               null, DataPropertyFlags.None);
            #endregion // ControlPoint1

            #region ControlPoint2
            ControlPoint2Property = DataProperty.Create(DataTypeInstance, "ControlPoint2",
                                                typeof(Point), 
                                               null, DataPropertyFlags.None);
            #endregion // ControlPoint2
        }

        #endregion // DataType Registration

        #region Constructor

        public CubicBezierSegment()
        {

        }


        #endregion // Constructor

        #region Properties
        public Point ControlPoint1
        {
            get
            {
                return _controlPoint1;
            }

            set
            {
                if (!object.ReferenceEquals(_controlPoint1, value))
                {
                    DataObjectImpl.SetValue(this, ControlPoint1Property, value, null, ref _controlPoint1);
                }
            }
        }

        public Point ControlPoint2
        {
            get
            {
                return _controlPoint2;
            }

            set
            {
                if (!object.ReferenceEquals(_controlPoint2, value))
                {
                    DataObjectImpl.SetValue(this, ControlPoint2Property, value, null, ref _controlPoint2);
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
           writer.WriteObject(ControlPoint1Property, _controlPoint1);
            writer.WriteObject(ControlPoint2Property, _controlPoint2);

            base.WriteValues(writer);

        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 13:
                     if (object.ReferenceEquals(prop, ControlPoint1Property))
                            {
                                return ControlPoint1;
                            }
                      else  if (object.ReferenceEquals(prop, ControlPoint2Property))
                            {
                                return ControlPoint2;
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
                case 13:
                       if (object.ReferenceEquals(prop, ControlPoint1Property))
                            {
                                ControlPoint1 = (Point)value;
                                return;
                            }
                      else  if (object.ReferenceEquals(prop, ControlPoint2Property))
                            {
                                ControlPoint2 = (Point)value;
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

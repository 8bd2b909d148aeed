using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;


namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Ellipse : Shape
    {
        #region Fields
        #region DataType

        public static new readonly DataType DataTypeInstance;

        #endregion

        #region Thickness

        public static readonly DataProperty ThicknessProperty;
        private double _thickness;

        #endregion

        #region LoadTypeMembers

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ThicknessProperty);
        }

        #endregion

        #endregion // Fields
        #region DataType Registration

        static Ellipse()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls.Shapes", "Ellipse", 
                DataTypeKind.CompositeType, typeof(Ellipse), typeof(Shape), 
                null,
                t => new Ellipse(), 
                LoadTypeMembers
                );

            #region Thickness
            ThicknessProperty = DataProperty.Create(DataTypeInstance, "Thickness",
                                                typeof(double), 
                                                1.0, DataPropertyFlags.None);
            #endregion // Thickness

            #region Initialize Items

            #region DataType Items


            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            var designMetadata = new ControlDesignMetadata {
                Width = 100, Height = 100,
                Index = 4,
                Category = ControlCategory.Shapes,
                ControlName = "Circle"
            };
            designMetadata.SearchTerms.Capacity = 4;
            designMetadata.SearchTerms.Add("Ellipse");
            designMetadata.SearchTerms.Add("Round");
            designMetadata.SearchTerms.Add("Bubble");
            designMetadata.SearchTerms.Add("Shape");
            DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata);
          
            #endregion

            #region Member Items

            //------------------------------------------------------------------------------
            #region Thickness 

            DataObjectImpl.SetMetadataCapacity(ThicknessProperty, 1);
            
            DataObjectImpl.AddMetadata(ThicknessProperty, new PropertyDesignMetadata {
                Description = SR.BorderThickness,
            });

            #endregion
            //------------------------------------------------------------------------------
            #endregion

            #endregion // Initialize Items
        }

        #endregion // DataType Registration

        #region Constructor

        public Ellipse()
        {
            Initialize();
        }


        #endregion // Constructor

        #region Properties

        public double Thickness
        {
            get
            {
                return _thickness;
            }

            set
            {
                if (_thickness != value)
                {
                    DataObjectImpl.SetValue(this, ThicknessProperty, value, null, ref _thickness);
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
            writer.WriteDouble(ThicknessProperty, _thickness);

            base.WriteValues(writer);

        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 9:
                 
                            if (object.ReferenceEquals(prop, ThicknessProperty))
                            {
                                return Thickness;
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
                case 9:
                  if (object.ReferenceEquals(prop, ThicknessProperty))
                            {
                                Thickness = (double)value;
                                return;
                            } 
                    break;
                default:

                    break;
            }

            base.SetValue(prop, value);
        }
        #endregion

        #region Private Methods
        private void Initialize()
        {
           
            Thickness = 1;
        }
        #endregion
        #endregion //Methods
    }
}

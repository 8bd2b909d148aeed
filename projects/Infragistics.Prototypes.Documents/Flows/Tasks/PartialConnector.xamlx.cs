using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Flows;
using System.CodeDom.Compiler;
using System.IO;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Flows.Tasks
{
    /// <summary>
    /// Represents custom illustration connecting points
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class PartialConnector : DataObject
    {
        #region Public Properties

        /// <summary>
        /// A custom illistration point assigned as a connector source
        /// </summary>
        public Step Source
        {
            get
            {
                return _source;
            }
            set
            {
                if (object.ReferenceEquals(_source, value) == false)
                {
                    DataObjectImpl.SetDataObjectValue(this, SourceProperty, value, null, ref _source);
                }
            }
        }

        /// <summary>
        /// A custom illistration point assigned as a connector target
        /// </summary>
        public Step Target
        {
            get
            {
                return _target;
            }
            set
            {
                if (object.ReferenceEquals(_target, value) == false)
                {
                    DataObjectImpl.SetDataObjectValue(this, TargetProperty, value, null, ref _target);
                }
            }
        }

        /// <summary>
        /// The X placement
        /// </summary>
        public double EndX
        {
            get
            {
                return _endX;
            }
            set
            {
                if (_endX != value)
                {
                    DataObjectImpl.SetValue(this, EndXProperty, value, null, ref _endX);
                }
            }
        }

        /// <summary>
        /// The Y placement
        /// </summary>
        public double EndY
        {
            get
            {
                return _endY;
            }
            set
            {
                if (_endY != value)
                {
                    DataObjectImpl.SetValue(this, EndYProperty, value, null, ref _endY);
                }
            }
        }

        /// <summary>
        /// The starting x position relative  for the connector which allows the end user drag the connector to add a "bend"
        /// </summary>
        public double StartX
        {
            get
            {
                return _startX;
            }
            set
            {
                if (_startX != value)
                {
                    DataObjectImpl.SetValue(this, StartXProperty, value, null, ref _startX);
                }
            }
        }

        /// <summary>
        /// The starting y position relative  for the connector then allows the end user drag the connector to add a "bend"
        /// </summary>
        public double StartY
        {
            get
            {
                return _startY;
            }
            set
            {
                if (_startY != value)
                {
                    DataObjectImpl.SetValue(this, StartYProperty, value, null, ref _startY);
                }
            }
        }

        /// <summary>
        /// Determines if the connector is only visible in the designer, not the preview
        /// </summary>
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    DataObjectImpl.SetValue(this, VisibleProperty, value, null, ref _visible);
                }
            }
        }

        /// <summary>
        /// True if the connector is bidirectional.
        /// </summary>
        public bool Bidirectional
        {
            get
            {
                return _bidirectional;
            }
            set
            {
                if (_bidirectional != value)
                {
                    DataObjectImpl.SetValue(this, BidirectionalProperty, value, null, ref _bidirectional);
                }
            }
        }

        #endregion

        #region Public Fields

        /// <summary>
        /// The data type instance.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Documents.Flows.Tasks", "PartialConnector", DataTypeKind.CompositeType, typeof(PartialConnector), typeof(DataObject), null, t => new PartialConnector(), LoadTypeMembers);

        /// <summary>
        /// A custom illistration point assigned as a connector source
        /// </summary>
        public static readonly DataProperty SourceProperty = DataProperty.Create(DataTypeInstance, "Source", typeof(Step), null);

        /// <summary>
        /// A custom illistration point assigned as a connector target
        /// </summary>
        public static readonly DataProperty TargetProperty = DataProperty.Create(DataTypeInstance, "Target", typeof(Step), null);

        /// <summary>
        /// The X placement
        /// </summary>
        public static readonly DataProperty EndXProperty = DataProperty.Create(DataTypeInstance, "EndX", typeof(double), 0.0);

        /// <summary>
        /// The Y placement
        /// </summary>
        public static readonly DataProperty EndYProperty = DataProperty.Create(DataTypeInstance, "EndY", typeof(double), 0.0);

        /// <summary>
        /// The starting x relative position for the connector which allows the end user drag the connector to add a "bend"
        /// </summary>
        public static readonly DataProperty StartXProperty = DataProperty.Create(DataTypeInstance, "StartX", typeof(double), 0.0);

        /// <summary>
        /// The starting y position relative  for the connector then allows the end user drag the connector to add a "bend"
        /// </summary>
        public static readonly DataProperty StartYProperty = DataProperty.Create(DataTypeInstance, "StartY", typeof(double), 0.0);

        /// <summary>
        /// Determines if the connector is only visible in the designer, not the preview
        /// </summary>
        public static readonly DataProperty VisibleProperty = DataProperty.Create(DataTypeInstance, "Visible", typeof(bool), false);

        /// <summary>
        /// True if the connector is bidirectional.
        /// </summary>
        public static readonly DataProperty BidirectionalProperty = DataProperty.Create(DataTypeInstance, "Bidirectional", typeof(bool), false);

        #endregion

        #region Private Methods

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 8;

            collection.Add(SourceProperty);
            collection.Add(TargetProperty);
            collection.Add(EndXProperty);
            collection.Add(EndYProperty);
            collection.Add(StartXProperty);
            collection.Add(StartYProperty);
            collection.Add(VisibleProperty);
            collection.Add(BidirectionalProperty);
        }

        #endregion

        #region Overridden Members

        /// <summary>
        /// Gets an instance that represents the type information for objects of this type.
        /// </summary>
        /// <returns>Data type instance.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Writes the values.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(SourceProperty, _source);
            writer.WriteDataObject(TargetProperty, _target);
            writer.WriteDouble(EndXProperty, _endX);
            writer.WriteDouble(EndYProperty, _endY);
            writer.WriteDouble(StartXProperty, _startX);
            writer.WriteDouble(StartYProperty, _startY);
            writer.WriteBool(VisibleProperty, _visible);
            writer.WriteBool(BidirectionalProperty, _bidirectional);
            base.WriteValues(writer);
        }

        /// <summary>
        /// Returns a value of the specified property.
        /// </summary>
        /// <param name="prop">Property whose value should be returned.</param>
        /// <param name="createDefaultInstance">Determines whether property should create default value if the value is not assigned.</param>
        /// <returns>The value of the specified property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == EndXProperty)
                    {
                        return this.EndX;
                    }
                    else if (prop == EndYProperty)
                    {
                        return this.EndY;
                    }
                    break;
                case 6:
                    if (prop == SourceProperty)
                    {
                        return this.Source;
                    }
                    else if (prop == TargetProperty)
                    {
                        return this.Target;
                    }
                    else if (prop == StartXProperty)
                    {
                        return this.StartX;
                    }
                    else if (prop == StartYProperty)
                    {
                        return this.StartY;
                    }
                    break;
                case 7:
                    if (prop == VisibleProperty)
                    {
                        return this.Visible;
                    }
                    break;
                case 13:
                    if (prop == BidirectionalProperty)
                    {
                        return this.Bidirectional;
                    }
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of the specified property.
        /// </summary>
        /// <param name="prop">Property whose value should be set.</param>
        /// <param name="value">Value to set.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == EndXProperty)
                    {
                        this.EndX = (double)value;
                        return;
                    }
                    else if (prop == EndYProperty)
                    {
                        this.EndY = (double)value;
                        return;
                    }
                    break;
                case 6:
                    if (prop == SourceProperty)
                    {
                        this.Source = (Step)value;
                        return;
                    }
                    else if (prop == TargetProperty)
                    {
                        this.Target = (Step)value;
                        return;
                    }
                    else if (prop == StartXProperty)
                    {
                        this.StartX = (double)value;
                        return;
                    }
                    else if (prop == StartYProperty)
                    {
                        this.StartY = (double)value;
                        return;
                    }
                    break;
                case 7:
                    if (prop == VisibleProperty)
                    {
                        this.Visible = (bool)value;
                        return;
                    }
                    break;
                case 13:
                    if (prop == BidirectionalProperty)
                    {
                        this.Bidirectional = (bool)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }

        #endregion

        #region Private Members

        private Step _source;
        private Step _target;
        private double _endX;
        private double _endY;
        private double _startX;
        private double _startY;
        private bool _visible;
        private bool _bidirectional;
        #endregion
    }
}

namespace Infragistics.Prototypes.Model.Views.Interactions { 
    using System; 
    using System.CodeDom.Compiler; 
    using Infragistics.Models.Data; 
    using Infragistics.Models.Data.Serialization; 
    using System.IO; 
    using System.Linq; 
    using System.ComponentModel;
    using Infragistics.Models.Data.Bindings.Evaluation;
    

    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public  class KeyFrame : Infragistics.Prototypes.Model.Views.ViewElement
    {
        #region Static Fields
        
        /// <summary>
        /// Meta data for the KeyFrame.
        /// </summary>
        public static readonly DataType DataTypeInstance;
        /// <summary>
        /// Meta data for the Scene property.
        /// </summary>
        public static readonly DataProperty SceneProperty;
        /// <summary>
        /// Meta data for the Operations property.
        /// </summary>
        public static readonly DataProperty OperationsProperty;
        /// <summary>
        /// Meta data for the ResizedGroups property.
        /// </summary>
        public static readonly DataProperty ResizedGroupsProperty;
        /// <summary>
        /// Meta data for the Duration property.
        /// </summary>
        public static readonly DataProperty DurationProperty;
        /// <summary>
        /// Meta data for the Start property.
        /// </summary>
        public static readonly DataProperty StartProperty;
        /// <summary>
        /// Meta data for the End property.
        /// </summary>
        public static readonly DataProperty EndProperty;
        #endregion
        #region Fields 
        
        /// <summary>
        /// The storage for the Scene property.
        /// </summary>
        private Scene _scene;
        /// <summary>
        /// The storage for the Operations property.
        /// </summary>
        private DataCollection<Infragistics.Prototypes.Model.Views.Operations.Operation> _operations;
        /// <summary>
        /// The storage for the ResizedGroups property.
        /// </summary>
        private DataCollection<string> _resizedGroups;
        /// <summary>
        /// The storage for the Duration property.
        /// </summary>
        private int _duration;
        private DataPropertyExpression<KeyFrame, int> _start;
        private DataPropertyExpression<KeyFrame, int> _end;
        private int _startTime;
        #endregion
        #region DataType
        
        static KeyFrame()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Interactions", "KeyFrame", DataTypeKind.Entity, typeof(KeyFrame), typeof(Infragistics.Prototypes.Model.Views.ViewElement), null, (t) => { return new KeyFrame(); }, LoadTypeMembers);

            
            SceneProperty = DataProperty.Create(DataTypeInstance, "Scene", typeof(Scene), null, DataPropertyFlags.Parent | DataPropertyFlags.None | DataPropertyFlags.Serializable);
            OperationsProperty = DataProperty.Create(DataTypeInstance, "Operations", typeof(DataCollection<Infragistics.Prototypes.Model.Views.Operations.Operation>));
            ResizedGroupsProperty = DataProperty.Create(DataTypeInstance, "ResizedGroups", typeof(DataCollection<string>));
            DurationProperty = DataProperty.Create(DataTypeInstance, "Duration", typeof(int), 0);
            StartProperty = DataProperty.Create(DataTypeInstance, "Start", typeof(int), 0, DataPropertyFlags.ReadOnly | DataPropertyFlags.None | DataPropertyFlags.Serializable);
            EndProperty = DataProperty.Create(DataTypeInstance, "End", typeof(int), 0, DataPropertyFlags.ReadOnly | DataPropertyFlags.None | DataPropertyFlags.Serializable);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            SerializationMetadata serializationMetadata1 = new SerializationMetadata();
            serializationMetadata1.Content = KeyFrame.OperationsProperty;
            DataObjectImpl.AddMetadata(DataTypeInstance, serializationMetadata1);
        }

        public KeyFrame()
        {
            Initialize();
            OnInitialized();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 6;
            collection.Add(SceneProperty);
            collection.Add(OperationsProperty);
            collection.Add(ResizedGroupsProperty);
            collection.Add(DurationProperty);
            collection.Add(StartProperty);
            collection.Add(EndProperty);
        }

        /// <summary>
        /// The DataType for this data type.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Writes the properties.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(KeyFrame.SceneProperty, _scene);
            writer.WriteCollection(KeyFrame.OperationsProperty, _operations);
            writer.WriteCollection(KeyFrame.ResizedGroupsProperty, _resizedGroups);
            writer.WriteInt(KeyFrame.DurationProperty, _duration);
            base.WriteValues(writer);
        }

        /// <summary>
        /// Gets the value of the specified property.
        /// </summary>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 3:
                    if ((prop == KeyFrame.EndProperty))
                    {
                        return this.End;
                    }
                    break;
                case 5:
                    if ((prop == KeyFrame.SceneProperty))
                    {
                        return this.Scene;
                    }
                    if ((prop == KeyFrame.StartProperty))
                    {
                        return this.Start;
                    }
                    break;
                case 8:
                    if ((prop == KeyFrame.DurationProperty))
                    {
                        return this.Duration;
                    }
                    break;
                case 10:
                    if ((prop == KeyFrame.OperationsProperty))
                    {
                        return this.Operations;
                    }
                    break;
                case 13:
                    if ((prop == KeyFrame.ResizedGroupsProperty))
                    {
                        return this.ResizedGroups;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        
        /// <summary>
        /// Sets the value of the specified property.
        /// </summary>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 3:
                    if ((prop == KeyFrame.EndProperty))
                    {
                        DataObjectImpl.ThrowCannotSetCalculatedProperty("End");
                    }
                    break;
                case 5:
                    if ((prop == KeyFrame.SceneProperty))
                    {
                        DataObjectImpl.ThrowCannotSetParentProperty("Scene");
                    }
                    if ((prop == KeyFrame.StartProperty))
                    {
                        DataObjectImpl.ThrowCannotSetCalculatedProperty("Start");
                    }
                    break;
                case 8:
                    if ((prop == KeyFrame.DurationProperty))
                    {
                        this.Duration = (int)value;
                        return;
                    }
                    break;
                case 10:
                    if ((prop == KeyFrame.OperationsProperty))
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Operations");
                    }
                    break;
                case 13:
                    if ((prop == KeyFrame.ResizedGroupsProperty))
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("ResizedGroups");
                    }
                    break;
            }

            base.SetValue(prop, value);
        }
        #endregion

        #region Parent
        
        /// <summary>
        /// Sets the parent of this data object.
        /// </summary>
        protected override void SetParent(DataObject parent, DataProperty property)
        {
            Scene _theSceneParent = parent as Scene;
            
            
            if ((_theSceneParent != null))
            {
                // if we're already parented onto something else then we can't be reparented
                if ((this._scene == null))
                {
                    Scene old = _scene;
                    if ((old != _theSceneParent))
                    {

                        DataObjectImpl.SetValue(this, KeyFrame.SceneProperty, _theSceneParent, ref _scene);

                    }
                }
                else
                {
                    DataObjectImpl.ThrowObjectAlreadyHasAParent("Scene");
                }

            }
            
            base.SetParent(parent, property);
        }
        
        /// <summary>
        /// Unsets the specified parent from this data object.
        /// </summary>
        protected override void UnsetParent(DataObject parent)
        {
            if ((parent == _scene))
            {
                Scene old = _scene;
                if ((old != null))
                {
                    DataObjectImpl.SetValue(this, KeyFrame.SceneProperty, null, ref _scene);
                }
            }
            
            base.UnsetParent(parent);
        }
        #endregion
        #region Initialization
        
        private void Initialize()
        {
            _start = new DataPropertyExpression<KeyFrame, int>(this, KeyFrame.StartProperty, (o, e) => { return GetStart(); });
            _end = new DataPropertyExpression<KeyFrame, int>(this, KeyFrame.EndProperty, (o, e) => { return e.RegisterDependency(o, "Start").Start + e.RegisterDependency(o, "Duration").Duration; });
        }
        #endregion
        #region Properties
        
        public Scene Scene
        {
            get
            {
                return _scene;
            }
        }
        
        public DataCollection<Infragistics.Prototypes.Model.Views.Operations.Operation> Operations
        {
            get
            {
                if ((_operations == null))
                {
                    _operations = new DataCollection<Infragistics.Prototypes.Model.Views.Operations.Operation>(this, KeyFrame.OperationsProperty);
                    DataObjectImpl.NotifyCollectionCreated(this, KeyFrame.OperationsProperty, _operations);
                }
                return _operations;
            }
        }
        
        public DataCollection<string> ResizedGroups
        {
            get
            {
                if ((_resizedGroups == null))
                {
                    _resizedGroups = new DataCollection<string>(this, KeyFrame.ResizedGroupsProperty);
                    DataObjectImpl.NotifyCollectionCreated(this, KeyFrame.ResizedGroupsProperty, _resizedGroups);
                }
                return _resizedGroups;
            }
        }
        internal bool NotifyStartChanged(int offset)
        {
            if( _startTime == -1)
            {
                UpdateStart();
                _start.Update();
                return true;
            }

            _startTime += offset;
            _start.Update();
            return false;
        }

        private int GetStart()
        {
            if (_startTime == -1)
                UpdateStart();

            return _startTime;
        }

        private void UpdateStart()
        {
            int time = 0;
            for (int i = 0; i < Scene.KeyFrames.Count; i++)
            {
                var frame = Scene.KeyFrames[i];
                frame._startTime = time;
                if (frame.Duration == 0)
                {
                    int maxTime = 0;
                    for (int j = 0; j < frame.Operations.Count; j++)
                    {
                        var op = frame.Operations[j];
                        maxTime = Math.Max(maxTime, op.StartTimeMilliseconds + op.Duration);
                    }
                    time += maxTime;
                }
                else
                {
                    time += frame.Duration;
                }
            }
        }
        
        private void OnInitialized()
        {
            _startTime = -1;
        }

        public int Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                if ((this._duration != value))
                {

                    DataObjectImpl.SetValue(this, KeyFrame.DurationProperty, value, ref _duration);

                }
            }
        }

        public int Index 
        {
            get { return Scene.KeyFrames.IndexOf(this); }
        }
        
        public int Start
        {
            get
            {
                return _start.Evaluate();
            }
        }
        
        public int End
        {
            get
            {
                return _end.Evaluate();
            }
        }
        #endregion
    }
}

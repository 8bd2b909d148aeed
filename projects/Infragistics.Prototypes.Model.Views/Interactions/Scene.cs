namespace Infragistics.Prototypes.Model.Views.Interactions { 
    using System; 
    using System.CodeDom.Compiler; 
    using Infragistics.Models.Data; 
    using Infragistics.Models.Data.Serialization; 
    using System.Collections.Generic; 
    using System.IO; 
    using System.Linq; 

    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public  class Scene : Infragistics.Prototypes.Model.Views.ViewElement, IScene
    {
        #region Static Fields
        
        /// <summary>
        /// Meta data for the Scene.
        /// </summary>
        public static readonly DataType DataTypeInstance;
        /// <summary>
        /// Meta data for the Title property.
        /// </summary>
        public static readonly DataProperty TitleProperty;
        /// <summary>
        /// Meta data for the StateGroup property.
        /// </summary>
        public static readonly DataProperty StateGroupProperty;
        /// <summary>
        /// Meta data for the KeyFrames property.
        /// </summary>
        public static readonly DataProperty KeyFramesProperty;
        /// <summary>
        /// Meta data for the ParentScene property.
        /// </summary>
        public static readonly DataProperty ParentSceneProperty;
        /// <summary>
        /// Meta data for the BasedOn property.
        /// </summary>
        public static readonly DataProperty BasedOnProperty;
        /// <summary>
        /// Meta data for the IsApply property.
        /// </summary>
        public static readonly DataProperty IsApplyProperty;
        /// <summary>
        /// Meta data for the Created property.
        /// </summary>
        public static readonly DataProperty CreatedProperty;
        #endregion
        #region Fields 
        
        /// <summary>
        /// The storage for the Title property.
        /// </summary>
        private string _title;
        /// <summary>
        /// The storage for the StateGroup property.
        /// </summary>
        private string _stateGroup;
        /// <summary>
        /// The storage for the KeyFrames property.
        /// </summary>
        private DataCollection<KeyFrame> _keyFrames;
        /// <summary>
        /// The storage for the ParentScene property.
        /// </summary>
        private string _parentScene;
        /// <summary>
        /// The storage for the BasedOn property.
        /// </summary>
        private string _basedOn;
        /// <summary>
        /// The storage for the IsApply property.
        /// </summary>
        private bool _isApply;
        /// <summary>
        /// The storage for the Created property.
        /// </summary>
        private DateTime _created;
        #endregion
        #region DataType
        
        static Scene()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Interactions", "Scene", DataTypeKind.Entity, typeof(Scene), typeof(Infragistics.Prototypes.Model.Views.ViewElement), null, (t) => { return new Scene(); }, LoadTypeMembers);

            
            TitleProperty = DataProperty.Create(DataTypeInstance, "Title", typeof(string), String.Empty);
            StateGroupProperty = DataProperty.Create(DataTypeInstance, "StateGroup", typeof(string), String.Empty);
            KeyFramesProperty = DataProperty.Create(DataTypeInstance, "KeyFrames", typeof(DataCollection<KeyFrame>));
            ParentSceneProperty = DataProperty.Create(DataTypeInstance, "ParentScene", typeof(string), String.Empty);
            BasedOnProperty = DataProperty.Create(DataTypeInstance, "BasedOn", typeof(string), String.Empty);
            IsApplyProperty = DataProperty.Create(DataTypeInstance, "IsApply", typeof(bool), false);
            CreatedProperty = DataProperty.Create(DataTypeInstance, "Created", typeof(DateTime), DateTime.MinValue);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            SerializationMetadata serializationMetadata1 = new SerializationMetadata();
            serializationMetadata1.Content = Scene.KeyFramesProperty;
            DataObjectImpl.AddMetadata(DataTypeInstance, serializationMetadata1);
        }

        public Scene()
        {
            Initialize();
            OnInitialized();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 7;
            collection.Add(TitleProperty);
            collection.Add(StateGroupProperty);
            collection.Add(KeyFramesProperty);
            collection.Add(ParentSceneProperty);
            collection.Add(BasedOnProperty);
            collection.Add(IsApplyProperty);
            collection.Add(CreatedProperty);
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
            writer.WriteString(Scene.TitleProperty, _title);
            writer.WriteString(Scene.StateGroupProperty, _stateGroup);
            writer.WriteCollection(Scene.KeyFramesProperty, _keyFrames);
            writer.WriteString(Scene.ParentSceneProperty, _parentScene);
            writer.WriteString(Scene.BasedOnProperty, _basedOn);
            writer.WriteBool(Scene.IsApplyProperty, _isApply);
            writer.WriteDateTime(Scene.CreatedProperty, _created);
            base.WriteValues(writer);
        }

        /// <summary>
        /// Gets the value of the specified property.
        /// </summary>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if ((prop == Scene.TitleProperty))
                    {
                        return this.Title;
                    }
                    break;
                case 7:
                    if ((prop == Scene.BasedOnProperty))
                    {
                        return this.BasedOn;
                    }
                    if ((prop == Scene.IsApplyProperty))
                    {
                        return this.IsApply;
                    }
                    if ((prop == Scene.CreatedProperty))
                    {
                        return this.Created;
                    }
                    break;
                case 9:
                    if ((prop == Scene.KeyFramesProperty))
                    {
                        return this.KeyFrames;
                    }
                    break;
                case 10:
                    if ((prop == Scene.StateGroupProperty))
                    {
                        return this.StateGroup;
                    }
                    break;
                case 11:
                    if ((prop == Scene.ParentSceneProperty))
                    {
                        return this.ParentScene;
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
                case 5:
                    if ((prop == Scene.TitleProperty))
                    {
                        this.Title = (string)value;
                        return;
                    }
                    break;
                case 7:
                    if ((prop == Scene.BasedOnProperty))
                    {
                        this.BasedOn = (string)value;
                        return;
                    }
                    if ((prop == Scene.IsApplyProperty))
                    {
                        this.IsApply = (bool)value;
                        return;
                    }
                    if ((prop == Scene.CreatedProperty))
                    {
                        this.Created = (DateTime)value;
                        return;
                    }
                    break;
                case 9:
                    if ((prop == Scene.KeyFramesProperty))
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("KeyFrames");
                    }
                    break;
                case 10:
                    if ((prop == Scene.StateGroupProperty))
                    {
                        this.StateGroup = (string)value;
                        return;
                    }
                    break;
                case 11:
                    if ((prop == Scene.ParentSceneProperty))
                    {
                        this.ParentScene = (string)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }
        #endregion

        public System.Collections.Generic.IEnumerable<Infragistics.Prototypes.Model.Views.Operations.Operation> Operations
        {
            get { return KeyFrames.SelectMany(keyFrame => keyFrame.Operations); }
        }

        #region Initialization
        
        private void Initialize()
        {
            this.Title = String.Empty;
            this.StateGroup = String.Empty;
            this.ParentScene = String.Empty;
            this.BasedOn = String.Empty;
        }
        #endregion
        #region Properties
        
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if ((this._title != value))
                {
                    DataObjectImpl.ValidateStringValue(value, "Title");

                    DataObjectImpl.SetValue(this, Scene.TitleProperty, value, ref _title);

                }
            }
        }
        
        public string StateGroup
        {
            get
            {
                return _stateGroup;
            }
            set
            {
                if ((this._stateGroup != value))
                {
                    DataObjectImpl.ValidateStringValue(value, "StateGroup");

                    DataObjectImpl.SetValue(this, Scene.StateGroupProperty, value, ref _stateGroup);

                }
            }
        }
        
        public DataCollection<KeyFrame> KeyFrames
        {
            get
            {
                if ((_keyFrames == null))
                {
                    _keyFrames = new DataCollection<KeyFrame>(this, Scene.KeyFramesProperty);
                    DataObjectImpl.NotifyCollectionCreated(this, Scene.KeyFramesProperty, _keyFrames);
                }
                return _keyFrames;
            }
        }

        private void OnInitialized()
        {
            KeyFrames.CollectionChanged += OnKeyFrameCollectionChanged;
            Created = new DateTime(0);
        }

        private void OnKeyFrameCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            if (e.NewItems.Length > 0)
            {
                int totalDuration = 0;
                for (int i = 0; i < e.NewItems.Length; i++)
                {
                    var keyFrame = ((KeyFrame)e.NewItems[i]);
                    keyFrame.PropertyChanged += OnKeyFramePropertyChanged;
                    totalDuration += keyFrame.Duration;
                }

                NotifyStartChanged(e.NewStartingIndex + e.NewItems.Length, totalDuration);
            }

            if (e.OldItems.Length > 0)
            {
                int totalDuration = 0;
                for (int i = 0; i < e.OldItems.Length; i++)
                {
                    var keyFrame = ((KeyFrame)e.OldItems[i]);
                    keyFrame.PropertyChanged -= OnKeyFramePropertyChanged;
                    totalDuration += keyFrame.Duration;
                }

                NotifyStartChanged(e.OldStartingIndex, -totalDuration);
            }
        }

        private void OnKeyFramePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == KeyFrame.DurationProperty)
            {
                var keyFrame = (KeyFrame)sender;
                int index = KeyFrames.IndexOf(keyFrame);
                int offset = (int)e.NewValue - (int)e.OldValue;
                NotifyStartChanged(index + 1, offset);
            }
        }

        private void NotifyStartChanged(int index, int offset)
        {
            for (int i = index; i < KeyFrames.Count; i++)
            {
                if (KeyFrames[i].NotifyStartChanged(offset))
                    break;
            }
        }

        ViewElement IScene.Owner
        {
            get { return this.ParentElement; }
        }

        public string ParentScene
        {
            get
            {
                return _parentScene;
            }
            set
            {
                if ((this._parentScene != value))
                {
                    DataObjectImpl.ValidateStringValue(value, "ParentScene");

                    DataObjectImpl.SetValue(this, Scene.ParentSceneProperty, value, ref _parentScene);

                }
            }
        }

        public string BasedOnScene 
        {
            get { return string.IsNullOrEmpty(BasedOn) ? ParentScene : BasedOn; }
        }

        public bool IsRootScene
        {
            get { return string.IsNullOrEmpty(ParentScene); }
        }
        
        public string BasedOn
        {
            get
            {
                return _basedOn;
            }
            set
            {
                if ((this._basedOn != value))
                {
                    DataObjectImpl.ValidateStringValue(value, "BasedOn");

                    DataObjectImpl.SetValue(this, Scene.BasedOnProperty, value, ref _basedOn);

                }
            }
        }
        
        public bool IsApply
        {
            get
            {
                return _isApply;
            }
            set
            {
                if ((this._isApply != value))
                {

                    DataObjectImpl.SetValue(this, Scene.IsApplyProperty, value, ref _isApply);

                }
            }
        }
        
        public DateTime Created
        {
            get
            {
                return _created;
            }
            set
            {
                if ((this._created != value))
                {

                    DataObjectImpl.SetValue(this, Scene.CreatedProperty, value, ref _created);

                }
            }
        }

        public bool IsExclusive
        {
            get { return !string.IsNullOrEmpty(StateGroup); }
        }
        #endregion

        public override string ToString()
        {
            return "Scene '" + Title + "'" + (string.IsNullOrEmpty(StateGroup) ? string.Empty : " group: " + StateGroup) + " (" + Id + ")";
        }
    }
}

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Data.Commands;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    #region Command

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract partial class Command
    {
        public static readonly DataType DataTypeInstance = new DataType
        (
            "Infragistics.Prototypes.Model.Views.Data.Commands",
            "Command",
            DataTypeKind.Class,
            typeof(Command),
            typeof(ViewElement),
            null,
            DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers,
            null
        );

        public static readonly DataProperty CreatedProperty = DataProperty.Create(DataTypeInstance, "Created", typeof(System.DateTime), System.DateTime.MinValue, DataPropertyFlags.Default);

        DateTime _created;

        [DebuggerNonUserCode]
        public Command()
        {
            OnInitialized();
        }

        partial void OnInitialized();

        [DebuggerNonUserCode]
        public DateTime Created
        {
            get { return _created; }
            set
            {
                if (_created != value)
                    this.SetValue(CreatedProperty, value, null, ref _created);
            }
        }

        [DebuggerNonUserCode]
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;

            collection.Add(CreatedProperty);
        }

        [DebuggerNonUserCode]
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        [DebuggerNonUserCode]
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDateTime(CreatedProperty, _created);

            base.WriteValues(writer);
        }

        [DebuggerNonUserCode]
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == CreatedProperty) return this.Created;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        [DebuggerNonUserCode]
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == CreatedProperty) { this.Created = (System.DateTime)value; return; }
                    break;
            }

            base.SetValue(prop, value);
        }
    }

    #endregion // Command

    #region CommandBack

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class CommandBack : Command
    {
        public static readonly DataType DataTypeInstance = new DataType
        (
            "Infragistics.Prototypes.Model.Views.Data.Commands",
            "CommandBack",
            DataTypeKind.Class,
            typeof(CommandBack),
            typeof(Command),
            null,
            (t) => { return new CommandBack(); }, null,
            null
        );

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return "Back";
        }

        [DebuggerNonUserCode]
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }

    #endregion // CommandBack

    #region CommandClose

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class CommandClose : Command
    {
        public static readonly DataType DataTypeInstance = new DataType
        (
            "Infragistics.Prototypes.Model.Views.Data.Commands",
            "CommandClose",
            DataTypeKind.Class,
            typeof(CommandClose),
            typeof(Command),
            null,
            (t) => { return new CommandClose(); }, null,
            null
        );

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return "Close";
        }

        [DebuggerNonUserCode]
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }

    #endregion // CommandClose

    #region CommandOpenUrl

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class CommandOpenUrl : Command
    {
        public static readonly DataType DataTypeInstance = new DataType
        (
            "Infragistics.Prototypes.Model.Views.Data.Commands",
            "CommandOpenUrl",
            DataTypeKind.Class,
            typeof(CommandOpenUrl),
            typeof(Command),
            null,
            (t) => { return new CommandOpenUrl(); }, LoadTypeMembers,
            null
        );

        public static readonly DataProperty UrlProperty = DataProperty.Create(DataTypeInstance, "Url", typeof(System.String), (System.String)string.Empty, DataPropertyFlags.Default);

        String _url;

        [DebuggerNonUserCode]
        public CommandOpenUrl()
        {
            Initialize();
        }

        [DebuggerNonUserCode]
        private void Initialize()
        {
            this.Url = string.Empty;
        }

        [DebuggerNonUserCode]
        public String Url
        {
            get { return _url; }
            set
            {
                if (_url != value)
                { DataObjectImpl.ValidateStringValue(value, "Url"); this.SetValue(UrlProperty, value, null, ref _url); }
            }
        }

        [DebuggerNonUserCode]
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;

            collection.Add(UrlProperty);
        }

        [DebuggerNonUserCode]
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        [DebuggerNonUserCode]
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(UrlProperty, _url);

            base.WriteValues(writer);
        }

        [DebuggerNonUserCode]
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 3:
                    if (prop == UrlProperty) return this.Url;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        [DebuggerNonUserCode]
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 3:
                    if (prop == UrlProperty) { this.Url = (System.String)value; return; }
                    break;
            }

            base.SetValue(prop, value);
        }
    }

    #endregion // CommandOpenUrl

    #region DirectionDataType

    /// <summary>
    /// Describes Direction values
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static partial class DirectionDataType
    {
        /// <summary>
        /// The Direction Enum DataType instance
        /// </summary>
        public static readonly DataEnumType Instance = new DataEnumType
        (
            "Infragistics.Prototypes.Model.Views.Data.Commands",
            "Direction",
            typeof(Direction),
            (t) => { return Direction.None; }, 
            false
        );

        static DirectionDataType()
        {
            Instance.Values.Capacity = 5;

            Instance.Values.Add(new DataEnumValue("None", (int)Direction.None));
            Instance.Values.Add(new DataEnumValue("Left", (int)Direction.Left));
            Instance.Values.Add(new DataEnumValue("Right", (int)Direction.Right));
            Instance.Values.Add(new DataEnumValue("Up", (int)Direction.Up));
            Instance.Values.Add(new DataEnumValue("Down", (int)Direction.Down));
        }
    }

    #endregion // DirectionDataType

    #region NavigateTransition

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class NavigateTransition : DataObject
    {
        public static readonly DataType DataTypeInstance = new DataType
        (
            "Infragistics.Prototypes.Model.Views.Data.Commands",
            "NavigateTransition",
            DataTypeKind.Class,
            typeof(NavigateTransition),
            typeof(DataObject),
            null,
            (t) => { return new NavigateTransition(); }, LoadTypeMembers,
            null
        );

        public static readonly DataProperty TypeProperty = DataProperty.Create(DataTypeInstance, "Type", NavigateTransitionTypeDataType.Instance, NavigateTransitionType.None, DataPropertyFlags.Default);
        public static readonly DataProperty DurationProperty = DataProperty.Create(DataTypeInstance, "Duration", typeof(System.Double), 0.0, DataPropertyFlags.Default);
        public static readonly DataProperty DirectionProperty = DataProperty.Create(DataTypeInstance, "Direction", DirectionDataType.Instance, Direction.Left, DataPropertyFlags.Default);

        NavigateTransitionType _type;
        Double _duration;
        Direction _direction;

        [DebuggerNonUserCode]
        public NavigateTransition()
        {
            Initialize();
        }

        [DebuggerNonUserCode]
        private void Initialize()
        {
            this.Type = NavigateTransitionType.None;
            this.Direction = Direction.Left;
        }

        [DebuggerNonUserCode]
        public NavigateTransitionType Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                    this.SetValue(TypeProperty, value, null, ref _type);
            }
        }

        [DebuggerNonUserCode]
        public Double Duration
        {
            get { return _duration; }
            set
            {
                if (_duration != value)
                    this.SetValue(DurationProperty, value, null, ref _duration);
            }
        }

        [DebuggerNonUserCode]
        public Direction Direction
        {
            get { return _direction; }
            set
            {
                if (_direction != value)
                    this.SetValue(DirectionProperty, value, null, ref _direction);
            }
        }

        [DebuggerNonUserCode]
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;

            collection.Add(TypeProperty);
            collection.Add(DurationProperty);
            collection.Add(DirectionProperty);
        }

        [DebuggerNonUserCode]
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        [DebuggerNonUserCode]
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(TypeProperty, this._type);
            writer.WriteDouble(DurationProperty, _duration);
            writer.WriteObject(DirectionProperty, this._direction);

            base.WriteValues(writer);
        }

        [DebuggerNonUserCode]
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == TypeProperty) return this.Type;
                    break;
                case 8:
                    if (prop == DurationProperty) return this.Duration;
                    break;
                case 9:
                    if (prop == DirectionProperty) return this.Direction;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        [DebuggerNonUserCode]
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == TypeProperty) { this.Type = (NavigateTransitionType)value; return; }
                    break;
                case 8:
                    if (prop == DurationProperty) { this.Duration = (System.Double)value; return; }
                    break;
                case 9:
                    if (prop == DirectionProperty) { this.Direction = (Direction)value; return; }
                    break;
            }

            base.SetValue(prop, value);
        }
    }

    #endregion // NavigateTransition

    #region NavigateTransitionTypeDataType

    /// <summary>
    /// Defines transition types
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static partial class NavigateTransitionTypeDataType
    {
        /// <summary>
        /// The NavigateTransitionType Enum DataType instance
        /// </summary>
        public static readonly DataEnumType Instance = new DataEnumType
        (
            "Infragistics.Prototypes.Model.Views.Data.Commands",
            "NavigateTransitionType",
            typeof(NavigateTransitionType),
            (t) => { return NavigateTransitionType.None; }, 
            false
        );

        static NavigateTransitionTypeDataType()
        {
            Instance.Values.Capacity = 5;

            Instance.Values.Add(new DataEnumValue("None", (int)NavigateTransitionType.None));
            Instance.Values.Add(new DataEnumValue("Push", (int)NavigateTransitionType.Push));
            Instance.Values.Add(new DataEnumValue("Slide", (int)NavigateTransitionType.Slide));
            Instance.Values.Add(new DataEnumValue("Flip", (int)NavigateTransitionType.Flip));
            Instance.Values.Add(new DataEnumValue("Crossfade", (int)NavigateTransitionType.Crossfade));
        }
    }

    #endregion // NavigateTransitionTypeDataType
}

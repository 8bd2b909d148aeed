namespace Infragistics.Prototypes.Model {
    using System;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class EmbeddedObjectInfo : DataObject {
        
        private String _url;
        
        private String _thumbnailUrl;
        
        private double _width;
        
        private double _height;
        
        private String _type;
        
        private bool _hasEmbeddingHtml;
        
        public double HeightToWidthRatio {
            get {
                return Height / Width;
            }
        }
        
        public bool IsValidVideo() {
            return this.Type == "video" && this.HasEmbeddingHtml;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddedObjectInfo"/> class.
        /// </summary>
        public EmbeddedObjectInfo() {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
            collection.Capacity = 6;
            collection.Add(UrlProperty);
            collection.Add(ThumbnailUrlProperty);
            collection.Add(WidthProperty);
            collection.Add(HeightProperty);
            collection.Add(TypeProperty);
            collection.Add(HasEmbeddingHtmlProperty);
        }
        
        /// <summary>
        /// Gets the type of this <see cref="DataObject"/>.
        /// </summary>
        /// <returns>the type of this <see cref="DataObject"/></returns>
        public override DataType GetDataType() {
            return DataTypeInstance;
        }
        
        /// <summary>
        /// Writes property values during a serialization operation.
        /// </summary>
        /// <param name="writer"><see cref="IDataPropertyWriter"/> into which the values should be written.</param>
        protected override void WriteValues(IDataPropertyWriter writer) {
            writer.WriteString(UrlProperty, this._url);
            writer.WriteString(ThumbnailUrlProperty, this._thumbnailUrl);
            writer.WriteDouble(WidthProperty, this._width);
            writer.WriteDouble(HeightProperty, this._height);
            writer.WriteString(TypeProperty, this._type);
            writer.WriteBool(HasEmbeddingHtmlProperty, this._hasEmbeddingHtml);
            base.WriteValues(writer);
        }
        
        // Gets a property value.
        protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
            switch (prop.Name.Length) {
                case 3:
                    if((prop == UrlProperty)) {
                        return this.Url;
                    }
                    break;
                case 4:
                    if((prop == TypeProperty)) {
                        return this.Type;
                    }
                    break;
                case 5:
                    if((prop == WidthProperty)) {
                        return this.Width;
                    }
                    break;
                case 6:
                    if((prop == HeightProperty)) {
                        return this.Height;
                    }
                    break;
                case 12:
                    if((prop == ThumbnailUrlProperty)) {
                        return this.ThumbnailUrl;
                    }
                    break;
                case 16:
                    if((prop == HasEmbeddingHtmlProperty)) {
                        return this.HasEmbeddingHtml;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        // Sets a property value.
        protected override void SetValue(DataProperty prop, object value) {
            switch (prop.Name.Length) {
                case 3:
                    if((prop == UrlProperty)) {
                        this.Url = ((String)(value));
                        return;
                    }
                    break;
                case 4:
                    if((prop == TypeProperty)) {
                        this.Type = ((String)(value));
                        return;
                    }
                    break;
                case 5:
                    if((prop == WidthProperty)) {
                        this.Width = ((double)(value));
                        return;
                    }
                    break;
                case 6:
                    if((prop == HeightProperty)) {
                        this.Height = ((double)(value));
                        return;
                    }
                    break;
                case 12:
                    if((prop == ThumbnailUrlProperty)) {
                        this.ThumbnailUrl = ((String)(value));
                        return;
                    }
                    break;
                case 16:
                    if((prop == HasEmbeddingHtmlProperty)) {
                        this.HasEmbeddingHtml = ((bool)(value));
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
        
        private void Initialize() {
            this.Url = String.Empty;
            this.Width = double.NaN;
            this.Height = double.NaN;
        }
        
        public String Url {
            get {
                return this._url;
            }
            set {
                // Equality Test
                if((this._url != value)) {
                    Infragistics.Models.Data.DataObjectImpl.ValidateStringValue(value, "Url");
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, UrlProperty, value, ((Action<String, String>)(null)), ref this._url);
                }
            }
        }
        
        public String ThumbnailUrl {
            get {
                return this._thumbnailUrl;
            }
            set {
                // Equality Test
                if((this._thumbnailUrl != value)) {
                    Infragistics.Models.Data.DataObjectImpl.ValidateStringValue(value, "ThumbnailUrl");
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, ThumbnailUrlProperty, value, ((Action<String, String>)(null)), ref this._thumbnailUrl);
                }
            }
        }
        
        public double Width {
            get {
                return this._width;
            }
            set {
                // Equality Test
                if((this._width != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, WidthProperty, value, ((Action<double, double>)(null)), ref this._width);
                }
            }
        }
        
        public double Height {
            get {
                return this._height;
            }
            set {
                // Equality Test
                if((this._height != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, HeightProperty, value, ((Action<double, double>)(null)), ref this._height);
                }
            }
        }
        
        public String Type {
            get {
                return this._type;
            }
            set {
                // Equality Test
                if((this._type != value)) {
                    Infragistics.Models.Data.DataObjectImpl.ValidateStringValue(value, "Type");
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, TypeProperty, value, ((Action<String, String>)(null)), ref this._type);
                }
            }
        }
        
        public bool HasEmbeddingHtml {
            get {
                return this._hasEmbeddingHtml;
            }
            set {
                // Equality Test
                if((this._hasEmbeddingHtml != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, HasEmbeddingHtmlProperty, value, ((Action<bool, bool>)(null)), ref this._hasEmbeddingHtml);
                }
            }
        }
        
        // All members in the same order they are declared in the data type as source code
        
        /// <summary>
        /// Identifies the <see cref="DataType"/> of this <see cref="EmbeddedObjectInfo"/>.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model", "EmbeddedObjectInfo", DataTypeKind.Object, typeof(EmbeddedObjectInfo), typeof(DataObject), null, new Func<DataType, object>(t => new EmbeddedObjectInfo()), LoadTypeMembers, null);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="Url"/> property.
        /// </summary>
        public static readonly DataProperty UrlProperty = DataProperty.Create(DataTypeInstance, "Url", typeof(String), String.Empty, DataPropertyFlags.None);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="ThumbnailUrl"/> property.
        /// </summary>
        public static readonly DataProperty ThumbnailUrlProperty = DataProperty.Create(DataTypeInstance, "ThumbnailUrl", typeof(String), null, DataPropertyFlags.None);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="Width"/> property.
        /// </summary>
        public static readonly DataProperty WidthProperty = DataProperty.Create(DataTypeInstance, "Width", typeof(double), double.NaN, DataPropertyFlags.None);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="Height"/> property.
        /// </summary>
        public static readonly DataProperty HeightProperty = DataProperty.Create(DataTypeInstance, "Height", typeof(double), double.NaN, DataPropertyFlags.None);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="Type"/> property.
        /// </summary>
        public static readonly DataProperty TypeProperty = DataProperty.Create(DataTypeInstance, "Type", typeof(String), null, DataPropertyFlags.None);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="HasEmbeddingHtml"/> property.
        /// </summary>
        public static readonly DataProperty HasEmbeddingHtmlProperty = DataProperty.Create(DataTypeInstance, "HasEmbeddingHtml", typeof(bool), false, DataPropertyFlags.None);
    }
}

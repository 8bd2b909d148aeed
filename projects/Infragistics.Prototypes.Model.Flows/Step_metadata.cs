using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Model.Flows
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class Step : FlowItem
	{
		public static readonly DataType DataTypeInstance =
			new DataType("Infragistics.Prototypes.Model.Flows", "Step", DataTypeKind.CompositeType, typeof(Step), typeof(FlowItem), null, t => new Step(), LoadTypeMembers, null);
		public static readonly DataProperty ConnectorsProperty =
			DataProperty.Create(DataTypeInstance, "Connectors", typeof(DataCollection<Connector>), null, DataPropertyFlags.Hidden | DataPropertyFlags.NotPersistent | DataPropertyFlags.NotCloneable | DataPropertyFlags.NotUndoable);
		public static readonly DataProperty TitleProperty =
			DataProperty.Create(DataTypeInstance, "Title", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty TextProperty =
			DataProperty.Create(DataTypeInstance, "Text", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty ContentViewProperty =
			DataProperty.Create(DataTypeInstance, "ContentView", DocRefDataType.Instance, null, DataPropertyFlags.None);
		public static readonly DataProperty ContentStateProperty =
			DataProperty.Create(DataTypeInstance, "ContentState", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty ContentSceneProperty =
			DataProperty.Create(DataTypeInstance, "ContentScene", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty ContentImageProperty =
			DataProperty.Create(DataTypeInstance, "ContentImage", DocRefDataType.Instance, null, DataPropertyFlags.None);
		public static readonly DataProperty ContentSceneHotSpotWidthProperty =
			DataProperty.Create(DataTypeInstance, "ContentSceneHotSpotWidth", typeof(int), 0, DataPropertyFlags.None);
		public static readonly DataProperty ContentSceneHotSpotHeightProperty =
			DataProperty.Create(DataTypeInstance, "ContentSceneHotSpotHeight", typeof(int), 0, DataPropertyFlags.None);
		public static readonly DataProperty XProperty =
			DataProperty.Create(DataTypeInstance, "X", typeof(int), 0, DataPropertyFlags.None);
		public static readonly DataProperty YProperty =
			DataProperty.Create(DataTypeInstance, "Y", typeof(int), 0, DataPropertyFlags.None);
		public static readonly DataProperty WidthProperty =
			DataProperty.Create(DataTypeInstance, "Width", typeof(int), 0, DataPropertyFlags.None);
		public static readonly DataProperty HeightProperty =
			DataProperty.Create(DataTypeInstance, "Height", typeof(int), 0, DataPropertyFlags.None);
		public static readonly DataProperty VisualHeightProperty =
			DataProperty.Create(DataTypeInstance, "VisualHeight", typeof(int), 0, DataPropertyFlags.Hidden | DataPropertyFlags.NotPersistent);
		public static readonly DataProperty VisualWidthProperty =
			DataProperty.Create(DataTypeInstance, "VisualWidth", typeof(int), 0, DataPropertyFlags.Hidden | DataPropertyFlags.NotPersistent);
		public static readonly DataProperty RecentlyAddedProperty =
			DataProperty.Create(DataTypeInstance, "RecentlyAdded", typeof(bool), false, DataPropertyFlags.None);
		public static readonly DataProperty UserDataProperty =
			DataProperty.Create(DataTypeInstance, "UserData", typeof(DataObject), null, DataPropertyFlags.None);

		private DataCollection<Connector> _connectors;
		private string _title;
		private string _text;
		private DocRef _contentView;
		private string _contentState;
		private string _contentScene;
		private DocRef _contentImage;
		private int _contentSceneHotSpotWidth;
		private int _contentSceneHotSpotHeight;
		private int _x;
		private int _y;
		private int _width;
		private int _height;
		private int _visualHeight;
		private int _visualWidth;
		private bool _recentlyAdded;
		private DataObject _userData;

		static Step()
		{
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			DataObjectImpl.AddMetadata(DataTypeInstance, new Infragistics.Prototypes.Model.Design.DesignMetadata()
			{
				Width = 430,
				Height = 322.5,
				MinWidth = 230,
				ResizeKeepsProportions = true
			});
		}

		public Step()
		{
			Initialize();
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 17;
			collection.Add(ConnectorsProperty);
			collection.Add(TitleProperty);
			collection.Add(TextProperty);
			collection.Add(ContentViewProperty);
			collection.Add(ContentStateProperty);
			collection.Add(ContentSceneProperty);
			collection.Add(ContentImageProperty);
			collection.Add(ContentSceneHotSpotWidthProperty);
			collection.Add(ContentSceneHotSpotHeightProperty);
			collection.Add(XProperty);
			collection.Add(YProperty);
			collection.Add(WidthProperty);
			collection.Add(HeightProperty);
			collection.Add(VisualHeightProperty);
			collection.Add(VisualWidthProperty);
			collection.Add(RecentlyAddedProperty);
			collection.Add(UserDataProperty);
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		#region Serialization
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteCollection(ConnectorsProperty, _connectors);
			writer.WriteString(TitleProperty, _title);
			writer.WriteString(TextProperty, _text);
			writer.WriteObject(ContentViewProperty, _contentView);
			writer.WriteString(ContentStateProperty, _contentState);
			writer.WriteString(ContentSceneProperty, _contentScene);
			writer.WriteObject(ContentImageProperty, _contentImage);
			writer.WriteInt(ContentSceneHotSpotWidthProperty, _contentSceneHotSpotWidth);
			writer.WriteInt(ContentSceneHotSpotHeightProperty, _contentSceneHotSpotHeight);
			writer.WriteInt(XProperty, _x);
			writer.WriteInt(YProperty, _y);
			writer.WriteInt(WidthProperty, _width);
			writer.WriteInt(HeightProperty, _height);
			writer.WriteInt(VisualHeightProperty, _visualHeight);
			writer.WriteInt(VisualWidthProperty, _visualWidth);
			writer.WriteBool(RecentlyAddedProperty, _recentlyAdded);
			writer.WriteDataObject(UserDataProperty, _userData);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 1:
					if ((prop == XProperty))
						return X;
					if ((prop == YProperty))
						return Y;
					goto default;
				case 4:
					if ((prop == TextProperty))
						return Text;
					goto default;
				case 5:
					if ((prop == TitleProperty))
						return Title;
					if ((prop == WidthProperty))
						return Width;
					goto default;
				case 6:
					if ((prop == HeightProperty))
						return Height;
					goto default;
				case 8:
					if ((prop == UserDataProperty))
						return UserData;
					goto default;
				case 10:
					if ((prop == ConnectorsProperty))
						return Connectors;
					goto default;
				case 11:
					if ((prop == ContentViewProperty))
						return ContentView;
					if ((prop == VisualWidthProperty))
						return VisualWidth;
					goto default;
				case 12:
					if ((prop == ContentStateProperty))
						return ContentState;
					if ((prop == ContentSceneProperty))
						return ContentScene;
					if ((prop == ContentImageProperty))
						return ContentImage;
					if ((prop == VisualHeightProperty))
						return VisualHeight;
					goto default;
				case 13:
					if ((prop == RecentlyAddedProperty))
						return RecentlyAdded;
					goto default;
				case 24:
					if ((prop == ContentSceneHotSpotWidthProperty))
						return ContentSceneHotSpotWidth;
					goto default;
				case 25:
					if ((prop == ContentSceneHotSpotHeightProperty))
						return ContentSceneHotSpotHeight;
					goto default;
				default:
					return base.GetValue(prop, createDefaultInstance);
			}
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 1:
					if ((prop == XProperty))
					{
						X = (int)value;
						return;
					}
					if ((prop == YProperty))
					{
						Y = (int)value;
						return;
					}
					base.SetValue(prop, value);
					break;
				case 4:
					if ((prop == TextProperty))
					{
						Text = (string)value;
						return;
					}
					base.SetValue(prop, value);
					break;
				case 5:
					if ((prop == TitleProperty))
					{
						Title = (string)value;
						return;
					}
					if ((prop == WidthProperty))
					{
						Width = (int)value;
						return;
					}
					base.SetValue(prop, value);
					break;
				case 6:
					if ((prop == HeightProperty))
					{
						Height = (int)value;
						return;
					}
					base.SetValue(prop, value);
					break;
				case 8:
					if ((prop == UserDataProperty))
					{
						UserData = (DataObject)value;
						return;
					}
					base.SetValue(prop, value);
					break;
				case 10:
					if ((prop == ConnectorsProperty))
					{
						DataObjectImpl.ThrowCannotSetCollectionProperty("Connectors");
					}
					base.SetValue(prop, value);
					break;
				case 11:
					if ((prop == ContentViewProperty))
					{
						ContentView = (DocRef)value;
						return;
					}
					if ((prop == VisualWidthProperty))
					{
						VisualWidth = (int)value;
						return;
					}
					base.SetValue(prop, value);
					break;
				case 12:
					if ((prop == ContentStateProperty))
					{
						ContentState = (string)value;
						return;
					}
					if ((prop == ContentSceneProperty))
					{
						ContentScene = (string)value;
						return;
					}
					if ((prop == ContentImageProperty))
					{
						ContentImage = (DocRef)value;
						return;
					}
					if ((prop == VisualHeightProperty))
					{
						VisualHeight = (int)value;
						return;
					}
					base.SetValue(prop, value);
					break;
				case 13:
					if ((prop == RecentlyAddedProperty))
					{
						RecentlyAdded = (bool)value;
						return;
					}
					base.SetValue(prop, value);
					break;
				case 24:
					if ((prop == ContentSceneHotSpotWidthProperty))
					{
						ContentSceneHotSpotWidth = (int)value;
						return;
					}
					base.SetValue(prop, value);
					break;
				case 25:
					if ((prop == ContentSceneHotSpotHeightProperty))
					{
						ContentSceneHotSpotHeight = (int)value;
						return;
					}
					base.SetValue(prop, value);
					break;
				default:
					base.SetValue(prop, value);
					break;
			}
		}
		#endregion

		#region Properties
		public DataCollection<Connector> Connectors
		{
			get
			{
				if (_connectors == null)
				{
					_connectors = new DataCollection<Connector>(this, ConnectorsProperty);
					DataObjectImpl.NotifyCollectionCreated(this, ConnectorsProperty, _connectors);
				}
				return _connectors;
			}
		}

		public string Title
		{
			get { return _title; }
			set
			{
				if (_title != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Title");
					DataObjectImpl.SetValue<string>(this, TitleProperty, value, null, ref _title);
				}
			}
		}

		public string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Text");
					DataObjectImpl.SetValue<string>(this, TextProperty, value, null, ref _text);
				}
			}
		}

		public DocRef ContentView
		{
			get { return _contentView; }
			set
			{
				if (_contentView != value)
				{
					DataObjectImpl.SetValue<DocRef>(this, ContentViewProperty, value, null, ref _contentView);
				}
			}
		}

		public string ContentState
		{
			get { return _contentState; }
			set
			{
				if (_contentState != value)
				{
					DataObjectImpl.ValidateStringValue(value, "ContentState");
					DataObjectImpl.SetValue<string>(this, ContentStateProperty, value, null, ref _contentState);
				}
			}
		}

		public string ContentScene
		{
			get { return _contentScene; }
			set
			{
				if (_contentScene != value)
				{
					DataObjectImpl.ValidateStringValue(value, "ContentScene");
					DataObjectImpl.SetValue<string>(this, ContentSceneProperty, value, null, ref _contentScene);
				}
			}
		}

		public DocRef ContentImage
		{
			get { return _contentImage; }
			set
			{
				if (_contentImage != value)
				{
					DataObjectImpl.SetValue<DocRef>(this, ContentImageProperty, value, null, ref _contentImage);
				}
			}
		}

		public int ContentSceneHotSpotWidth
		{
			get { return _contentSceneHotSpotWidth; }
			set
			{
				if (_contentSceneHotSpotWidth != value)
				{
					DataObjectImpl.SetValue<int>(this, ContentSceneHotSpotWidthProperty, value, null, ref _contentSceneHotSpotWidth);
				}
			}
		}

		public int ContentSceneHotSpotHeight
		{
			get { return _contentSceneHotSpotHeight; }
			set
			{
				if (_contentSceneHotSpotHeight != value)
				{
					DataObjectImpl.SetValue<int>(this, ContentSceneHotSpotHeightProperty, value, null, ref _contentSceneHotSpotHeight);
				}
			}
		}

		public int X
		{
			get { return _x; }
			set
			{
				if (_x != value)
				{
					DataObjectImpl.SetValue<int>(this, XProperty, value, null, ref _x);
				}
			}
		}

		public int Y
		{
			get { return _y; }
			set
			{
				if (_y != value)
				{
					DataObjectImpl.SetValue<int>(this, YProperty, value, null, ref _y);
				}
			}
		}

		public int Width
		{
			get { return _width; }
			set
			{
				if (_width != value)
				{
					DataObjectImpl.SetValue<int>(this, WidthProperty, value, null, ref _width);
				}
			}
		}

		public int Height
		{
			get { return _height; }
			set
			{
				if (_height != value)
				{
					DataObjectImpl.SetValue<int>(this, HeightProperty, value, null, ref _height);
				}
			}
		}

		public int VisualHeight
		{
			get { return _visualHeight; }
			set
			{
				if (_visualHeight != value)
				{
					DataObjectImpl.SetValue<int>(this, VisualHeightProperty, value, null, ref _visualHeight);
				}
			}
		}

		public int VisualWidth
		{
			get { return _visualWidth; }
			set
			{
				if (_visualWidth != value)
				{
					DataObjectImpl.SetValue<int>(this, VisualWidthProperty, value, null, ref _visualWidth);
				}
			}
		}

		public bool RecentlyAdded
		{
			get { return _recentlyAdded; }
			set
			{
				if (_recentlyAdded != value)
				{
					DataObjectImpl.SetValue<bool>(this, RecentlyAddedProperty, value, null, ref _recentlyAdded);
				}
			}
		}

		public DataObject UserData
		{
			get { return _userData; }
			set
			{
				if (_userData != value)
				{
					DataObjectImpl.SetDataObjectValue<DataObject>(this, UserDataProperty, value, null, ref _userData);
				}
			}
		}

		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Model.Flows
{
	#region Flow Class

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Flow : DataObject, ICustomCloneable, IDocument
	{
		#region Static Constructor

		/// <summary>
		/// The data type of <see cref="Flow"/>.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		static Flow()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Flows", "Flow", DataTypeKind.CompositeType, typeof(global::Infragistics.Prototypes.Model.Flows.Flow), typeof(DataObject), null, t => { return new global::Infragistics.Prototypes.Model.Flows.Flow(); }, LoadTypeMembers, null);
			NameProperty = DataProperty.Create(DataTypeInstance, "Name", typeof(string), global::System.String.Empty, 0);
			ItemsProperty = DataProperty.Create(DataTypeInstance, "Items", typeof(DataCollection<FlowItem>), null, 0);

			/* Global Metadata */
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            RootModelMetadata _TypeMetadata = new RootModelMetadata();
            _TypeMetadata.Version = "2"; // current version...
			DataObjectImpl.AddMetadata(DataTypeInstance, _TypeMetadata);

		}

		#endregion

		#region Constructors

		public Flow()
		{
			this.Initialize();
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			/* Add all properties including inherited from base type. */
			collection.Capacity = 2;
			collection.Add(NameProperty);
			collection.Add(ItemsProperty);

		}

		#endregion

		#region Overrides
		#region Implements DataObject

		/// <summary>
		/// Returns the type of the current <see cref="DataObject"/>.
		/// </summary>
		/// <returns>The type of current object.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes object properties.
		/// </summary>
		/// <param name="writer">The object implementing the <see cref="IDataPropertyWriter"/> interface.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(NameProperty, this._name);
			writer.WriteCollection(ItemsProperty, this._items);
			base.WriteValues(writer);
		}

		#endregion

		#region Protected Virtual
		#region Implements DataObject

		/// <summary>
		/// Overrides the <see cref="DataObject.GetValue"/> to support the case when the property does not have a getter.
		/// </summary>
		/// <param name="prop">Property to retrieve the value for.</param>
		/// <param name="createDefaultInstance">if <c>true</c> create a default instance of collection or child data object if current value is <c>null</c>, otherwise returns <c>null</c>.</param>
		/// <returns>The value of the property.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (((DataMember)prop).Name.Length)
			{
				case 4:
					if (object.ReferenceEquals(prop, NameProperty))
					{
						return this.Name;
					}
					break;
				case 5:
					if (object.ReferenceEquals(prop, ItemsProperty))
					{
						return this.Items;
					}
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Overrides the <see cref="DataObject.SetValue"/> to support the case when the property does not have a setter.
		/// </summary>
		/// <param name="prop">Property to set the value for.</param>
		/// <param name="value">The value to set.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (((DataMember)prop).Name.Length)
			{
				case 4:
					if (object.ReferenceEquals(prop, NameProperty))
					{
						this.Name = (string)value;
						return;
					}
					break;
				case 5:
					if (object.ReferenceEquals(prop, ItemsProperty))
					{
						DataObjectImpl.ThrowCannotSetCollectionProperty("Items");
					}
					break;
			}
			base.SetValue(prop, value);
		}

		#endregion
		#endregion
		#endregion

		#region Initialize

		void Initialize()
		{
			this.Name = string.Empty;
		}

		#endregion

		#region Properties

		#region Name

		/// <summary>
		/// Identifies the <see cref="Name"/> property.
		/// </summary>
		public static readonly DataProperty NameProperty;

		private string _name;

		/// <summary>
		/// Gets or sets current value of the Name property.
		/// </summary>
		/// <value>The property value.</value>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Name");
					DataObjectImpl.SetValue<string>(this, NameProperty, value, null, ref this._name);
				}
			}
		}

		#endregion

		#region Items

		/// <summary>
		/// Identifies the <see cref="Items"/> property.
		/// </summary>
		public static readonly DataProperty ItemsProperty;

		private DataCollection<FlowItem> _items;
		/// <summary>
		/// Gets the collection of flow items.
		/// </summary>
		public DataCollection<FlowItem> Items
		{
			get
			{
				if (this._items == null)
				{
					this._items = new DataCollection<FlowItem>(this, ItemsProperty);
					DataObjectImpl.NotifyCollectionCreated(this, ItemsProperty, this._items);
				}
				return _items;
			}
		}

		#endregion

		#endregion

		#region ICustomCloneable

		public void CopyFrom(DataObject source, CloneContext context)
		{
			File sourceFile = File.GetSource(source);
			if (sourceFile != null)
			{
				File.SetSource(this, sourceFile);
			}
		}

		#endregion

		#region IDocument

		DataObject IDocument.Content
		{
			get { return this; }
		}

		DocumentType IDocument.DocumentType
		{
			get { return DocumentType.Flow; }
		}

		File IDocument.File
		{
			get { return this.FlowFile; }
		}

		public File FlowFile
		{
			get
			{
				return File.GetSource(this);
			}
		}

		/// <summary>
		/// The project file the flow was loaded from (the same as <see cref="FlowFile"/>).
		/// </summary>
		public File File
		{
			get { return this.FlowFile; }
		}

		#endregion

		#region Static Methods

		#region Position

		public static void SetStepPosition(Step sourceStep, Step newStep, params Action<Step, Rect>[] actions)
		{
			DataContract.NotNull(sourceStep, "sourceStep");
			DataContract.NotNull(newStep, "newStep");
			DataContract.NotNull(actions, "actions");

			if (actions.Length == 0)
			{
				throw new ArgumentException(SR.EX_AtLeasOneActionIsRequired);
			}

			bool positionSet = false;
			int actionIndex = 0;
			Rect foundStepBounds = Rect.Empty;

			while (!positionSet)
			{
				Rect newStepBounds = newStep.GetBoundsRect();
				positionSet = true;
				DataCollection<FlowItem> flowItems = sourceStep.Flow.Items;
				for (int index = 0; index < flowItems.Count; index++)
				{
					Step step;
					if ((step = flowItems[index] as Step) != null)
					{
						Rect intersectRect = step.GetBoundsRect();
						intersectRect.Intersect(newStepBounds);
						if (!intersectRect.IsEmpty)
						{
							positionSet = false;
							if (!foundStepBounds.IsEmpty)
							{
								intersectRect = foundStepBounds;
								foundStepBounds = step.GetBoundsRect();
							}
							else
							{
								intersectRect = step.GetBoundsRect();
								foundStepBounds = intersectRect;
							}

							actions[actionIndex](newStep, intersectRect);

							actionIndex++;

							if (actionIndex == actions.Length)
							{
								actionIndex = 0;
							}

							break;
						}
					}
				}
			}
		}

		public IEnumerable<Step> GetStepsInBounds(Rect bounds, bool moreThanHalf = true, Step sourceStep = null)
		{
			if (!bounds.IsEmpty)
			{
				List<Step> connectedSteps = new List<Step>();

				for (int i = 0; i < this.Items.Count; i++)
				{
					Step step;
					if ((step = this.Items[i] as Step) != null)
					{
						Rect stepRect = step.GetBoundsRect();
						stepRect.Intersect(bounds);
						if (!stepRect.IsEmpty && !moreThanHalf || 
							!stepRect.IsEmpty && stepRect.Width > bounds.Width / 2 && stepRect.Height > bounds.Height / 2)
						{
							if (sourceStep == null)
							{
								yield return step;
							}
							else
							{
								connectedSteps.Add(step);
							}
						}
					}
				}

				if (sourceStep != null)
				{
					foreach (var step in connectedSteps)
					{
						if (sourceStep.IsConnectedTo(step))
						{
							yield return step;
						}
					}
					foreach (var step in connectedSteps)
					{
						if (!sourceStep.IsConnectedTo(step))
						{
							yield return step;
						}
					}
				}
			}
		}

		public IEnumerable<Step> GetStepsInLine(Step step)
		{
			int upperLimit = step.Y;
			int lowerLimit = step.Y + step.Height;

			for (int i = 0; i < Items.Count; i++)
			{
				Step tempStep;
				if ((tempStep = Items[i] as Step) != null)
				{
					if (((tempStep.Y >= upperLimit) && (tempStep.Y <= lowerLimit)) || ((tempStep.Y + tempStep.Height >= upperLimit) && (tempStep.Y + tempStep.Height <= lowerLimit)))
					{
						yield return tempStep;
					}
				}
			} 
		}
		#endregion

		#region GetBounds

		public Rect GetBounds()
		{
			Rect bounds = Rect.Empty;

			for (int i = 0; i < Items.Count; i++)
			{
				Step step;
				if ((step = Items[i] as Step) != null)
				{
					if (!bounds.IsEmpty)
					{
						bounds.Union(step.GetBoundsRect());
					}
					else
					{
						bounds = step.GetBoundsRect();
					}
				} 
				else
				{
					Connector connector;
					if ((connector = Items[i] as Connector) != null)
					{
						if (!bounds.IsEmpty)
						{
							bounds.Union(connector.GetBoundsRect());
						}
						else
						{
							bounds = connector.GetBoundsRect();
						}
					}
				}
			}

			return bounds;
		}

		#endregion

		#endregion
	}

	#endregion
}

using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using Infragistics.Prototypes.Model.Flows.Utils;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Flows
{
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Connector : FlowItem, Infragistics.Prototypes.Model.Design.ICustomBounds
	{
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Flows", "Connector", DataTypeKind.Derived, typeof(Connector), typeof(Infragistics.Prototypes.Model.Flows.FlowItem),
			(Type[])null,
			((Func<DataType, object>)((t) => { return new Connector(); })), LoadTypeMembers, null);
		public static readonly DataProperty SourceProperty = DataProperty.Create(Connector.DataTypeInstance, "Source", typeof(Infragistics.Prototypes.Model.Flows.Step), null, DataPropertyFlags.None);
		public static readonly DataProperty TargetProperty = DataProperty.Create(Connector.DataTypeInstance, "Target", typeof(Infragistics.Prototypes.Model.Flows.Step), null, DataPropertyFlags.None);
		public static readonly DataProperty TransitionSourceViewProperty = DataProperty.Create(Connector.DataTypeInstance, "TransitionSourceView", DocRefDataType.Instance, null, DataPropertyFlags.None);
		public static readonly DataProperty TransitionSourceStateProperty = DataProperty.Create(Connector.DataTypeInstance, "TransitionSourceState", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty TransitionTargetViewProperty = DataProperty.Create(Connector.DataTypeInstance, "TransitionTargetView", DocRefDataType.Instance, null, DataPropertyFlags.None);
		public static readonly DataProperty TransitionTargetStateProperty = DataProperty.Create(Connector.DataTypeInstance, "TransitionTargetState", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty TransitionEventNameProperty = DataProperty.Create(Connector.DataTypeInstance, "TransitionEventName", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty TransitionTriggerProperty = DataProperty.Create(Connector.DataTypeInstance, "TransitionTrigger", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty TransitionConditionProperty = DataProperty.Create(Connector.DataTypeInstance, "TransitionCondition", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty TransitionRootProperty = DataProperty.Create(Connector.DataTypeInstance, "TransitionRoot", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty BidirectionalProperty = DataProperty.Create(Connector.DataTypeInstance, "Bidirectional", typeof(bool), false, DataPropertyFlags.None);
		public static readonly DataProperty RevertTransitionEventNameProperty = DataProperty.Create(Connector.DataTypeInstance, "RevertTransitionEventName", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty RevertTransitionTriggerProperty = DataProperty.Create(Connector.DataTypeInstance, "RevertTransitionTrigger", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty RevertTransitionConditionProperty = DataProperty.Create(Connector.DataTypeInstance, "RevertTransitionCondition", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty RevertTransitionRootProperty = DataProperty.Create(Connector.DataTypeInstance, "RevertTransitionRoot", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty MiddleXProperty = DataProperty.Create(Connector.DataTypeInstance, "MiddleX", typeof(int), 0, DataPropertyFlags.None);
		public static readonly DataProperty MiddleYProperty = DataProperty.Create(Connector.DataTypeInstance, "MiddleY", typeof(int), 0, DataPropertyFlags.None);
		
		static Connector()
		{
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(Connector.DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Design.DesignMetadata designMetadata =
				new Infragistics.Prototypes.Model.Design.DesignMetadata();
			designMetadata.IsDeletable = true;
			Infragistics.Models.Data.DataObjectImpl.AddMetadata(Connector.DataTypeInstance, designMetadata);
		}
		public Connector()
		{
			this.Initialize();
		}
		
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 17;
			collection.Add(Connector.SourceProperty);
			collection.Add(Connector.TargetProperty);
			collection.Add(Connector.TransitionSourceViewProperty);
			collection.Add(Connector.TransitionSourceStateProperty);
			collection.Add(Connector.TransitionTargetViewProperty);
			collection.Add(Connector.TransitionTargetStateProperty);
			collection.Add(Connector.TransitionEventNameProperty);
			collection.Add(Connector.TransitionTriggerProperty);
			collection.Add(Connector.TransitionConditionProperty);
			collection.Add(Connector.TransitionRootProperty);
			collection.Add(Connector.BidirectionalProperty);
			collection.Add(Connector.RevertTransitionEventNameProperty);
			collection.Add(Connector.RevertTransitionTriggerProperty);
			collection.Add(Connector.RevertTransitionConditionProperty);
			collection.Add(Connector.RevertTransitionRootProperty);
			collection.Add(Connector.MiddleXProperty);
			collection.Add(Connector.MiddleYProperty);
		}
		
		public override DataType GetDataType()
		{
			return Connector.DataTypeInstance;
		}
		
		private Step _source;
		public Step Source
		{
			get
			{
				return _source;
			}
			set
			{
				if (_source != value)
				{
					DataObjectImpl.SetDataObjectValue<Step>(this, Connector.SourceProperty, value, OnSourcePropertyChanged, ref _source);
				}
			}
		}
		
		private Step _target;
		public Step Target
		{
			get
			{
				return _target;
			}
			set
			{
				if (_target != value)
				{
					DataObjectImpl.SetDataObjectValue<Step>(this, Connector.TargetProperty, value, OnTargetPropertyChanged, ref _target);
				}
			}
		}
		
		private DocRef _transitionSourceView;
		public DocRef TransitionSourceView
		{
			get
			{
				return _transitionSourceView;
			}
			set
			{
				if (_transitionSourceView != value)
				{
					DataObjectImpl.SetValue<DocRef>(this, Connector.TransitionSourceViewProperty, value, null, ref _transitionSourceView);
				}
			}
		}
		
		private string _transitionSourceState;
		public string TransitionSourceState
		{
			get
			{
				return _transitionSourceState;
			}
			set
			{
				if (_transitionSourceState != value)
				{
					DataObjectImpl.ValidateStringValue(value, "TransitionSourceState");
					DataObjectImpl.SetValue<string>(this, Connector.TransitionSourceStateProperty, value, null, ref _transitionSourceState);
				}
			}
		}
		
		private DocRef _transitionTargetView;
		public DocRef TransitionTargetView
		{
			get
			{
				return _transitionTargetView;
			}
			set
			{
				if (_transitionTargetView != value)
				{
					DataObjectImpl.SetValue<DocRef>(this, Connector.TransitionTargetViewProperty, value, null, ref _transitionTargetView);
				}
			}
		}
		
		private string _transitionTargetState;
		public string TransitionTargetState
		{
			get
			{
				return _transitionTargetState;
			}
			set
			{
				if (_transitionTargetState != value)
				{
					DataObjectImpl.ValidateStringValue(value, "TransitionTargetState");
					DataObjectImpl.SetValue<string>(this, Connector.TransitionTargetStateProperty, value, null, ref _transitionTargetState);
				}
			}
		}
		
		private string _transitionEventName;
		public string TransitionEventName
		{
			get
			{
				return _transitionEventName;
			}
			set
			{
				if (_transitionEventName != value)
				{
					DataObjectImpl.ValidateStringValue(value, "TransitionEventName");
					DataObjectImpl.SetValue<string>(this, Connector.TransitionEventNameProperty, value, null, ref _transitionEventName);
				}
			}
		}
		
		private string _transitionTrigger;
		public string TransitionTrigger
		{
			get
			{
				return _transitionTrigger;
			}
			set
			{
				if (_transitionTrigger != value)
				{
					DataObjectImpl.ValidateStringValue(value, "TransitionTrigger");
					DataObjectImpl.SetValue<string>(this, Connector.TransitionTriggerProperty, value, null, ref _transitionTrigger);
				}
			}
		}
		
		private string _transitionCondition;
		public string TransitionCondition
		{
			get
			{
				return _transitionCondition;
			}
			set
			{
				if (_transitionCondition != value)
				{
					DataObjectImpl.ValidateStringValue(value, "TransitionCondition");
					DataObjectImpl.SetValue<string>(this, Connector.TransitionConditionProperty, value, null, ref _transitionCondition);
				}
			}
		}
		
		private string _transitionRoot;
		public string TransitionRoot
		{
			get
			{
				return _transitionRoot;
			}
			set
			{
				if (_transitionRoot != value)
				{
					DataObjectImpl.ValidateStringValue(value, "TransitionRoot");
					DataObjectImpl.SetValue<string>(this, Connector.TransitionRootProperty, value, null, ref _transitionRoot);
				}
			}
		}
		
		private bool _bidirectional;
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
					DataObjectImpl.SetValue<bool>(this, Connector.BidirectionalProperty, value, null, ref _bidirectional);
				}
			}
		}
		
		private string _revertTransitionEventName;
		public string RevertTransitionEventName
		{
			get
			{
				return _revertTransitionEventName;
			}
			set
			{
				if (_revertTransitionEventName != value)
				{
					DataObjectImpl.ValidateStringValue(value, "RevertTransitionEventName");
					DataObjectImpl.SetValue<string>(this, Connector.RevertTransitionEventNameProperty, value, null, ref _revertTransitionEventName);
				}
			}
		}
		
		private string _revertTransitionTrigger;
		public string RevertTransitionTrigger
		{
			get
			{
				return _revertTransitionTrigger;
			}
			set
			{
				if (_revertTransitionTrigger != value)
				{
					DataObjectImpl.ValidateStringValue(value, "RevertTransitionTrigger");
					DataObjectImpl.SetValue<string>(this, Connector.RevertTransitionTriggerProperty, value, null, ref _revertTransitionTrigger);
				}
			}
		}
		
		private string _revertTransitionCondition;
		public string RevertTransitionCondition
		{
			get
			{
				return _revertTransitionCondition;
			}
			set
			{
				if (_revertTransitionCondition != value)
				{
					DataObjectImpl.ValidateStringValue(value, "RevertTransitionCondition");
					DataObjectImpl.SetValue<string>(this, Connector.RevertTransitionConditionProperty, value, null, ref _revertTransitionCondition);
				}
			}
		}
		
		private string _revertTransitionRoot;
		public string RevertTransitionRoot
		{
			get
			{
				return _revertTransitionRoot;
			}
			set
			{
				if (_revertTransitionRoot != value)
				{
					DataObjectImpl.ValidateStringValue(value, "RevertTransitionRoot");
					DataObjectImpl.SetValue<string>(this, Connector.RevertTransitionRootProperty, value, null, ref _revertTransitionRoot);
				}
			}
		}
		
		private int _middleX;
		public int MiddleX
		{
			get
			{
				return _middleX;
			}
			set
			{
				if (_middleX != value)
				{
					DataObjectImpl.SetValue<int>(this, Connector.MiddleXProperty, value, null, ref _middleX);
				}
			}
		}
		
		private int _middleY;
		public int MiddleY
		{
			get
			{
				return _middleY;
			}
			set
			{
				if (_middleY != value)
				{
					DataObjectImpl.SetValue<int>(this, Connector.MiddleYProperty, value, null, ref _middleY);
				}
			}
		}
		
		protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
		{
			writer.WriteDataObject(Connector.SourceProperty, _source);
			writer.WriteDataObject(Connector.TargetProperty, _target);
			writer.WriteObject(Connector.TransitionSourceViewProperty, _transitionSourceView);
			writer.WriteString(Connector.TransitionSourceStateProperty, _transitionSourceState);
			writer.WriteObject(Connector.TransitionTargetViewProperty, _transitionTargetView);
			writer.WriteString(Connector.TransitionTargetStateProperty, _transitionTargetState);
			writer.WriteString(Connector.TransitionEventNameProperty, _transitionEventName);
			writer.WriteString(Connector.TransitionTriggerProperty, _transitionTrigger);
			writer.WriteString(Connector.TransitionConditionProperty, _transitionCondition);
			writer.WriteString(Connector.TransitionRootProperty, _transitionRoot);
			writer.WriteBool(Connector.BidirectionalProperty, _bidirectional);
			writer.WriteString(Connector.RevertTransitionEventNameProperty, _revertTransitionEventName);
			writer.WriteString(Connector.RevertTransitionTriggerProperty, _revertTransitionTrigger);
			writer.WriteString(Connector.RevertTransitionConditionProperty, _revertTransitionCondition);
			writer.WriteString(Connector.RevertTransitionRootProperty, _revertTransitionRoot);
			writer.WriteInt(Connector.MiddleXProperty, _middleX);
			writer.WriteInt(Connector.MiddleYProperty, _middleY);
			base.WriteValues(writer);
		}
		
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 6:
					if(prop == Connector.SourceProperty) return this.Source;
					if (prop == Connector.TargetProperty) return this.Target;
					break;
				case 7:
					if(prop == Connector.MiddleXProperty) return this.MiddleX;
					if (prop == Connector.MiddleYProperty) return this.MiddleY;
					break;
				case 13:
					if (prop == Connector.BidirectionalProperty) return this.Bidirectional;
					break;
				case 14:
					if (prop == Connector.TransitionRootProperty) return this.TransitionRoot;
					break;
				case 17:
					if (prop == Connector.TransitionTriggerProperty) return this.TransitionTrigger;
					break;
				case 19:
					if(prop == Connector.TransitionEventNameProperty) return this.TransitionEventName;
					if (prop == Connector.TransitionConditionProperty) return this.TransitionCondition;
					break;
				case 20:
					if(prop == Connector.TransitionSourceViewProperty) return this.TransitionSourceView;
					if(prop == Connector.TransitionTargetViewProperty) return this.TransitionTargetView;
					if (prop == Connector.RevertTransitionRootProperty) return this.RevertTransitionRoot;
					break;
				case 21:
					if(prop == Connector.TransitionSourceStateProperty) return this.TransitionSourceState;
					if (prop == Connector.TransitionTargetStateProperty) return this.TransitionTargetState;
					break;
				case 23:
					if (prop == Connector.RevertTransitionTriggerProperty) return this.RevertTransitionTrigger;
					break;
				case 25:
					if(prop == Connector.RevertTransitionEventNameProperty) return this.RevertTransitionEventName;
					if (prop == Connector.RevertTransitionConditionProperty) return this.RevertTransitionCondition;
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}
		
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 6:
					if (prop == Connector.SourceProperty)
					{
						Source = (Step)value;
						return;
					}
					if (prop == Connector.TargetProperty)
					{
						Target = (Step)value;
						return;
					}
					break;
				case 7:
					if (prop == Connector.MiddleXProperty)
					{
						MiddleX = (int)value;
						return;
					}
					if (prop == Connector.MiddleYProperty)
					{
						MiddleY = (int)value;
						return;
					}
					break;
				case 13:
					if (prop == Connector.BidirectionalProperty)
					{
						Bidirectional = (bool)value;
						return;
					}
					break;
				case 14:
					if (prop == Connector.TransitionRootProperty)
					{
						TransitionRoot = (string)value;
						return;
					}
					break;
				case 17:
					if (prop == Connector.TransitionTriggerProperty)
					{
						TransitionTrigger = (string)value;
						return;
					}
					break;
				case 19:
					if (prop == Connector.TransitionEventNameProperty)
					{
						TransitionEventName = (string)value;
						return;
					}
					if (prop == Connector.TransitionConditionProperty)
					{
						TransitionCondition = (string)value;
						return;
					}
					break;
				case 20:
					if (prop == Connector.TransitionSourceViewProperty)
					{
						TransitionSourceView = (DocRef)value;
						return;
					}
					if (prop == Connector.TransitionTargetViewProperty)
					{
						TransitionTargetView = (DocRef)value;
						return;
					}
					if (prop == Connector.RevertTransitionRootProperty)
					{
						RevertTransitionRoot = (string)value;
						return;
					}
					break;
				case 21:
					if (prop == Connector.TransitionSourceStateProperty)
					{
						TransitionSourceState = (string)value;
						return;
					}
					if (prop == Connector.TransitionTargetStateProperty)
					{
						TransitionTargetState = (string)value;
						return;
					}
					break;
				case 23:
					if (prop == Connector.RevertTransitionTriggerProperty)
					{
						RevertTransitionTrigger = (string)value;
						return;
					}
					break;
				case 25:
					if (prop == Connector.RevertTransitionEventNameProperty)
					{
						RevertTransitionEventName = (string)value;
						return;
					}
					if (prop == Connector.RevertTransitionConditionProperty)
					{
						RevertTransitionCondition = (string)value;
						return;
					}
					break;
			}
			base.SetValue(prop, value);
		}
		
		public override void Delete()
		{
			Flow flow = this.Source != null ? this.Source.Flow : this.Target != null ? this.Target.Flow : null;
			this.Target = null;
			this.Source = null;
			if (flow != null)
				flow.Items.Remove(this);
		}
		
		private void Initialize()
		{
			TransitionSourceState = string.Empty;
			TransitionTargetState = string.Empty;
			TransitionEventName = string.Empty;
			TransitionTrigger = string.Empty;
			TransitionCondition = string.Empty;
			TransitionRoot = string.Empty;
			RevertTransitionEventName = string.Empty;
			RevertTransitionTrigger = string.Empty;
			RevertTransitionCondition = string.Empty;
			RevertTransitionRoot = string.Empty;
		}

		public Rect GetBoundsRect()
		{
			if (MiddleX == 0 && MiddleY == 0)
				return GetStraightBounds();
			return GetCurveBounds();
		}

		private Rect GetCurveBounds()
		{
			Point start, middle, end;
			LoadPoints(out start, out middle, out end);
			var curve = QuadraticBezier.InterpolateBezier(start, middle, end);
			Segment[] segments = new Segment[16];
			curve.Flatten(segments);
			Rect rSource = new Rect(Source.X, Source.Y,
				Source.VisualWidth, Source.VisualHeight);
			Segment segment;
			curve.Intersect(rSource, out start, out segment, segments, false);
			Rect rTarget = new Rect(Target.X, Target.Y,
				Target.VisualWidth, Target.VisualHeight);
			Segment segment2;
			curve.Intersect(rTarget, out end, out segment2, segments, true);
			double[] xs = { start.X, middle.X, end.X };
			double[] ys = { start.Y, middle.Y, end.Y };
			var dx = xs.Min() - 5;
			var dy = ys.Min() - 5;
			var w = xs.Max() - dx;
			var h = ys.Max() - dy;
			return new Rect(dx, dy, w, h);
		}

		public void LoadPoints(out Point start, out Point middle, out Point end)
		{
			var startStep = Source;
			start = new Point(startStep.X + startStep.Width / 2,
				startStep.Y + startStep.Height / 2);
			var endStep = Target;
			end = new Point(endStep.X + endStep.Width / 2,
				endStep.Y + endStep.Height / 2);
			var center = new Point((start.X + end.X) / 2.0,
				(start.Y + end.Y) / 2.0);
			middle = new Point(center.X + MiddleX, center.Y + MiddleY);

		}

		private Rect GetStraightBounds()
		{
			Point start, middle, end;
			LoadPoints(out start, out middle, out end);
			Segment line = new Segment(start.X, start.Y,
			                           end.X, end.Y);
			double x;
			double y;
			Rect rSource = new Rect(Source.X, Source.Y, 
				Source.VisualWidth != 0 ? Source.VisualWidth : Source.Width,
			                        Source.VisualHeight != 0 ? Source.VisualHeight : Source.Height);
			line.IntersectRect(rSource, out x, out y, true);
			double x2;
			double y2;
			Rect rTarget = new Rect(Target.X, Target.Y, 
			                        Target.VisualWidth != 0 ? Target.VisualWidth : Target.Width,
				Target.VisualHeight != 0 ? Target.VisualHeight : Target.Height);
			line.IntersectRect(rTarget, out x2, out y2, true);
			double[] xs = { x, middle.X, x2 };
			double[] ys = { y, middle.Y, y2 };
			var dx = xs.Min() - 5;
			var dy = ys.Min() - 5;
			var w = xs.Max() - dx;
			var h = ys.Max() - dy;
			if (double.IsNaN(w) || double.IsNaN(h))
				return Rect.Empty;
			return new Rect(dx, dy, w, h);
		}

		public Bounds GetBounds()
		{
			var r = GetBoundsRect();
			return Bounds.Create((int)r.X, (int)r.Y, (int)r.Width, (int)r.Height);
		}


		public void SetBounds(Bounds bounds)
		{
		}

		void OnSourcePropertyChanged(Step oldValue, Step newValue)
		{
			if (oldValue != null)
			{
				oldValue.Connectors.Remove(this);
			}
			if (newValue != null)
			{
				newValue.Connectors.Add(this);
			}
		}
		void OnTargetPropertyChanged(Step oldValue, Step newValue)
		{
			if (oldValue != null)
			{
				oldValue.Connectors.Remove(this);
			}
			if (newValue != null)
			{
				newValue.Connectors.Add(this);
			}
		}

		public void RemoveAssociation()
		{
			TransitionEventName = string.Empty;
			TransitionTrigger = string.Empty;
			if (string.IsNullOrEmpty(RevertTransitionEventName))
			{
				TransitionSourceView = null;
				TransitionSourceState = string.Empty;
				TransitionTargetView = null;
				TransitionTargetState = string.Empty;
			}
		}

		public void RemoveReverseAssociation()
		{
			RevertTransitionEventName = string.Empty;
			RevertTransitionTrigger = string.Empty;
			if (string.IsNullOrEmpty(TransitionEventName))
			{
				TransitionSourceView = null;
				TransitionSourceState = string.Empty;
				TransitionTargetView = null;
				TransitionTargetState = string.Empty;
			}
		}

		public void RemoveAllAssociations()
		{
			TransitionEventName = string.Empty;
			TransitionTrigger = string.Empty;
			RevertTransitionEventName = string.Empty;
			RevertTransitionTrigger = string.Empty;
			TransitionSourceView = null;
			TransitionSourceState = string.Empty;
			TransitionTargetView = null;
			TransitionTargetState = string.Empty;
		}
	}
}

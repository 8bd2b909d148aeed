using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Flows.Utils;
using Infragistics.Prototypes.Model.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Infragistics.Prototypes.Model.Flows {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Connector : FlowItem, ICustomBounds {
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty SourceProperty;
        public static readonly DataProperty TargetProperty;
        public static readonly DataProperty TransitionSourceViewProperty;
        public static readonly DataProperty TransitionSourceStateProperty;
        public static readonly DataProperty TransitionTargetViewProperty;
        public static readonly DataProperty TransitionTargetStateProperty;
        public static readonly DataProperty TransitionEventNameProperty;
        public static readonly DataProperty TransitionTriggerProperty;
        public static readonly DataProperty TransitionConditionProperty;
        public static readonly DataProperty TransitionRootProperty;
        public static readonly DataProperty BidirectionalProperty;
        public static readonly DataProperty RevertTransitionEventNameProperty;
        public static readonly DataProperty RevertTransitionTriggerProperty;
        public static readonly DataProperty RevertTransitionConditionProperty;
        public static readonly DataProperty RevertTransitionRootProperty;
        public static readonly DataProperty MiddleXProperty;
        public static readonly DataProperty MiddleYProperty;

        private Step _source;
        private Step _target;
        private DocRef _transitionSourceView;
        private string _transitionSourceState;
        private DocRef _transitionTargetView;
        private string _transitionTargetState;
        private string _transitionEventName;
        private string _transitionTrigger;
        private string _transitionCondition;
        private string _transitionRoot;
        private bool _bidirectional;
        private string _revertTransitionEventName;
        private string _revertTransitionTrigger;
        private string _revertTransitionCondition;
        private string _revertTransitionRoot;
        private int _middleX;
        private int _middleY;

        public override void Delete() {
            Flow flow = this.Source != null ? this.Source.Flow : (this.Target != null ? this.Target.Flow : null);

            this.Target = null;
            this.Source = null;

            if (flow != null) {
                flow.Items.Remove(this);
            }
        }

        public Rect GetBoundsRect() {
            if (this.MiddleX == 0 && this.MiddleY == 0) {
                return GetStraightBounds();
            }

            return GetCurveBounds();
        }

        private Rect GetCurveBounds() {
            Point start, middle, end;
            this.LoadPoints(out start, out middle, out end);

            Segment[] segments = new Segment[16];
            QuadraticBezier qb = QuadraticBezier.InterpolateBezier(start, middle, end);
            qb.Flatten(segments);

            Rect sourceBounds = new Rect(this.Source.X, this.Source.Y, this.Source.VisualWidth, this.Source.VisualHeight);
            Segment sourceSegment;
            qb.Intersect(sourceBounds, out start, out sourceSegment, segments, false);

            Rect targetBounds = new Rect(this.Target.X, this.Target.Y, this.Target.VisualWidth, this.Target.VisualHeight);
            Segment targetSegment;
            qb.Intersect(targetBounds, out end, out targetSegment, segments, true);

            List<double> xPoints = new List<double>() { start.X, middle.X, end.X };
            List<double> yPoints = new List<double>() { start.Y, middle.Y, end.Y };

            double minX = xPoints.Min() - 5;
            double minY = yPoints.Min() - 5;
            double width = xPoints.Max() - minX;
            double height = yPoints.Max() - minY;

            Rect bounds = new Rect(minX, minY, width, height);
            return bounds;
        }

        private Rect GetStraightBounds() {
            Point start, middle, end;
            this.LoadPoints(out start, out middle, out end);

            double x1, y1;
            double x2, y2;

            Segment seg = new Segment(start.X, start.Y, end.X, end.Y);

            Rect sourceBounds = new Rect(this.Source.X,
                                         this.Source.Y,
                                         this.Source.VisualWidth != 0 ? this.Source.VisualWidth : this.Source.Width,
                                         this.Source.VisualHeight != 0 ? this.Source.VisualHeight : this.Source.Height);
            seg.IntersectRect(sourceBounds, out x1, out y1, true);

            Rect targetBounds = new Rect(this.Target.X,
                                         this.Target.Y,
                                         this.Target.VisualWidth != 0 ? this.Target.VisualWidth : this.Target.Width,
                                         this.Target.VisualHeight != 0 ? this.Target.VisualHeight : this.Target.Height);
            seg.IntersectRect(targetBounds, out x2, out y2, true);

            var xPoints = new List<double>() { x1, middle.X, x2 };
            var yPoints = new List<double>() { y1, middle.Y, y2 };

            var minX = xPoints.Min() - 5;
            var minY = yPoints.Min() - 5;
            var width = xPoints.Max() - minX;
            var height = yPoints.Max() - minY;

            if (double.IsNaN(width) || double.IsNaN(height)) {
                return Rect.Empty;
            }

            Rect bounds = new Rect(minX, minY, width, height);
            return bounds;
        }

        public Bounds GetBounds() {
            Rect rect = this.GetBoundsRect();
            return Bounds.Create((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
        }

        public void SetBounds(Bounds bounds) {
            // Do nothing. This shouldn't ever change.
        }

        public void LoadPoints(out Point start, out Point middle, out Point end) {
            var source = this.Source;
            start = new Point(source.X + source.Width / 2, source.Y + source.Height / 2);
            var target = this.Target;
            end = new Point(target.X + target.Width / 2, target.Y + target.Height / 2);
            var defaultMiddle = new Point((start.X + end.X) / 2, (start.Y + end.Y) / 2);
            middle = new Point(defaultMiddle.X + this.MiddleX, defaultMiddle.Y + this.MiddleY);
        }

        public void RemoveAssociation() {
            this.TransitionEventName = string.Empty;
            this.TransitionTrigger = string.Empty;

            if (string.IsNullOrEmpty(this.RevertTransitionEventName)) {
                this.TransitionSourceView = null;
                this.TransitionSourceState = string.Empty;
                this.TransitionTargetView = null;
                this.TransitionTargetState = string.Empty;
            }
        }

        public void RemoveReverseAssociation() {
            this.RevertTransitionEventName = string.Empty;
            this.RevertTransitionTrigger = string.Empty;

            if (string.IsNullOrEmpty(this.TransitionEventName)) {
                this.TransitionSourceView = null;
                this.TransitionSourceState = string.Empty;
                this.TransitionTargetView = null;
                this.TransitionTargetState = string.Empty;
            }
        }

        public void RemoveAllAssociations() {
            this.TransitionEventName = string.Empty;
            this.TransitionTrigger = string.Empty;
            this.RevertTransitionEventName = string.Empty;
            this.RevertTransitionTrigger = string.Empty;
            this.TransitionSourceView = null;
            this.TransitionSourceState = string.Empty;
            this.TransitionTargetView = null;
            this.TransitionTargetState = string.Empty;
        }

        static Connector() {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Flows", "Connector", DataTypeKind.Class, typeof(Connector), typeof(FlowItem), (Type[])null, new Func<DataType, object>(type => new Connector()), new Action<DataType, DataCollection<DataMember>>(LoadTypeMembers), (DataSerializer)null);
            SourceProperty = DataProperty.Create(DataTypeInstance, "Source", typeof(Step), null, DataPropertyFlags.None);
            TargetProperty = DataProperty.Create(DataTypeInstance, "Target", typeof(Step), null, DataPropertyFlags.None);
            TransitionSourceViewProperty = DataProperty.Create(DataTypeInstance, "TransitionSourceView", DocRefDataType.Instance, null, DataPropertyFlags.None);
            TransitionSourceStateProperty = DataProperty.Create(DataTypeInstance, "TransitionSourceState", typeof(string), string.Empty, DataPropertyFlags.None);
            TransitionTargetViewProperty = DataProperty.Create(DataTypeInstance, "TransitionTargetView", DocRefDataType.Instance, null, DataPropertyFlags.None);
            TransitionTargetStateProperty = DataProperty.Create(DataTypeInstance, "TransitionTargetState", typeof(string), string.Empty, DataPropertyFlags.None);
            TransitionEventNameProperty = DataProperty.Create(DataTypeInstance, "TransitionEventName", typeof(string), string.Empty, DataPropertyFlags.None);
            TransitionTriggerProperty = DataProperty.Create(DataTypeInstance, "TransitionTrigger", typeof(string), string.Empty, DataPropertyFlags.None);
            TransitionConditionProperty = DataProperty.Create(DataTypeInstance, "TransitionCondition", typeof(string), string.Empty, DataPropertyFlags.None);
            TransitionRootProperty = DataProperty.Create(DataTypeInstance, "TransitionRoot", typeof(string), string.Empty, DataPropertyFlags.None);
            BidirectionalProperty = DataProperty.Create(DataTypeInstance, "Bidirectional", typeof(bool), false, DataPropertyFlags.None);
            RevertTransitionEventNameProperty = DataProperty.Create(DataTypeInstance, "RevertTransitionEventName", typeof(string), string.Empty, DataPropertyFlags.None);
            RevertTransitionTriggerProperty = DataProperty.Create(DataTypeInstance, "RevertTransitionTrigger", typeof(string), string.Empty, DataPropertyFlags.None);
            RevertTransitionConditionProperty = DataProperty.Create(DataTypeInstance, "RevertTransitionCondition", typeof(string), string.Empty, DataPropertyFlags.None);
            RevertTransitionRootProperty = DataProperty.Create(DataTypeInstance, "RevertTransitionRoot", typeof(string), string.Empty, DataPropertyFlags.None);
            MiddleXProperty = DataProperty.Create(DataTypeInstance, "MiddleX", typeof(int), 0, DataPropertyFlags.None);
            MiddleYProperty = DataProperty.Create(DataTypeInstance, "MiddleY", typeof(int), 0, DataPropertyFlags.None);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DesignMetadata metadata = new DesignMetadata();
            metadata.IsDeletable = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public Connector() {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
            collection.Capacity = 17;
            collection.Add(SourceProperty);
            collection.Add(TargetProperty);
            collection.Add(TransitionSourceViewProperty);
            collection.Add(TransitionSourceStateProperty);
            collection.Add(TransitionTargetViewProperty);
            collection.Add(TransitionTargetStateProperty);
            collection.Add(TransitionEventNameProperty);
            collection.Add(TransitionTriggerProperty);
            collection.Add(TransitionConditionProperty);
            collection.Add(TransitionRootProperty);
            collection.Add(BidirectionalProperty);
            collection.Add(RevertTransitionEventNameProperty);
            collection.Add(RevertTransitionTriggerProperty);
            collection.Add(RevertTransitionConditionProperty);
            collection.Add(RevertTransitionRootProperty);
            collection.Add(MiddleXProperty);
            collection.Add(MiddleYProperty);
        }

        public override DataType GetDataType() {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer) {
            writer.WriteDataObject(SourceProperty, this._source);
            writer.WriteDataObject(TargetProperty, this._target);
            writer.WriteObject(TransitionSourceViewProperty, this._transitionSourceView);
            writer.WriteString(TransitionSourceStateProperty, this._transitionSourceState);
            writer.WriteObject(TransitionTargetViewProperty, this._transitionTargetView);
            writer.WriteString(TransitionTargetStateProperty, this._transitionTargetState);
            writer.WriteString(TransitionEventNameProperty, this._transitionEventName);
            writer.WriteString(TransitionTriggerProperty, this._transitionTrigger);
            writer.WriteString(TransitionConditionProperty, this._transitionCondition);
            writer.WriteString(TransitionRootProperty, this._transitionRoot);
            writer.WriteBool(BidirectionalProperty, this._bidirectional);
            writer.WriteString(RevertTransitionEventNameProperty, this._revertTransitionEventName);
            writer.WriteString(RevertTransitionTriggerProperty, this._revertTransitionTrigger);
            writer.WriteString(RevertTransitionConditionProperty, this._revertTransitionCondition);
            writer.WriteString(RevertTransitionRootProperty, this._revertTransitionRoot);
            writer.WriteInt(MiddleXProperty, this._middleX);
            writer.WriteInt(MiddleYProperty, this._middleY);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
            if (prop == SourceProperty) {
                return this.Source;
            }
            if (prop == TargetProperty) {
                return this.Target;
            }
            if (prop == TransitionSourceViewProperty) {
                return this.TransitionSourceView;
            }
            if (prop == TransitionSourceStateProperty) {
                return this.TransitionSourceState;
            }
            if (prop == TransitionTargetViewProperty) {
                return this.TransitionTargetView;
            }
            if (prop == TransitionTargetStateProperty) {
                return this.TransitionTargetState;
            }
            if (prop == TransitionEventNameProperty) {
                return this.TransitionEventName;
            }
            if (prop == TransitionTriggerProperty) {
                return this.TransitionTrigger;
            }
            if (prop == TransitionConditionProperty) {
                return this.TransitionCondition;
            }
            if (prop == TransitionRootProperty) {
                return this.TransitionRoot;
            }
            if (prop == BidirectionalProperty) {
                return this.Bidirectional;
            }
            if (prop == RevertTransitionEventNameProperty) {
                return this.RevertTransitionEventName;
            }
            if (prop == RevertTransitionTriggerProperty) {
                return this.RevertTransitionTrigger;
            }
            if (prop == RevertTransitionConditionProperty) {
                return this.RevertTransitionCondition;
            }
            if (prop == RevertTransitionRootProperty) {
                return this.RevertTransitionRoot;
            }
            if (prop == MiddleXProperty) {
                return this.MiddleX;
            }
            if (prop == MiddleYProperty) {
                return this.MiddleY;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value) {
            if (prop == SourceProperty) {
                this.Source = (Step)value;
            }
            else if (prop == TargetProperty) {
                this.Target = (Step)value;
            }
            else if (prop == TransitionSourceViewProperty) {
                this.TransitionSourceView = (DocRef)value;
            }
            else if (prop == TransitionSourceStateProperty) {
                this.TransitionSourceState = (string)value;
            }
            else if (prop == TransitionTargetViewProperty) {
                this.TransitionTargetView = (DocRef)value;
            }
            else if (prop == TransitionTargetStateProperty) {
                this.TransitionTargetState = (string)value;
            }
            else if (prop == TransitionEventNameProperty) {
                this.TransitionEventName = (string)value;
            }
            else if (prop == TransitionTriggerProperty) {
                this.TransitionTrigger = (string)value;
            }
            else if (prop == TransitionConditionProperty) {
                this.TransitionCondition = (string)value;
            }
            else if (prop == TransitionRootProperty) {
                this.TransitionRoot = (string)value;
            }
            else if (prop == BidirectionalProperty) {
                this.Bidirectional = (bool)value;
            }
            else if (prop == RevertTransitionEventNameProperty) {
                this.RevertTransitionEventName = (string)value;
            }
            else if (prop == RevertTransitionTriggerProperty) {
                this.RevertTransitionTrigger = (string)value;
            }
            else if (prop == RevertTransitionConditionProperty) {
                this.RevertTransitionCondition = (string)value;
            }
            else if (prop == RevertTransitionRootProperty) {
                this.RevertTransitionRoot = (string)value;
            }
            else if (prop == MiddleXProperty) {
                this.MiddleX = (int)value;
            }
            else if (prop == MiddleYProperty) {
                this.MiddleY = (int)value;
            }
            else {
                base.SetValue(prop, value);
            }
        }
        
        private void Initialize() {
            this.TransitionSourceState = string.Empty;
            this.TransitionTargetState = string.Empty;
            this.TransitionEventName = string.Empty;
            this.TransitionTrigger = string.Empty;
            this.TransitionCondition = string.Empty;
            this.TransitionRoot = string.Empty;

            this.RevertTransitionEventName = string.Empty;
            this.RevertTransitionTrigger = string.Empty;
            this.RevertTransitionCondition = string.Empty;
            this.RevertTransitionRoot = string.Empty;
        }
        
        private void OnSourcePropertyChanged(Step oldValue, Step newValue) {
            if (oldValue != null) {
                oldValue.Connectors.Remove(this);
            }

            if (newValue != null) {
                newValue.Connectors.Add(this);
            }
        }
        
        private void OnTargetPropertyChanged(Step oldValue, Step newValue) {
            if (oldValue != null) {
                oldValue.Connectors.Remove(this);
            }

            if (newValue != null) {
                newValue.Connectors.Add(this);
            }
        }

        public Step Source {
            get {
                return this._source;
            }
            set {
                if (this._source != value) {
                    DataObjectImpl.SetDataObjectValue<Step>(this, SourceProperty, value, this.OnSourcePropertyChanged, ref this._source);
                }
            }
        }

        public Step Target {
            get {
                return this._target;
            }
            set {
                if (this._target != value) {
                    DataObjectImpl.SetDataObjectValue<Step>(this, TargetProperty, value, this.OnTargetPropertyChanged, ref this._target);
                }
            }
        }

        public DocRef TransitionSourceView {
            get {
                return this._transitionSourceView;
            }
            set {
                if (this._transitionSourceView != value) {
                    DataObjectImpl.SetValue<DocRef>(this, TransitionSourceViewProperty, value, null, ref this._transitionSourceView);
                }
            }
        }

        public string TransitionSourceState {
            get {
                return this._transitionSourceState;
            }
            set {
                if (this._transitionSourceState != value) {
                    DataObjectImpl.ValidateStringValue(value, "TransitionSourceState");
                    DataObjectImpl.SetValue<string>(this, TransitionSourceStateProperty, value, null, ref this._transitionSourceState);
                }
            }
        }

        public DocRef TransitionTargetView {
            get {
                return this._transitionTargetView;
            }
            set {
                if (this._transitionTargetView != value) {
                    DataObjectImpl.SetValue<DocRef>(this, TransitionTargetViewProperty, value, null, ref this._transitionTargetView);
                }
            }
        }

        public string TransitionTargetState {
            get {
                return this._transitionTargetState;
            }
            set {
                if (this._transitionTargetState != value) {
                    DataObjectImpl.ValidateStringValue(value, "TransitionTargetState");
                    DataObjectImpl.SetValue<string>(this, TransitionTargetStateProperty, value, null, ref this._transitionTargetState);
                }
            }
        }

        public string TransitionEventName {
            get {
                return this._transitionEventName;
            }
            set {
                if (this._transitionEventName != value) {
                    DataObjectImpl.ValidateStringValue(value, "TransitionEventName");
                    DataObjectImpl.SetValue<string>(this, TransitionEventNameProperty, value, null, ref this._transitionEventName);
                }
            }
        }

        public string TransitionTrigger {
            get {
                return this._transitionTrigger;
            }
            set {
                if (this._transitionTrigger != value) {
                    DataObjectImpl.ValidateStringValue(value, "TransitionTrigger");
                    DataObjectImpl.SetValue<string>(this, TransitionTriggerProperty, value, null, ref this._transitionTrigger);
                }
            }
        }

        public string TransitionCondition {
            get {
                return this._transitionCondition;
            }
            set {
                if (this._transitionCondition != value) {
                    DataObjectImpl.ValidateStringValue(value, "TransitionCondition");
                    DataObjectImpl.SetValue<string>(this, TransitionConditionProperty, value, null, ref this._transitionCondition);
                }
            }
        }

        public string TransitionRoot {
            get {
                return this._transitionRoot;
            }
            set {
                if (this._transitionRoot != value) {
                    DataObjectImpl.ValidateStringValue(value, "TransitionRoot");
                    DataObjectImpl.SetValue<string>(this, TransitionRootProperty, value, null, ref this._transitionRoot);
                }
            }
        }

        public bool Bidirectional {
            get {
                return this._bidirectional;
            }
            set {
                if (this._bidirectional != value) {
                    DataObjectImpl.SetValue<bool>(this, BidirectionalProperty, value, null, ref this._bidirectional);
                }
            }
        }

        public string RevertTransitionEventName {
            get {
                return this._revertTransitionEventName;
            }
            set {
                if (this._revertTransitionEventName != value) {
                    DataObjectImpl.ValidateStringValue(value, "RevertTransitionEventName");
                    DataObjectImpl.SetValue<string>(this, RevertTransitionEventNameProperty, value, null, ref this._revertTransitionEventName);
                }
            }
        }

        public string RevertTransitionTrigger {
            get {
                return this._revertTransitionTrigger;
            }
            set {
                if (this._revertTransitionTrigger != value) {
                    DataObjectImpl.ValidateStringValue(value, "RevertTransitionTrigger");
                    DataObjectImpl.SetValue<string>(this, RevertTransitionTriggerProperty, value, null, ref this._revertTransitionTrigger);
                }
            }
        }

        public string RevertTransitionCondition {
            get {
                return this._revertTransitionCondition;
            }
            set {
                if (this._revertTransitionCondition != value) {
                    DataObjectImpl.ValidateStringValue(value, "RevertTransitionCondition");
                    DataObjectImpl.SetValue<string>(this, RevertTransitionConditionProperty, value, null, ref this._revertTransitionCondition);
                }
            }
        }

        public string RevertTransitionRoot {
            get {
                return this._revertTransitionRoot;
            }
            set {
                if (this._revertTransitionRoot != value) {
                    DataObjectImpl.ValidateStringValue(value, "RevertTransitionRoot");
                    DataObjectImpl.SetValue<string>(this, RevertTransitionRootProperty, value, null, ref this._revertTransitionRoot);
                }
            }
        }

        public int MiddleX {
            get {
                return this._middleX;
            }
            set {
                if (this._middleX != value) {
                    DataObjectImpl.SetValue<int>(this, MiddleXProperty, value, null, ref this._middleX);
                }
            }
        }

        public int MiddleY {
            get {
                return this._middleY;
            }
            set {
                if (this._middleY != value) {
                    DataObjectImpl.SetValue<int>(this, MiddleYProperty, value, null, ref this._middleY);
                }
            }
        }
    }
}

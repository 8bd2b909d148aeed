using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Flows.Tasks;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Flows;
using B = Infragistics.Prototypes.Model;
using C = Infragistics.Prototypes.Documents.Flows;
using T = Infragistics.Prototypes.Documents.Flows.Tasks;

namespace Infragistics.Prototypes.Documents.Flows
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class FlowBindings
    {

        #region Members

        public readonly static DataType
        DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Documents.Flows",
            "FlowBindings",
            DataTypeKind.DataTypeBehavior,
            typeof(FlowBindings),
            typeof(DataObject),
            null,
            DataObjectImpl.ThrowCreateInstanceNotSupported,
            LoadTypeMembers,
            null);

        static DataBindingGroup<B.Flows.Flow, C.Controls.FlowPanel> _flowContent;
        static DataBindingGroup<B.Flows.Step, C.Controls.FlowStep> _stepContent;
        static DataBindingGroup<B.Flows.Connector, C.Controls.FlowConnector> _connectorContent;
        static DataBindingGroup<T.PartialConnector, C.Controls.FlowConnector> _partialConnectorContent;

        #endregion

        #region Methods

        private static void InitializeStep(Object source, Object element, IRenderContext renderContext)
        {
            var visualElement = (C.Controls.FlowStep)element;
            var flowstepMD = B.Flows.Step.DataTypeInstance.GetMetadata<DesignMetadata>(true);
            if (flowstepMD != null)
            {
                visualElement.MinHeight = flowstepMD.MinHeight;
                visualElement.MinWidth  = flowstepMD.MinWidth;
            }

            // Needs to be visual element
            visualElement.UpdateDesignTimeStyles();

            // Needs to be step model
            var stepModel = (B.Flows.Step)source;
            // Hookup base SizeChanged event
            visualElement.SizeChanged += delegate(object sender, SizeChangedEventArgs args)
            {
                var typedSender = (C.Controls.FlowStep)sender;
                stepModel.Height = (int)typedSender.ThumbnailPanel.ActualHeight;
                stepModel.Width  = (int)typedSender.ThumbnailPanel.ActualWidth;
                stepModel.VisualHeight = (int)typedSender.ActualHeight;
                stepModel.VisualWidth = (int)typedSender.ActualWidth;
            };
        }
        private static Point NewPoint(Double x, Double y)
        {
            return new Point(x, y);
        }
        private static Rect NewRect(Double x, Double y, Double width, Double height)
        {
            return new Rect(x, y, width, height);
        }
        private static Visibility ToVisibility(Boolean visible)
        {
            return visible ? Visibility.Visible : Visibility.Collapsed;
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;

            collection.Add(new DataBindings(DataTypeInstance, "FlowContent", typeof(B.Flows.Flow), typeof(C.Controls.FlowPanel), () => FlowContent));
            DataObjectImpl.SetMetadataCapacity(collection[collection.Count - 1], 0);

            collection.Add(new DataBindings(DataTypeInstance, "StepContent", typeof(B.Flows.Step), typeof(C.Controls.FlowStep), () => StepContent));
            DataObjectImpl.SetMetadataCapacity(collection[collection.Count - 1], 1);
            {
                var meta = new StylePartMetadata();
                meta.InitializeMethod = InitializeStep;
                DataObjectImpl.AddMetadata(collection[collection.Count - 1], meta);
            }

            collection.Add(new DataBindings(DataTypeInstance, "ConnectorContent", typeof(B.Flows.Connector), typeof(C.Controls.FlowConnector), () => ConnectorContent));
            DataObjectImpl.SetMetadataCapacity(collection[collection.Count - 1], 0);

            collection.Add(new DataBindings(DataTypeInstance, "PartialConnectorContent", typeof(T.PartialConnector), typeof(C.Controls.FlowConnector), () => PartialConnectorContent));
            DataObjectImpl.SetMetadataCapacity(collection[collection.Count - 1], 0);
        }

        #endregion

        #region Categories

        public static DataBindingGroup<B.Flows.Flow, C.Controls.FlowPanel> FlowContent
        {
            get
            {
                if (_flowContent == null)
                {
                    var definitions = new DataBindingDefinition[1];
                    _flowContent = new DataBindingGroup<B.Flows.Flow, C.Controls.FlowPanel>(definitions);
                    definitions[0] = DataBindingDefinition.SourceItems<B.Flows.Flow, C.Controls.FlowPanel>(
                        (o, e) => e.RegisterDependency(o, "Items").Items
                        , (o, e) => e.RegisterBoundProperty(e.RegisterDependency(o, "Children"), null, "Children").Children
                        , DataConverterCatalog.GetConverterInstance(typeof(RenderConverter))
                        , null);
                }

                return _flowContent;
            }
        }

        public static DataBindingGroup<B.Flows.Step, C.Controls.FlowStep> StepContent
        {
            get
            {
                if (_stepContent == null)
                {
                    var definitions = new DataBindingDefinition[13];
                    _stepContent = new DataBindingGroup<B.Flows.Step, C.Controls.FlowStep>(definitions);
                    definitions[0] = DataBindingDefinition.SourceToTarget<B.Flows.Step, C.Controls.FlowStep, Int32, Double>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Width").Width
                        , o => o.Width
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "Width").Width = v
                        , null, null);
                    definitions[1] = DataBindingDefinition.SourceToTarget<B.Flows.Step, C.Controls.FlowStep, Int32, Double>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Width").Width
                        , o => o.ThumbnailPanel.Width
                        , (o, e, v) => e.RegisterBoundProperty(e.RegisterBoundProperty(o, null, "ThumbnailPanel").ThumbnailPanel, null, "Width").Width = v
                        , null, null);
                    definitions[2] = DataBindingDefinition.SourceToTarget<B.Flows.Step, C.Controls.FlowStep, Int32, Double>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Height").Height
                        , o => o.ThumbnailPanel.Height
                        , (o, e, v) => e.RegisterBoundProperty(e.RegisterBoundProperty(o, null, "ThumbnailPanel").ThumbnailPanel, null, "Height").Height = v
                        , null, null);
                    definitions[3] = DataBindingDefinition.SourceToTarget<B.Flows.Step, C.Controls.FlowStep, String, String>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Text").Text
                        , o => o.DescriptionText
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "DescriptionText").DescriptionText = v
                        , null, null);
                    definitions[4] = DataBindingDefinition.SourceToTarget<B.Flows.Step, C.Controls.FlowStep, String, String>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Title").Title
                        , o => o.TitleText
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "TitleText").TitleText = v
                        , null, null);
                    definitions[5] = DataBindingDefinition.SourceToTarget<B.Flows.Step, C.Controls.FlowStep, Int32, Int32>(
                        null, null
                        , (o, e) => 10
                        , o => Canvas.GetZIndex(o)
                        , (o, e, v) => Canvas.SetZIndex(e.RegisterBoundProperty(o, typeof(Canvas), "ZIndex"), v)
                        , null, null);
                    definitions[6] = DataBindingDefinition.SourceToTarget<B.Flows.Step, C.Controls.FlowStep, Boolean, Boolean>(
                        null, null
                        , (o, e) => StepInternals.GetIsCommitted(e.RegisterDependency(o, "IsCommitted"))
                        , o => o.IsCommitted
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "IsCommitted").IsCommitted = v
                        , null, null);
                    definitions[7] = DataBindingDefinition.SourceToTarget<B.Flows.Step, C.Controls.FlowStep, Boolean, Boolean>(
                        null, null
                        , (o, e) => StepInternals.GetIsTransparent(e.RegisterDependency(o, "IsTransparent"))
                        , o => o.IsTransparent
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "IsTransparent").IsTransparent = v
                        , null, null);
                    definitions[8] = DataBindingDefinition.SourceToTarget<B.Flows.Step, C.Controls.FlowStep, B.Flows.Step, ImageSource>(
                        null, null
                        , (o, e) => o
                        , o => o.Thumbnail
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "Thumbnail").Thumbnail = v
                        , null, null);
                    definitions[9] = DataBindingDefinition.SourceToTarget<B.Flows.Step, C.Controls.FlowStep, B.DocRef, B.DocRef>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "ContentImage").ContentImage
                        , o => o.ThumbnailPath
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "ThumbnailPath").ThumbnailPath = v
                        , null, null);
                    definitions[10] = DataBindingDefinition.SourceToTarget<B.Flows.Step, C.Controls.FlowStep, String, String>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "ContentScene").ContentScene
                        , o => o.Scene
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "Scene").Scene = v
                        , null, null);
                    definitions[11] = DataBindingDefinition.SourceToTarget<B.Flows.Step, C.Controls.FlowStep, Int32, Int32>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "X").X
                        , o => C.Controls.FlowPanel.GetLeft(o)
                        , (o, e, v) => C.Controls.FlowPanel.SetLeft(e.RegisterBoundProperty(o, typeof(C.Controls.FlowPanel), "Left"), v)
                        , null, null);
                    definitions[12] = DataBindingDefinition.SourceToTarget<B.Flows.Step, C.Controls.FlowStep, Int32, Int32>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Y").Y
                        , o => C.Controls.FlowPanel.GetTop(o)
                        , (o, e, v) => C.Controls.FlowPanel.SetTop(e.RegisterBoundProperty(o, typeof(C.Controls.FlowPanel), "Top"), v)
                        , null, null);
                }

                return _stepContent;
            }
        }

        public static DataBindingGroup<B.Flows.Connector, C.Controls.FlowConnector> ConnectorContent
        {
            get
            {
                if (_connectorContent == null)
                {
                    var definitions = new DataBindingDefinition[8];
                    _connectorContent = new DataBindingGroup<B.Flows.Connector, C.Controls.FlowConnector>(definitions);
                    definitions[0] = DataBindingDefinition.SourceToTarget<B.Flows.Connector, C.Controls.FlowConnector, Rect, Rect>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Source").Source != null ? NewRect(e.RegisterDependency(o.Source, "X").X, e.RegisterDependency(o.Source, "Y").Y, e.RegisterDependency(o.Source, "Width").Width, e.RegisterDependency(o.Source, "Height").Height) : Rect.Empty
                        , o => o.Source
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "Source").Source = v
                        , null, null);
                    definitions[1] = DataBindingDefinition.SourceToTarget<B.Flows.Connector, C.Controls.FlowConnector, Rect, Rect>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Source").Source != null ? NewRect(e.RegisterDependency(o.Source, "X").X, e.RegisterDependency(o.Source, "Y").Y, e.RegisterDependency(o.Source, "VisualWidth").VisualWidth, e.RegisterDependency(o.Source, "VisualHeight").VisualHeight) : Rect.Empty
                        , o => o.SourceTotalSize
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "SourceTotalSize").SourceTotalSize = v
                        , null, null);
                    definitions[2] = DataBindingDefinition.SourceToTarget<B.Flows.Connector, C.Controls.FlowConnector, Rect, Rect>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Target").Target != null ? NewRect(e.RegisterDependency(o.Target, "X").X, e.RegisterDependency(o.Target, "Y").Y, e.RegisterDependency(o.Target, "Width").Width, e.RegisterDependency(o.Target, "Height").Height) : Rect.Empty
                        , o => o.Target
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "Target").Target = v
                        , null, null);
                    definitions[3] = DataBindingDefinition.SourceToTarget<B.Flows.Connector, C.Controls.FlowConnector, Rect, Rect>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Target").Target != null ? NewRect(e.RegisterDependency(o.Target, "X").X, e.RegisterDependency(o.Target, "Y").Y, e.RegisterDependency(o.Target, "VisualWidth").VisualWidth, e.RegisterDependency(o.Target, "VisualHeight").VisualHeight) : Rect.Empty
                        , o => o.TargetTotalSize
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "TargetTotalSize").TargetTotalSize = v
                        , null, null);
                    definitions[4] = DataBindingDefinition.SourceToTarget<B.Flows.Connector, C.Controls.FlowConnector, Boolean, Boolean>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Bidirectional").Bidirectional
                        , o => o.Bidirectional
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "Bidirectional").Bidirectional = v
                        , null, null);
                    definitions[5] = DataBindingDefinition.SourceToTarget<B.Flows.Connector, C.Controls.FlowConnector, Int32, Int32>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "MiddleX").MiddleX
                        , o => o.MiddleX
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "MiddleX").MiddleX = v
                        , null, null);
                    definitions[6] = DataBindingDefinition.SourceToTarget<B.Flows.Connector, C.Controls.FlowConnector, Int32, Int32>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "MiddleY").MiddleY
                        , o => o.MiddleY
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "MiddleY").MiddleY = v
                        , null, null);
                    definitions[7] = DataBindingDefinition.SourceToTarget<B.Flows.Connector, C.Controls.FlowConnector, Int32, Int32>(
                        null, null
                        , (o, e) => 0
                        , o => Canvas.GetZIndex(o)
                        , (o, e, v) => Canvas.SetZIndex(e.RegisterBoundProperty(o, typeof(Canvas), "ZIndex"), v)
                        , null, null);
                }

                return _connectorContent;
            }
        }

        public static DataBindingGroup<T.PartialConnector, C.Controls.FlowConnector> PartialConnectorContent
        {
            get
            {
                if (_partialConnectorContent == null)
                {
                    var definitions = new DataBindingDefinition[9];
                    _partialConnectorContent = new DataBindingGroup<T.PartialConnector, C.Controls.FlowConnector>(definitions);
                    definitions[0] = DataBindingDefinition.SourceToTarget<T.PartialConnector, C.Controls.FlowConnector, Rect, Rect>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Source").Source != null ? NewRect(e.RegisterDependency(o.Source, "X").X, e.RegisterDependency(o.Source, "Y").Y, e.RegisterDependency(o.Source, "Width").Width, e.RegisterDependency(o.Source, "Height").Height) : Rect.Empty
                        , o => o.Source
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "Source").Source = v
                        , null, null);
                    definitions[1] = DataBindingDefinition.SourceToTarget<T.PartialConnector, C.Controls.FlowConnector, Rect, Rect>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Source").Source != null ? NewRect(e.RegisterDependency(o.Source, "X").X, e.RegisterDependency(o.Source, "Y").Y, e.RegisterDependency(o.Source, "VisualWidth").VisualWidth, e.RegisterDependency(o.Source, "VisualHeight").VisualHeight) : Rect.Empty
                        , o => o.SourceTotalSize
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "SourceTotalSize").SourceTotalSize = v
                        , null, null);
                    definitions[2] = DataBindingDefinition.SourceToTarget<T.PartialConnector, C.Controls.FlowConnector, Rect, Rect>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Target").Target != null ? NewRect(e.RegisterDependency(o.Target, "X").X, e.RegisterDependency(o.Target, "Y").Y, e.RegisterDependency(o.Target, "Width").Width, e.RegisterDependency(o.Target, "Height").Height) : Rect.Empty
                        , o => o.Target
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "Target").Target = v
                        , null, null);
                    definitions[3] = DataBindingDefinition.SourceToTarget<T.PartialConnector, C.Controls.FlowConnector, Rect, Rect>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Target").Target != null ? NewRect(e.RegisterDependency(o.Target, "X").X, e.RegisterDependency(o.Target, "Y").Y, e.RegisterDependency(o.Target, "VisualWidth").VisualWidth, e.RegisterDependency(o.Target, "VisualHeight").VisualHeight) : Rect.Empty
                        , o => o.TargetTotalSize
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "TargetTotalSize").TargetTotalSize = v
                        , null, null);
                    definitions[4] = DataBindingDefinition.SourceToTarget<T.PartialConnector, C.Controls.FlowConnector, Point, Point>(
                        null, null
                        , (o, e) => NewPoint(e.RegisterDependency(o, "EndX").EndX, e.RegisterDependency(o, "EndY").EndY)
                        , o => o.End
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "End").End = v
                        , null, null);
                    definitions[5] = DataBindingDefinition.SourceToTarget<T.PartialConnector, C.Controls.FlowConnector, Point, Point>(
                        null, null
                        , (o, e) => NewPoint(e.RegisterDependency(o, "StartX").StartX, e.RegisterDependency(o, "StartY").StartY)
                        , o => o.Start
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "Start").Start = v
                        , null, null);
                    definitions[6] = DataBindingDefinition.SourceToTarget<T.PartialConnector, C.Controls.FlowConnector, Visibility, Visibility>(
                        null, null
                        , (o, e) => ToVisibility(e.RegisterDependency(o, "Visible").Visible)
                        , o => o.Visibility
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "Visibility").Visibility = v
                        , null, null);
                    definitions[7] = DataBindingDefinition.SourceToTarget<T.PartialConnector, C.Controls.FlowConnector, Boolean, Boolean>(
                        null, null
                        , (o, e) => e.RegisterDependency(o, "Bidirectional").Bidirectional
                        , o => o.Bidirectional
                        , (o, e, v) => e.RegisterBoundProperty(o, null, "Bidirectional").Bidirectional = v
                        , null, null);
                    definitions[8] = DataBindingDefinition.SourceToTarget<T.PartialConnector, C.Controls.FlowConnector, Int32, Int32>(
                        null, null
                        , (o, e) => 20
                        , o => Canvas.GetZIndex(o)
                        , (o, e, v) => Canvas.SetZIndex(e.RegisterBoundProperty(o, typeof(Canvas), "ZIndex"), v)
                        , null, null);
                }

                return _partialConnectorContent;
            }
        }

        #endregion
    }
}

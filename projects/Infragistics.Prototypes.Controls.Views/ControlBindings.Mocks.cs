/*
 * Supplies six lazily built, cached binding groups, each linking one kind of mock model object
 * (video player, gauge, chart, map, web cam, cover flow) to a ReplaceableContentControl. Every
 * group holds two source-to-target definitions. The first copies the mock's Style onto the
 * control. The second resolves the mock's MockType against that mock class's ElementList through
 * MockBase.GetResourceKey and writes the resulting string to the control's ResourceKey. Source
 * reads go through RegisterDependency and target writes go through RegisterBoundProperty on the
 * DataEvaluation passed to each lambda.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
namespace Infragistics.Prototypes.Controls.Views.Bindings 
{
	using MapMock = Infragistics.Prototypes.Model.Views.Controls.MapMock; // not the control of the enclosing namespace

	/// <summary>
	/// A static class which contains different implementations for data bindings.
	/// </summary>
	public static partial class ControlBindings
	{
		/// <summary>
		/// Get the VideoPlayerMockContent binding.
		/// </summary>
		public static DataBindingGroup<VideoPlayerMock, ReplaceableContentControl> VideoPlayerMockContent
		{
			get
			{
				// The group is built only on the first access, while the backing field is still
				// null; every later access returns that same instance.
				if (_videoPlayerMockContent == null)
				{
					// Two slots: index 0 carries the Style binding and index 1 carries the
					// ResourceKey binding.
					DataBindingDefinition[] bindDefs = new DataBindingDefinition[2];
					// The group is created with the array and stored in the field before the slots
					// are filled, so both definitions are written into the very array the group
					// was given.
					_videoPlayerMockContent = new DataBindingGroup<VideoPlayerMock, ReplaceableContentControl>( bindDefs );
					// For the source, the lambda registers a dependency on the mock's "Style"
					// property and returns its Style. For the target, the getter and setter cast
					// the control to FrameworkElement to reach Style, and the setter registers
					// "Style" as the bound property before assigning the value.
					bindDefs[ 0 ] = DataBindingDefinition.SourceToTarget( (VideoPlayerMock)null, (ReplaceableContentControl)null, (VideoPlayerMock o, DataEvaluation e) => e.RegisterDependency<VideoPlayerMock>( o, "Style" ).Style, (ReplaceableContentControl o) => ((System.Windows.FrameworkElement)o).Style, (ReplaceableContentControl o, DataEvaluation e, System.Windows.Style v) => ((System.Windows.FrameworkElement)( e.RegisterBoundProperty<ReplaceableContentControl>( o, null, "Style" ) )).Style = v, null, null );
					// The mock's MockType is read after a dependency on "MockType" is registered.
					// It is then looked up in VideoPlayerMock.ElementList by
					// MockBase.GetResourceKey. The string result is assigned to ResourceKey once
					// that property is registered as bound on the control.
					bindDefs[ 1 ] = DataBindingDefinition.SourceToTarget( (VideoPlayerMock)null, (ReplaceableContentControl)null, (VideoPlayerMock o, DataEvaluation e) => MockBase.GetResourceKey( e.RegisterDependency<VideoPlayerMock>( o, "MockType" ).MockType, VideoPlayerMock.ElementList ), (ReplaceableContentControl o) =>  o.ResourceKey, (ReplaceableContentControl o, DataEvaluation e, string v) => { e.RegisterBoundProperty<ReplaceableContentControl>( o, null, "ResourceKey" ).ResourceKey = v; }, null, null );
				}
				// Returns the cached group, whether it was created just now or on an earlier call.
				return _videoPlayerMockContent;
			}
		}
		
		/// <summary>
		/// Get the GaugeMockContent binding.
		/// </summary>
		public static DataBindingGroup<GaugeMock, ReplaceableContentControl> GaugeMockContent
		{
			get
			{
				// Same lazy, two-binding construction as VideoPlayerMockContent, with GaugeMock as
				// the source type.
				if (_gaugeMockContent == null)
				{
					DataBindingDefinition[] bindDefs = new DataBindingDefinition[2];
					_gaugeMockContent = new DataBindingGroup<GaugeMock, ReplaceableContentControl>( bindDefs );
					bindDefs[ 0 ] = DataBindingDefinition.SourceToTarget( (GaugeMock)null, (ReplaceableContentControl)null, (GaugeMock o, DataEvaluation e) => e.RegisterDependency<GaugeMock>( o, "Style" ).Style, (ReplaceableContentControl o) => ((System.Windows.FrameworkElement)o).Style, (ReplaceableContentControl o, DataEvaluation e, System.Windows.Style v) => ((System.Windows.FrameworkElement)( e.RegisterBoundProperty<ReplaceableContentControl>( o, null, "Style" ) )).Style = v, null, null );
					// The resource key comes from GaugeMock.ElementList, so each mock type maps
					// its MockType through its own element list.
					bindDefs[ 1 ] = DataBindingDefinition.SourceToTarget( (GaugeMock)null, (ReplaceableContentControl)null, (GaugeMock o, DataEvaluation e) => MockBase.GetResourceKey( e.RegisterDependency<GaugeMock>( o, "MockType" ).MockType, GaugeMock.ElementList ), (ReplaceableContentControl o) =>  o.ResourceKey, (ReplaceableContentControl o, DataEvaluation e, string v) => { e.RegisterBoundProperty<ReplaceableContentControl>( o, null, "ResourceKey" ).ResourceKey = v; }, null, null );
				}
				return _gaugeMockContent;
			}
		}
		
		/// <summary>
		/// Get the ChartMockContent binding.
		/// </summary>
		public static DataBindingGroup<ChartMock, ReplaceableContentControl> ChartMockContent
		{
			get
			{
				// Same layout again: Style in slot 0 and the ResourceKey lookup in slot 1, here
				// for ChartMock.
				if (_chartMockContent == null)
				{
					DataBindingDefinition[] bindDefs = new DataBindingDefinition[2];
					_chartMockContent = new DataBindingGroup<ChartMock, ReplaceableContentControl>( bindDefs );
					bindDefs[ 0 ] = DataBindingDefinition.SourceToTarget( (ChartMock)null, (ReplaceableContentControl)null, (ChartMock o, DataEvaluation e) => e.RegisterDependency<ChartMock>( o, "Style" ).Style, (ReplaceableContentControl o) => ((System.Windows.FrameworkElement)o).Style, (ReplaceableContentControl o, DataEvaluation e, System.Windows.Style v) => ((System.Windows.FrameworkElement)( e.RegisterBoundProperty<ReplaceableContentControl>( o, null, "Style" ) )).Style = v, null, null );
					// ChartMock.ElementList supplies the lookup table for the key.
					bindDefs[ 1 ] = DataBindingDefinition.SourceToTarget( (ChartMock)null, (ReplaceableContentControl)null, (ChartMock o, DataEvaluation e) => MockBase.GetResourceKey( e.RegisterDependency<ChartMock>( o, "MockType" ).MockType, ChartMock.ElementList ), (ReplaceableContentControl o) =>  o.ResourceKey, (ReplaceableContentControl o, DataEvaluation e, string v) => { e.RegisterBoundProperty<ReplaceableContentControl>( o, null, "ResourceKey" ).ResourceKey = v; }, null, null );
				}
				return _chartMockContent;
			}
		}
		
		/// <summary>
		/// Get the MapMockContent binding.
		/// </summary>
		public static DataBindingGroup<MapMock, ReplaceableContentControl> MapMockContent
		{
			get
			{
				// MapMock here is the alias declared at the top of the namespace, so both the
				// source type and the ElementList below belong to the Model.Views.Controls class.
				if (_mapMockContent == null)
				{
					DataBindingDefinition[] bindDefs = new DataBindingDefinition[2];
					_mapMockContent = new DataBindingGroup<MapMock, ReplaceableContentControl>( bindDefs );
					bindDefs[ 0 ] = DataBindingDefinition.SourceToTarget( (MapMock)null, (ReplaceableContentControl)null, (MapMock o, DataEvaluation e) => e.RegisterDependency<MapMock>( o, "Style" ).Style, (ReplaceableContentControl o) => ((System.Windows.FrameworkElement)o).Style, (ReplaceableContentControl o, DataEvaluation e, System.Windows.Style v) => ((System.Windows.FrameworkElement)( e.RegisterBoundProperty<ReplaceableContentControl>( o, null, "Style" ) )).Style = v, null, null );
					// The key lookup uses the aliased MapMock's ElementList together with its
					// MockType.
					bindDefs[ 1 ] = DataBindingDefinition.SourceToTarget( (MapMock)null, (ReplaceableContentControl)null, (MapMock o, DataEvaluation e) => MockBase.GetResourceKey( e.RegisterDependency<MapMock>( o, "MockType" ).MockType, MapMock.ElementList ), (ReplaceableContentControl o) =>  o.ResourceKey, (ReplaceableContentControl o, DataEvaluation e, string v) => { e.RegisterBoundProperty<ReplaceableContentControl>( o, null, "ResourceKey" ).ResourceKey = v; }, null, null );
				}
				return _mapMockContent;
			}
		}
		
		/// <summary>
		/// Get the WebCamContent binding.
		/// </summary>
		public static DataBindingGroup<WebCamMock, ReplaceableContentControl> WebCamContent
		{
			get
			{
				// The property is named WebCamContent, but its source type is WebCamMock, and it
				// is built exactly like the other mock groups.
				if (_webCamContent == null)
				{
					DataBindingDefinition[] bindDefs = new DataBindingDefinition[2];
					_webCamContent = new DataBindingGroup<WebCamMock, ReplaceableContentControl>( bindDefs );
					bindDefs[ 0 ] = DataBindingDefinition.SourceToTarget( (WebCamMock)null, (ReplaceableContentControl)null, (WebCamMock o, DataEvaluation e) => e.RegisterDependency<WebCamMock>( o, "Style" ).Style, (ReplaceableContentControl o) => ((System.Windows.FrameworkElement)o).Style, (ReplaceableContentControl o, DataEvaluation e, System.Windows.Style v) => ((System.Windows.FrameworkElement)( e.RegisterBoundProperty<ReplaceableContentControl>( o, null, "Style" ) )).Style = v, null, null );
					// WebCamMock.ElementList is the table passed to GetResourceKey for this group.
					bindDefs[ 1 ] = DataBindingDefinition.SourceToTarget( (WebCamMock)null, (ReplaceableContentControl)null, (WebCamMock o, DataEvaluation e) => MockBase.GetResourceKey( e.RegisterDependency<WebCamMock>( o, "MockType" ).MockType, WebCamMock.ElementList ), (ReplaceableContentControl o) =>  o.ResourceKey, (ReplaceableContentControl o, DataEvaluation e, string v) => { e.RegisterBoundProperty<ReplaceableContentControl>( o, null, "ResourceKey" ).ResourceKey = v; }, null, null );
				}
				return _webCamContent;
			}
		}
		
		/// <summary>
		/// Get the CoverFlowContent binding.
		/// </summary>
		public static DataBindingGroup<CoverFlowMock, ReplaceableContentControl> CoverFlowContent
		{
			get
			{
				// CoverFlowContent follows the same pattern with CoverFlowMock as the source.
				if (_coverFlowContent == null)
				{
					DataBindingDefinition[] bindDefs = new DataBindingDefinition[2];
					_coverFlowContent = new DataBindingGroup<CoverFlowMock, ReplaceableContentControl>( bindDefs );
					bindDefs[ 0 ] = DataBindingDefinition.SourceToTarget( (CoverFlowMock)null, (ReplaceableContentControl)null, (CoverFlowMock o, DataEvaluation e) => e.RegisterDependency<CoverFlowMock>( o, "Style" ).Style, (ReplaceableContentControl o) => ((System.Windows.FrameworkElement)o).Style, (ReplaceableContentControl o, DataEvaluation e, System.Windows.Style v) => ((System.Windows.FrameworkElement)( e.RegisterBoundProperty<ReplaceableContentControl>( o, null, "Style" ) )).Style = v, null, null );
					// The ResourceKey written to the control is derived from
					// CoverFlowMock.ElementList and the mock's MockType.
					bindDefs[ 1 ] = DataBindingDefinition.SourceToTarget( (CoverFlowMock)null, (ReplaceableContentControl)null, (CoverFlowMock o, DataEvaluation e) => MockBase.GetResourceKey( e.RegisterDependency<CoverFlowMock>( o, "MockType" ).MockType, CoverFlowMock.ElementList ), (ReplaceableContentControl o) =>  o.ResourceKey, (ReplaceableContentControl o, DataEvaluation e, string v) => { e.RegisterBoundProperty<ReplaceableContentControl>( o, null, "ResourceKey" ).ResourceKey = v; }, null, null );
				}
				// Returns the single cached CoverFlowMock group.
				return _coverFlowContent;
			}
		}
	}
}

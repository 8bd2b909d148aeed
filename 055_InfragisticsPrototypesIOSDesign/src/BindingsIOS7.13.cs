namespace Infragistics.Prototypes.IOS.Design
{
	/// <summary>
	/// Contains all binding expressions for the design-time classes.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static partial class BindingsIOS7
	{
		private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge> _badgeContent;
		private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl> _iconButtonContent;
		private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator> _activityIndicatorContent;

		/// <summary>
		/// Gets an instance of the static binding group to represent the binding expressions used to generate the default visual layout of the corresponding view element.
		/// </summary>
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge> BadgeContent
		{
			get
			{
				if (null == _badgeContent)
				{
					Infragistics.Models.Data.Bindings.DataBindingDefinition[] o = new Infragistics.Models.Data.Bindings.DataBindingDefinition[9];
					_badgeContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge>(o);
					o[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Badge>(o_p, "Style").Style, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p) => ((System.Windows.FrameworkElement)o_p).Style, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v) => ((System.Windows.FrameworkElement)e.RegisterBoundProperty(o_p, null, "Style")).Style = v);
					o[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Badge>(o_p, "Text").Text, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p) => o_p.Content, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, object v) => e.RegisterBoundProperty(o_p, null, "Content").Content = v);
					o[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Badge>(o_p, "Foreground").Foreground, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p) => ((System.Windows.Controls.Control)o_p).Foreground, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o_p, null, "Foreground")).Foreground = v);
					o[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateColor(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Badge>(o_p, "IsEnabled").IsEnabled, e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Badge>(o_p, "Background").Background), (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p) => ((System.Windows.Controls.Control)o_p).Background, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o_p, null, "Background")).Background = v);
					o[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Badge>(o_p, "FontSize").FontSize, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p) => ((System.Windows.Controls.Control)o_p).FontSize, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o_p, null, "FontSize")).FontSize = v);
					o[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Badge>(o_p, "FontFamily").FontFamily, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p) => ((System.Windows.Controls.Control)o_p).FontFamily, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.FontFamily v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o_p, null, "FontFamily")).FontFamily = v);
					o[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Badge>(o_p, "FontStyle").FontStyle, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p) => ((System.Windows.Controls.Control)o_p).FontWeight, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontWeight v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o_p, null, "FontWeight")).FontWeight = v);
					o[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Badge>(o_p, "FontStyle").FontStyle, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p) => ((System.Windows.Controls.Control)o_p).FontStyle, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontStyle v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o_p, null, "FontStyle")).FontStyle = v);
					o[8] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => Infragistics.Prototypes.IOS.Model.IOS7.Badge.GetResourceKey(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.Badge>(o_p, "Type").Type), (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p) => o_p.ResourceKey, (Infragistics.Prototypes.IOS.Design.Controls.Badge o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, string v) => e.RegisterBoundProperty(o_p, null, "ResourceKey").ResourceKey = v);
				}
				return _badgeContent;
			}
		}

		/// <summary>
		/// Gets an instance of the static binding group to represent the binding expressions used to generate the default visual layout of the corresponding view element.
		/// </summary>
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl> IconButtonContent
		{
			get
			{
				if (null == _iconButtonContent)
				{
					Infragistics.Models.Data.Bindings.DataBindingDefinition[] o = new Infragistics.Models.Data.Bindings.DataBindingDefinition[2];
					_iconButtonContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl>(o);
					o[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.IconButton o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.IconButton>(o_p, "Style").Style, (Infragistics.Prototypes.Controls.ReplaceableContentControl o_p) => ((System.Windows.FrameworkElement)o_p).Style, (Infragistics.Prototypes.Controls.ReplaceableContentControl o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v) => ((System.Windows.FrameworkElement)e.RegisterBoundProperty(o_p, null, "Style")).Style = v);
					o[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.IconButton o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => Infragistics.Prototypes.IOS.Model.IOS7.IconButton.GetResourceKey(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.IconButton>(o_p, "ButtonType").ButtonType), (Infragistics.Prototypes.Controls.ReplaceableContentControl o_p) => o_p.ResourceKey, (Infragistics.Prototypes.Controls.ReplaceableContentControl o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, string v) => e.RegisterBoundProperty(o_p, null, "ResourceKey").ResourceKey = v);
				}
				return _iconButtonContent;
			}
		}

		/// <summary>
		/// Gets an instance of the static binding group to represent the binding expressions used to generate the default visual layout of the corresponding view element.
		/// </summary>
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator> ActivityIndicatorContent
		{
			get
			{
				if (null == _activityIndicatorContent)
				{
					Infragistics.Models.Data.Bindings.DataBindingDefinition[] o = new Infragistics.Models.Data.Bindings.DataBindingDefinition[2];
					_activityIndicatorContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator>(o);
					o[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator>(o_p, "Style").Style, (Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator o_p) => ((System.Windows.FrameworkElement)o_p).Style, (Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v) => ((System.Windows.FrameworkElement)e.RegisterBoundProperty(o_p, null, "Style")).Style = v);
					o[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator>(o_p, "Fill").Fill, (Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator o_p) => o_p.Fill, (Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator o_p, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => e.RegisterBoundProperty(o_p, null, "Fill").Fill = v);
				}
				return _activityIndicatorContent;
			}
		}
	}
}

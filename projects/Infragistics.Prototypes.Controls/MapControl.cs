/*
 * Switches the control's visual state from EmbedCode. The Stencil state is used when it is empty,
 * Map when it is a recognized Google Maps iframe snippet and InvalidMap otherwise. The check runs
 * whenever EmbedCode changes and when the template is applied.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
	public class MapControl : Control
	{
		public static readonly DependencyProperty EmbedCodeProperty =
			DependencyProperty.Register("EmbedCode", typeof (string), typeof (MapControl),
				new PropertyMetadata(EmbedCodeChanged));

		private static readonly string[] GoogleMapsValidUrls =
			new[]
			{
				"https://www.google.com/maps",
				"https://mapsengine.google.com"
			};

		public string EmbedCode
		{
			get { return (string) GetValue(EmbedCodeProperty); }
			set { SetValue(EmbedCodeProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			UpdateState();
		}

		private static void EmbedCodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mapControl = (MapControl) d;
			mapControl.UpdateState();
		}

		private void UpdateState()
		{
			if (!string.IsNullOrEmpty(EmbedCode))
			{
				if (IsGoogleMapEmbedCode(EmbedCode))
				{
					VisualStateManager.GoToState(this, "Map", true);
				}
				else
				{
					VisualStateManager.GoToState(this, "InvalidMap", true);
				}
			}
			else
			{
				VisualStateManager.GoToState(this, "Stencil", true);
			}
		}

		public static bool IsGoogleMapEmbedCode(string embedCode)
		{
			if (!string.IsNullOrEmpty(embedCode))
			{
				try
				{
					var match = Regex.Match(embedCode, @"<iframe(\s+)src=""(?<src>.*?)""");
					var group = match.Groups["src"];
					return group.Success && GoogleMapsValidUrls.Any(url => group.Value.StartsWith(url));
				}
				catch
				{
				}
			}
			return false;
		}
	}
}

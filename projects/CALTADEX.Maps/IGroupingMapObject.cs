/*
 * Declares what a groupable map object supplies: its geographic point, on-screen size and center,
 * presentations built for a given MapControl, a grouping presenter, a selection flag, an edit form
 * opened at a given element, and load and time-window figures with string forms.
 */
using System;
using CALTADEX.Data;
using CALTADEX.Maps;
using System.Windows;

namespace CALTADEX.Maps {
	public interface IGroupingMapObject {

		/// <summary> Координаты точки.  </summary>
		GeoPoint Coordinates { get; }

		/// <summary> Размер объекта. </summary>
		Size Size { get; }

		Point Center { get; }

		/// <summary> Создать представление в виде аксессуара точки. </summary>
		FrameworkElement GetPresentation(MapControl Map);

		GroupingPresenter Presenter { get; }

		FrameworkElement GetDetalizationPresentation(MapControl Map);

		/// <summary>
		/// Settable, unlike the other members, so callers can change the selection state.
		/// </summary>
		bool Selected { get; set; }

		void OpenEditForm(FrameworkElement Place);
		double Weight { get; }
		double Volume1 { get; }
		double Volume2 { get; }
		DateTime StartTime { get; }
		DateTime EndTime { get; }
		string Customers { get; }
		string Address { get; }
		string DownWeightStr { get; }
		string DownVolume1Str { get; }
		string DownVolume2Str { get; }
		string WindowStr { get; }
	}
}

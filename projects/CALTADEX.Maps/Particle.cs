using CALTADEX.Data;
using System.Windows;
using System.Windows.Controls;

namespace CALTADEX.Maps {
	/// <summary> Интерфейс визуального объекта-элемента карты. </summary>
	public interface Particle {

		/// <summary> Создать и получить визуальное представление. </summary>
		FrameworkElement GetPresentation();

		/// <summary> Получить координаты элемента. </summary>
		Point Position { get; }
	}

}

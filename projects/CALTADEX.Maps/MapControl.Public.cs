using System;
using System.Windows;
using System.Windows.Controls;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Maps
{
    public partial class MapControl : UserControl
    {
        #region Результат выбора объекта
        /// <summary>
        /// Вызывается при выборе объекта. Передает также выбранную опцию.
        /// </summary>
        public Action<object,string> OnObjectSelection;
        /// <summary>
        /// Вызывается при выборе объекта группы объектов. Передает также выбранную
        /// опцию.
        /// </summary>
        public Action<ObjectsGroup, string> OnObjectsGroupSelection;
        /// <summary>
        /// В случае, если фабрика визуального отображения группы объектов является расширенной,
        /// при пиках на кнопки может происходить выбор. Напрмиер, объект, маршрут, проезд. По умолчанию
        /// выбранным считается объект. С точки зрения архитектуры это не совсем так, но при реализации мене
        /// затрат.
        /// 
        /// При выборе маршрута или проезда этот метод не вызывается.
        /// </summary>
        public Action<ObjectsGroup> OnOpenGroup;
        #endregion
    }
}

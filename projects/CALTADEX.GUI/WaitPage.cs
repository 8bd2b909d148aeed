using System;
using System.Windows;
using System.Windows.Controls;
namespace CALTADEX.GUI
{
    /// <summary>
    /// Пример использования
    /// 
    /// void ВыполнитьЗагрузку() // Синхронный код, возможно содержщий вызовы ждущего выполнения 
    /// {}
    /// 
    /// public void Команда ()
    /// {
    ///     Page.BeginWaiting("Идет загрузка!") // Запускаем индикатор ожидания с заданным сообщением
    ///     ВыполнитьЗагрузку(); // Запускаем ждущее содержимое
    ///     Page.EndWaiting(); // Прекращаем ожидание
    /// }
    /// </summary>
    public static class WaitPage
    {
        /// <summary>
        /// The attached property keeps the overlay created by BeginWaiting so EndWaiting can find
        /// and remove that same instance; only one is tracked per page.
        /// </summary>
        public static readonly DependencyProperty PropWaitPage = DependencyProperty.RegisterAttached("WaitPage", typeof(WaitProgressPage), typeof(Page), new PropertyMetadata(null));

        public static void Set(Page Page, WaitProgressPage value)
        {
            Page.SetValue(PropWaitPage, value);
        }

        public static WaitProgressPage Get(Page Page)
        {
            return (WaitProgressPage)Page.GetValue(PropWaitPage);
        }

        /// <summary>
        /// Отобразить на странице окно ожидания
        /// </summary>
        /// <param name="Page">страница, на которую будет выведено сообщение</param>
        public static void BeginWaiting(this Page Page, string Message)
        {
            // Each call makes a new overlay and overwrites the stored one, so calling BeginWaiting
            // twice leaves the first overlay on the page.
            var waitPage = new WaitProgressPage();
            waitPage.Message = Message;
            Set(Page, waitPage);
            // The page content must be a Grid, otherwise the cast throws.
            var parent = (Grid)Page.Content;
            parent.Children.Add(waitPage);
            // Spanning every row and column makes the overlay cover the whole grid; with no
            // definitions a span of one is used.
            Grid.SetRowSpan(waitPage, Math.Max(1, parent.RowDefinitions.Count));
            Grid.SetColumnSpan(waitPage, Math.Max(1, parent.ColumnDefinitions.Count));

        }

        /// <summary>
        /// Убрать окно ожидания со страницы
        /// </summary>
        /// <param name="Page">страница</param>
        public static void EndWaiting(this Page Page)
        {
            var parent = (Grid)Page.Content;
            // Removes only the overlay stored for this page; if none was stored nothing is
            // removed.
            parent.Children.Remove(Get(Page));
        }
    }
}

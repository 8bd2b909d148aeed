using System.Windows.Input;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    /// <summary>
    /// Уведомление об изменении выбранного элемента
    /// </summary>
    public delegate void RefPickupCompleteEventHandler(GuidDataRef Ref);

    /// <summary>
    /// Уведомление о нажатии кнопки
    /// </summary>
    public delegate void RefPickupKeyDownEventHandler(Key Key);

    /// <summary>
    /// Интерфейс для компонента, позволяющего выбрать один из элементов и замещающего выпадающий список довольно большого размера (например, Город)
    /// </summary>
    public interface IRefPickup
    {
        /// <summary>
        /// Уведомление, что пользователь выбрал элемент и закрыл компонент
        /// </summary>
        event RefPickupCompleteEventHandler OnSelectionComplete;

        /// <summary>
        /// Уведомление, что пользователь нажал какую-либо клавишу в процессе работы с компонентом
        /// </summary>
        event RefPickupKeyDownEventHandler OnKeyPressed;

        /// <summary>
        /// Обновить список
        /// </summary>
        /// <param name="Query">Строка поиска. Может задавать фильтр или вообще быть указанием (например, [AddNew])</param>
        void Update(string Query);

        /// <summary>
        /// Установить фокус на первый результат
        /// </summary>
        /// <returns>true, если фокус получился установить, false, если нет - это чтобы можно было шагать дальше по дереву фокусов и переходить с первой записи на вторую и т.п.</returns>
        bool SetFocusOnFirstResult();

        /// <summary>
        /// Установить фокус на последний результат
        /// </summary>
        /// <returns>true, если фокус получился установить, false, если нет - это чтобы можно было шагать дальше по дереву фокусов и переходить с первой записи на вторую и т.п.</returns>
        bool SetFocusOnLastResult();

        /// <summary>
        /// Вызвать расширенный поиск (модальное окно)
        /// </summary>
        void DoAdvancedSearch();

        /// <summary>
        /// Вызвать страницу создания новой записи
        /// </summary>
        void AddNew();

        /// <summary>
        /// Строка сообщения для вызова "Добавить новый"
        /// </summary>
        string AddNewMessageId { get; }

        /// <summary>
        /// Скрывать ли заголовки. В полноэкранном режиме нужно скрывать, так как они не несут особого смысла
        /// </summary>
        bool ShowHeaders { get; set; }
    }

    /// <summary>
    /// Указывает, что объект имеет строку, которая покажет, что он означает
    /// </summary>
    public interface IQueryString
    {
        /// <summary>
        /// The string describes the object. Query text passed to Update can also be an instruction
        /// such as [AddNew] rather than a filter, so callers should not treat it only as search
        /// text.
        /// </summary>
        string QueryString {get;}
    }
}

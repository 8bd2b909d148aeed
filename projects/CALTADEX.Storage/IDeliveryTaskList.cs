using CALTADEX.Data;
using Wintellect.Sterling.Database;

namespace CALTADEX.Storage
{
    /// <summary>
    /// Интерфейс, используемый для работы со списком задач
    /// </summary>
    public interface IDeliveryTaskList
    {
        /// <summary>
        /// Удаляет заблокированную задачу из списка
        /// </summary>
        /// <param name="Task">Удаляемая задача</param>
        void RemoveTask(DeliveryTask Task);
    }
}

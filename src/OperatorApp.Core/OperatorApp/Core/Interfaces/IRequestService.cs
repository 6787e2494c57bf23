namespace OperatorApp.Core.Interfaces
{
    /// <summary>
    /// Сервис выполнения фоновых запросов
    /// </summary>
    public interface IRequestService
    {
        /// <summary>
        /// Инициализация фоновых запросов
        /// </summary>
        void Init();

        /// <summary>
        /// Выполнить фоновый запрос прямо сейчас
        /// </summary>
        /// <param name="meterId">Для конкретного счетчика или для всех</param>
        void StartLoop(int? meterId = null);
    }
}

using System;

namespace OperatorApp.Core.Interfaces
{
    /// <summary>
    /// Менеджер уведомлений
    /// </summary>
    public interface INotificationManager
	{
        /// <summary>
        /// Событие появления уведомления
        /// </summary>
		event EventHandler NotificationReceived;

        /// <summary>
        /// Инициализация менеджера
        /// </summary>
		void Initialize();

        /// <summary>
        /// Планирование уведомления
        /// </summary>
        /// <param name="title">Заголовок уведомления</param>
        /// <param name="message">Текст уведомления</param>
        /// <returns></returns>
        int ScheduleNotification(string title, string message);

        /// <summary>
        /// Планирование уведомления
        /// </summary>
        /// <param name="title">Заголовок уведомления</param>
        /// <param name="points">Строки уведомления</param>
        /// <param name="actionType">Тип действия для уведомления</param>
        /// <returns></returns>
        int ScheduleCustomNotification(string title, string[] points, string actionType = "");

        /// <summary>
        /// Получение события уведомления
        /// </summary>
        /// <param name="title">Заголовок события</param>
        /// <param name="message">Сообщение события</param>
		void ReceiveNotification(string title, string message);
	}
}

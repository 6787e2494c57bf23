namespace OperatorApp.Core.Entities
{
    /// <summary>
    /// Список кодов общих свойств
    /// </summary>
    public enum PropertyTypeCodes
    {
        /// <summary>
        /// Тип пользователя, выбранный при авторизации
        /// </summary>
        UserType = 1,

        /// <summary>
        /// Канал связи со сборщиком метрологической информации
        /// </summary>
        CommunicationType = 2,

        /// <summary>
        /// IP-адрес сборщика метрологической информации
        /// </summary>
        IPAddress = 3,

        /// <summary>
        /// Порт сборщика метрологической информации
        /// </summary>
        IPPort = 4
    }
}

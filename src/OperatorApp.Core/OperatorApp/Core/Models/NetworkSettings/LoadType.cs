namespace OperatorApp.Core.Models.NetworkSettings
{
    /// <summary>
    /// Тип энергии для нагрузки
    /// </summary>
    public enum LoadType
    {
        /// <summary>
        /// Тип энергии не указан
        /// </summary>
        None = 0,

        /// <summary>
        /// Активная
        /// </summary>
        Active = 1,

        /// <summary>
        /// Активная, емкостная
        /// </summary>
        ActiveCapacity = 2,

        /// <summary>
        /// Активная, индуктивная
        /// </summary>
        ActiveInductive = 3,

        /// <summary>
        /// Емкостная
        /// </summary>
        Capacity = 4,

        /// <summary>
        /// Индуктивная
        /// </summary>
        Inductive = 5
    }
}

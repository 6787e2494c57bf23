using System;

namespace Operator.Infrastructure.Enums
{
    /// <summary>
    /// Сферы использования норм потерь
    /// </summary>
    [Flags]
    public enum UsageSpheres
    {
        /// <summary>
        /// Никуда не применяется
        /// </summary>
        None = 0,

        /// <summary>
        /// Учет электроэнергии
        /// </summary>
        Electricity = 1 << 0,

        /// <summary>
        /// Учет тепла
        /// </summary>
        Heat = 1 << 1,

        /// <summary>
        /// Учет газа
        /// </summary>
        Gas = 1 << 2,

        /// <summary>
        /// Учет тепла и газа
        /// </summary>
        HeatAndGas = Heat | Gas,

        /// <summary>
        /// Учет электроэнергии и газа
        /// </summary>
        ElectricityAndGas = Electricity | Gas,

        /// <summary>
        /// Учет электроэнергии и тепла
        /// </summary>
        ElectricityAndHeat = Electricity | Heat,

        /// <summary>
        /// Все сферы учета
        /// </summary>
        All = Electricity | Heat | Gas
    }
}

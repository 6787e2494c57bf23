using System.ComponentModel.DataAnnotations;

namespace Operator.Infrastructure.Enums
{
    /// <summary>
    /// Состояние выключателя
    /// </summary>
    public enum MeterLoadState_v2
    {
        /// <summary>
        /// Выключен. Нагрузка не запитана
        /// </summary>
        [Display(Description = "отключено")]
        Off = 0,

        /// <summary>
        /// Включен. Нагрузка запитана.
        /// </summary>
        [Display(Description = "включено")]
        On = 1,

        /// <summary>
        /// Нет режима. Считать состояние нельзя.
        /// </summary>
        [Display(Description = "не настроено")]
        None = 2,

        /// <summary>
        /// Частично выключен.
        /// </summary>
        [Display(Description = "частично выключено")]
        PartiallyOff = 3,

        /// <summary>
        /// Состояние не определено.
        /// </summary>
        [Display(Description = "состояние неизвестно")]
        Unknown = 4
    }
}

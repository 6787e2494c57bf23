namespace OperatorApp.Core.Dto.TrackTypes
{
    /// <summary>
    /// Fields shared by all meter result DTOs. The server expects 0/1 integer codes, not bools.
    /// </summary>
    public class MeterSendDtoBase
    {
        public int Id { get; set; } = 0;
        /// <summary>
        /// Исправен/Неисправен
        /// </summary>
        public int IsValid { get; set; } = 0;//0 - исправен, 1 - неисправен
        /// <summary>
        /// Цел/Разбит
        /// </summary>
        public int IsDamaged { get; set; } = 0;//0 - цел, 1 - разбит
        /// <summary>
        /// Цела/Сорвана/Нет пломбы
        /// </summary>
        public int IsSealDamaged { get; set; } = 0;// 0 - цела, 1 - сорвана, 2 - нет пломбы
        public bool AccessDeniedCustomer { get; set; } = false;
        public bool AccessDeniedObjective { get; set; } = false;
        public string Comment { get; set; } = "";
        /// <summary>
        /// Результат опроса
        /// </summary>
        public int ResultState { get; set; } = 0;
    }

}

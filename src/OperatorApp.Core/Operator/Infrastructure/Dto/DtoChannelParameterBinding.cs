namespace Operator.Infrastructure.Dto
{
    /// <summary>
    /// Binds a parameter to a channel.
    /// </summary>
    public class DtoChannelParameterBinding
    {
        /// <summary>
        /// Идентификатор привязываемого параметра
        /// </summary>
        public long ParameterId { get; set; }

        /// <summary>
        /// Номер канала к которому привязывается параметр
        /// </summary>
        public int ChannelNumber { get; set; }

        /// <summary>
        /// Тип канала, к которому привязывается параметр ('A' - Аналоговый канал, 'D' - Дискратный канал)
        /// </summary>
        public char ChannelType { get; set; }
    }
}

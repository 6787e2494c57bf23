using System.Collections.Generic;

namespace Operator.Infrastructure.Dto
{
    /// <summary>
    /// A customer's meter with its state flags.
    /// </summary>
    public class CustomerMeterWithStatus
    {
        public CustomerMeterWithStatus()
        {

        }
        public CustomerMeterWithStatus(long id, string name, bool needVerification, bool takenOffline, bool manualInput, bool valuesCanBeEntered, bool hasData, bool switchedOf, ICollection<RelayLoadStateDescription> loadStates)
        {
            Id = id;
            Name = name;
            NeedVerification = needVerification;
            TakenOffline = takenOffline;
            ManualInput = manualInput;
            // Entry is allowed only when manual input is enabled, whatever valuesCanBeEntered
            // says.
            ValuesCanBeEntered = manualInput & valuesCanBeEntered;
            HasData = hasData;
            SwitchedOf = switchedOf;
            // BelongSupplyPoint is not set by this constructor, so it stays false.
            LoadStates = loadStates;
        }

        /// <summary>
        /// Код
        /// </summary>
        public long Id { get; private set; }

        /// <summary>
        /// Код
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Требование поверки
        /// </summary>
        public bool NeedVerification { get; private set; }

        /// <summary>
        /// Автономный режим работы (показания снимаются со счетчика 1 раз в месяц)
        /// </summary>
        public bool TakenOffline { get; private set; }

        /// <summary>
        /// Возможность ввода показаний оператором
        /// </summary>
        public bool ManualInput { get; private set; }

        /// <summary>
        /// Возможен ввод показаний оператором в настоящий момент
        /// </summary>
        public bool ValuesCanBeEntered { get; private set; }

        /// <summary>
        /// Имеются данные по счетчику
        /// </summary>
        public bool HasData { get; private set; }

        /// <summary>
        /// Выключен реле учета
        /// </summary>
        public bool SwitchedOf { get; private set; }

        /// <summary>
        /// Опция - состоит в договоре энергоснабжения
        /// </summary>
        public bool BelongSupplyPoint { get; private set; }

        /// <summary>
        /// состояния нагрузки
        /// </summary>
        public ICollection<RelayLoadStateDescription> LoadStates { get; private set; }
    }
}

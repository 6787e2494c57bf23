/*
 * Provides a numeric entry set up for meter readings. The constructor sets a numeric keyboard, 8
 * integer digits, 2 fractional digits, tariff 0 and no next field. It also builds the set of
 * accepted characters from the ten digits plus the current UI culture's decimal separator. Each of
 * the four bindable properties forwards changes through a static callback into a plain backing
 * field, and the public getters read those fields. A null bound value falls back to that
 * property's default. Code outside the class can raise Completed through InvokeCompleted.
 */
using System.Globalization;

namespace OperatorApp.UI.Controls
{
    public class MeterReadingsEntry : Entry
    {
        public MeterReadingsEntry() : base()
        {
            Keyboard = Keyboard.Numeric;
            IntegerDigits = 8;
            FractionalDigits = 2;
            TariffNumber = 0;
            _hasNext = false;

            // The set is built once here, so the separator comes from the culture that is current
            // at construction. For example, under a culture whose separator is ',' the set holds
            // 0–9 and ','.
            _allowedChars = new HashSet<char>("0123456789".ToCharArray()) { Separator };
        }

        #region Property and backing field

        // BindableProperty
        public static readonly BindableProperty IntegerDigitsProperty =
            BindableProperty.Create(
                propertyName: "IntegerDigits",
                returnType: typeof(int?),
                declaringType: typeof(MeterReadingsEntry),
                defaultValue: 8,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: IntegerDigitsChanged);

        public int IntegerDigits
        {
            get => _integerDigits;
            set
            {
                if (_integerDigits == value) return;
                _integerDigits = value;
            }
        }

        private HashSet<char> _allowedChars;

        /// <summary>
        /// Takes only the first character of the culture's separator string.
        /// </summary>
        private char Separator => CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator[0];

        /// <summary>
        /// Runs after the bound value changes. A null value resets the limit to 8 rather than
        /// keeping the previous one.
        /// </summary>
        private static void IntegerDigitsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as MeterReadingsEntry).IntegerDigits = (int?)newValue ?? 8;
        }

        // BindableProperty
        public static readonly BindableProperty FractionalDigitsProperty =
            BindableProperty.Create(
                propertyName: "FractionalDigits",
                returnType: typeof(int?),
                declaringType: typeof(MeterReadingsEntry),
                defaultValue: 2,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: FractionalDigitsChanged);

        public int FractionalDigits
        {
            get => _fractionalDigits;
            set
            {
                if (_fractionalDigits == value) return;
                _fractionalDigits = value;
            }
        }

        /// <summary>
        /// As with IntegerDigits, a null bound value falls back to 2 fractional digits.
        /// </summary>
        private static void FractionalDigitsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as MeterReadingsEntry).FractionalDigits = (int?)newValue ?? 2;
        }

        // BindableProperty
        public static readonly BindableProperty TariffNumberProperty =
            BindableProperty.Create(
                propertyName: "TariffNumber",
                returnType: typeof(int),
                declaringType: typeof(MeterReadingsEntry),
                defaultValue: 0,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: TariffNumberChanged);

        public int TariffNumber
        {
            get => _tariffNumber;
            set => _tariffNumber = value;
        }

        /// <summary>
        /// Casts through int? so that a null bound value becomes tariff 0.
        /// </summary>
        private static void TariffNumberChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as MeterReadingsEntry).TariffNumber = (int?)newvalue ?? 0;
        }

        public static readonly BindableProperty HasNextProperty =
            BindableProperty.Create(
                propertyName: "HasNext",
                returnType: typeof(bool),
                declaringType: typeof(MeterReadingsEntry),
                defaultValue: false,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: HasNextChanged);

        public bool HasNext
        {
            get => _hasNext;
            set => _hasNext = value;
        }

        public event EventHandler<EventArgs> Completed;
        /// <summary>
        /// Raises Completed with null event args, so handlers must not read anything from the args.
        /// </summary>
        public void InvokeCompleted() => Completed?.Invoke(this, null);

        /// <summary>
        /// A null bound value becomes false, the same as the constructor's starting state.
        /// </summary>
        private static void HasNextChanged(BindableObject bindable, object oldvalue, object newvalue)
            => (bindable as MeterReadingsEntry).HasNext = (bool?)newvalue ?? false;


        #endregion Property and backing field

        /// <summary>
        /// These fields, not the bindable store, are what the public getters return. Each one is
        /// filled by the constructor and then by the change callbacks above.
        /// </summary>
        private int _integerDigits;
        private int _fractionalDigits;
        private int _tariffNumber;
        private bool _hasNext;
    }
}

// Stand-in for the CommunityToolkit.Maui library (not the real one), written from the app's callers.
// Caller: TrackTaskPage puts a MathExpressionConverter into its resources under "MathExpressionConverter"
// (no binding in the app uses it yet). It converts the bound number x through the expression given
// as ConverterParameter, e.g. "x * 2 + 1": numbers, x, + - * / ^, unary minus and parentheses.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

public class MathExpressionConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (parameter is not string expression)
            throw new ArgumentException("The ConverterParameter must be the math expression string.", nameof(parameter));
        var x = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
        return new Parser(expression, x).Evaluate();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException("MathExpressionConverter converts one way only.");

    // expr := term (('+'|'-') term)* ; term := unary (('*'|'/') unary)* ;
    // unary := '-' unary | power ; power := primary ('^' unary)? ; primary := number | x | '(' expr ')'
    // (so -x^2 is -(x^2), and 2^-1 is 0.5)
    sealed class Parser(string text, double x)
    {
        int pos;

        public double Evaluate()
        {
            var result = Expr();
            SkipSpaces();
            if (pos < text.Length)
                throw Error();
            return result;
        }

        double Expr()
        {
            var left = Term();
            while (true)
            {
                if (Take('+')) left += Term();
                else if (Take('-')) left -= Term();
                else return left;
            }
        }

        double Term()
        {
            var left = Unary();
            while (true)
            {
                if (Take('*')) left *= Unary();
                else if (Take('/')) left /= Unary();
                else return left;
            }
        }

        double Unary() => Take('-') ? -Unary() : Power();

        double Power()
        {
            var left = Primary();
            return Take('^') ? Math.Pow(left, Unary()) : left;
        }

        double Primary()
        {
            if (Take('('))
            {
                var inner = Expr();
                if (!Take(')'))
                    throw Error();
                return inner;
            }
            if (Take('x'))
                return x;
            SkipSpaces();
            var start = pos;
            while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
                pos++;
            if (start == pos)
                throw Error();
            return double.Parse(text.AsSpan(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        bool Take(char c)
        {
            SkipSpaces();
            if (pos < text.Length && text[pos] == c)
            {
                pos++;
                return true;
            }
            return false;
        }

        void SkipSpaces()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                pos++;
        }

        FormatException Error() => new($"Cannot read the math expression \"{text}\" at position {pos}.");
    }
}

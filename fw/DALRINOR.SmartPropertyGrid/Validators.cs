using System;
using System.Globalization;
using VisualHint.SmartPropertyGrid;

namespace DALRINOR.SmartPropertyGrid
{
    /// <summary>
    /// Accepts a number (or text holding one, as the grids bind many "...String" members) between a minimum and a
    /// maximum, decimals included.
    /// </summary>
    public class PropertyValidatorMinMaxEx : PropertyValidatorBase
    {
        private readonly decimal _Min;
        private readonly decimal _Max;

        public PropertyValidatorMinMaxEx(decimal min, decimal max)
        {
            _Min = min;
            _Max = max;
        }

        /// <summary>
        /// Casting min makes this call bind to the decimal constructor instead of to itself.
        /// </summary>
        public PropertyValidatorMinMaxEx(int min, int max) : this((decimal)min, max)
        {
        }

        public PropertyValidatorMinMaxEx(short min, short max) : this((decimal)min, max)
        {
        }

        public override bool Check(object value)
        {
            decimal number;
            // Numbers and text both go through current-culture text. A null value becomes empty
            // text and fails. With NumberStyles.Number, "1 000,5" passes in a culture that uses
            // those separators, but "1e3" is rejected.
            var text = Convert.ToString(value, CultureInfo.CurrentCulture);
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
                return false;
            // Both bounds are inclusive: with a minimum of 0 and a maximum of 10, both 0 and 10
            // pass.
            return number >= _Min && number <= _Max;
        }

        public override string Message => string.Format(CultureInfo.CurrentCulture, "Enter a number from {0} to {1}.", _Min, _Max);
    }

    /// <summary>Accepts text whose length is within the limits (a null value counts as empty text).</summary>
    public class PropertyValidatorStringLength : PropertyValidatorBase
    {
        private readonly int _MinLength;
        private readonly int _MaxLength;

        public PropertyValidatorStringLength(int maxLength) : this(0, maxLength)
        {
        }

        public PropertyValidatorStringLength(int minLength, int maxLength)
        {
            _MinLength = minLength;
            _MaxLength = maxLength;
        }

        public override bool Check(object value)
        {
            // Length counts UTF-16 code units, so a character outside the BMP counts as 2.
            int length = (Convert.ToString(value, CultureInfo.CurrentCulture) ?? "").Length;
            return length >= _MinLength && length <= _MaxLength;
        }

        /// <summary>
        /// A minimum of 0 gives only the "at most" message.
        /// </summary>
        public override string Message => _MinLength > 0
            ? string.Format(CultureInfo.CurrentCulture, "Enter from {0} to {1} characters.", _MinLength, _MaxLength)
            : string.Format(CultureInfo.CurrentCulture, "Enter at most {0} characters.", _MaxLength);
    }
}

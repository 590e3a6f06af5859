/*
 * Provides WPF value converters for data binding. DoubleToIntegerValueConverter converts a value
 * to int one way and back to double the other way. DoubleToRomanNumeralValueConverter turns the
 * integer value of its input into Roman numerals by greedy subtraction over a descending table of
 * IntegerStringPair entries, which is built lazily once per converter instance. Its ConvertBack
 * always returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace Microsoft.Expression.Samples
{
    public class DoubleToIntegerValueConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Convert.ToInt32 on a double rounds to the nearest integer, with ties going to the
            // even one: 2.5 becomes 2 and 3.5 becomes 4.
            return System.Convert.ToInt32(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Convert.ToDouble(value);
        }
    }

    
    public class DoubleToRomanNumeralValueConverter : System.Windows.Data.IValueConverter
    {
        private List<IntegerStringPair> romanStrings;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is rounded to int in the same way as DoubleToIntegerValueConverter before
            // it is converted to a numeral.
            return ConvertToRomanNumeral(System.Convert.ToInt32(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Each pair is appended as many times as it fits before the next, smaller pair is tried.
        /// For example, 1994 gives M (994 left), then CM (94), then XC (4), then IV, which is
        /// MCMXCIV. An input of zero or less gives an empty string.
        /// </summary>
        private string ConvertToRomanNumeral(int input)
        {
            StringBuilder sb = new StringBuilder();

            foreach (IntegerStringPair pair in this.PairSet)
            {
                while (input >= pair.Value)
                {
                    sb.Append(pair.StringValue);
                    input -= pair.Value;
                }
            }

            return sb.ToString();
        }

        private List<IntegerStringPair> PairSet
        {
            get
            {
                // The table is built on first use and reused afterwards; it must stay in
                // descending order, including the subtractive pairs such as 900 CM, or the greedy
                // loop gives wrong numerals.
                if (this.romanStrings == null)
                {
                    this.romanStrings = new List<IntegerStringPair>();
                    this.romanStrings.Add(new IntegerStringPair(1000, "M"));
                    this.romanStrings.Add(new IntegerStringPair(900, "CM"));
                    this.romanStrings.Add(new IntegerStringPair(500, "D"));
                    this.romanStrings.Add(new IntegerStringPair(400, "CD"));
                    this.romanStrings.Add(new IntegerStringPair(100, "C"));
                    this.romanStrings.Add(new IntegerStringPair(90, "XC"));
                    this.romanStrings.Add(new IntegerStringPair(50, "L"));
                    this.romanStrings.Add(new IntegerStringPair(40, "XL"));
                    this.romanStrings.Add(new IntegerStringPair(10, "X"));
                    this.romanStrings.Add(new IntegerStringPair(9, "IX"));
                    this.romanStrings.Add(new IntegerStringPair(5, "V"));
                    this.romanStrings.Add(new IntegerStringPair(4, "IV"));
                    this.romanStrings.Add(new IntegerStringPair(1, "I"));
                }

                return this.romanStrings;
            }
        }
    }

    /// <summary>
    /// Immutable pairing of an integer with its Roman numeral text, used as one entry of the
    /// converter's lookup table.
    /// </summary>
    public class IntegerStringPair
    {
        private int value;
        private string stringValue;

        public int Value
        {
            get { return this.value; }
        }

        public string StringValue
        {
            get { return this.stringValue; }
        }

        public IntegerStringPair(int value, string stringValue)
        {
            this.value = value;
            this.stringValue = stringValue;
        }
    }
}

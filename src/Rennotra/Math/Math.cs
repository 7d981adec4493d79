using UnityEngine;

namespace Rennotra.Math
{
    /// <summary>
    /// Number helpers for the UI and the saves.
    /// </summary>
    public static class Math
    {

        static readonly string[] suffixes = { "", "K", "M", "B", "T" };

        /// <summary>
        /// Shortens a number with K, M, B or T, e.g. 1234567 with two places reads "1.23M".
        /// Trailing zeros are dropped unless keepZeros ("1.5K", not "1.50K"). With sizedSuffix and a
        /// suffixSize above 0 the suffix is drawn at that font size through a rich-text size tag.
        /// </summary>
        public static string GetNumberWithSuffix(double number, int decimalPlaces = 0, bool keepZeros = false, float suffixSize = 0, bool sizedSuffix = true)
        {
            int i = 0;
            // The suffix is picked after rounding, so 999999 with two places reads "1M", not "1000K".
            while (System.Math.Round(System.Math.Abs(number), decimalPlaces) >= 1000 && i < suffixes.Length - 1)
            {
                number /= 1000;
                i++;
            }

            string format = keepZeros ? "F" + decimalPlaces : "0." + new string('#', decimalPlaces);
            string text = number.ToString(format);

            if (i == 0)
                return text;
            if (sizedSuffix && suffixSize > 0)
                return text + "<size=" + suffixSize + ">" + suffixes[i] + "</size>";
            return text + suffixes[i];
        }

        /// <summary>
        /// The English ordinal ending: 1st, 2nd, 3rd, 4th, and 11th, 12th, 13th.
        /// </summary>
        public static string GetLastIntegerSuffix(int n)
        {
            if (n % 100 >= 11 && n % 100 <= 13)
                return "th";
            switch (n % 10)
            {
                case 1: return "st";
                case 2: return "nd";
                case 3: return "rd";
                default: return "th";
            }
        }

        public static bool IsEven(int n)
        {
            return n % 2 == 0;
        }

        public static bool IsOdd(int n)
        {
            return n % 2 != 0;
        }

        public static bool IntToBool(int i)
        {
            return i != 0;
        }

        public static int BoolToInt(bool b)
        {
            return b ? 1 : 0;
        }

        /// <summary>
        /// Turns v counter-clockwise by degrees.
        /// </summary>
        public static Vector2 Rotate(Vector2 v, float degrees)
        {
            double r = degrees * System.Math.PI / 180;
            float cos = (float)System.Math.Cos(r);
            float sin = (float)System.Math.Sin(r);
            return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
        }
    }
}

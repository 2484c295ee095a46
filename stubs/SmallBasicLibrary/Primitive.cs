// Stand-in for Microsoft Small Basic's runtime library (SmallBasicLibrary.dll): its value type.
using System;
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
    public delegate void SmallBasicCallback();

// The game compares with == and != but never asks for Equals or GetHashCode.
#pragma warning disable 660, 661
    // Small Basic's one value: a text, which is a number when it reads as one.
    public struct Primitive
    {
        /// <summary>
        /// Only text is held here, while Small Basic's Primitive can also hold an array of values
        /// indexed by key.
        /// </summary>
        readonly string text;

        Primitive(string text) { this.text = text; }

        public static implicit operator Primitive(string text) => new Primitive(text);
        public static implicit operator Primitive(double number) => new Primitive(number.ToString(CultureInfo.InvariantCulture));

        internal bool IsNumber => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

        internal double Number
        {
            get
            {
                double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number);
                return number;
            }
        }

        public override string ToString() => text ?? "";

        public static Primitive operator +(Primitive a, Primitive b) =>
            a.IsNumber && b.IsNumber ? (Primitive)(a.Number + b.Number) : a.ToString() + b.ToString();

        public static Primitive operator -(Primitive a, Primitive b) => a.Number - b.Number;
        public static Primitive operator <(Primitive a, Primitive b) => Truth(Compare(a, b) < 0);
        public static Primitive operator >(Primitive a, Primitive b) => Truth(Compare(a, b) > 0);
        public static Primitive operator ==(Primitive a, Primitive b) => Truth(Compare(a, b) == 0);
        public static Primitive operator !=(Primitive a, Primitive b) => Truth(Compare(a, b) != 0);

        public static Primitive op_And(Primitive a, Primitive b) => Truth(ConvertToBoolean(a) && ConvertToBoolean(b));

        public static bool ConvertToBoolean(Primitive p) => string.Equals(p.text, "True", StringComparison.OrdinalIgnoreCase);

        static Primitive Truth(bool value) => value ? "True" : "False";

        static int Compare(Primitive a, Primitive b) =>
            a.IsNumber && b.IsNumber ? a.Number.CompareTo(b.Number) : string.CompareOrdinal(a.ToString(), b.ToString());
    }
}

/*
 * Value converters for bindings that all work in one direction: each subclass passes a lambda of
 * value, parameter and culture to OneWayConverter, which runs it on Convert and throws on
 * ConvertBack. Most turn a bound value into a flag (presence, existence, truth) or into a derived
 * display value such as a colour, a font, text or a number. AnyTrueConverter does the same for
 * several bound values at once.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace PERLS.Data.Converters
{
    /// <summary>
    /// Holds one conversion lambda; the targetType argument of Convert is dropped and never reaches
    /// the lambda.
    /// </summary>
    public abstract class OneWayConverter : IValueConverter
    {
        readonly Func<object, object, CultureInfo, object> convert;

        protected OneWayConverter(Func<object, object, CultureInfo, object> convert) => this.convert = convert;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => convert(value, parameter, culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class BooleanInverseConverter : OneWayConverter
    {
        /// <summary>
        /// Only a boxed true gives false; false, null or any non-boolean value gives true.
        /// </summary>
        public BooleanInverseConverter() : base((value, parameter, culture) => !(value is true))
        {
        }
    }

    public class StringPresenceConverter : OneWayConverter
    {
        public StringPresenceConverter() : base((value, parameter, culture) => !string.IsNullOrWhiteSpace(value as string))
        {
        }
    }

    public class HasTagsConverter : OneWayConverter
    {
        /// <summary>
        /// Any non-empty IEnumerable counts, a non-empty string included; null or a non-enumerable
        /// value gives false.
        /// </summary>
        public HasTagsConverter() : base((value, parameter, culture) => value is IEnumerable tags && tags.Cast<object>().Any())
        {
        }
    }

    public class ExistenceConverter : OneWayConverter
    {
        public ExistenceConverter() : base((value, parameter, culture) => value != null)
        {
        }
    }

    public class ExistenceParameterConverter : OneWayConverter
    {
        /// <summary>
        /// Passes the converter parameter through when the value exists, so a binding can choose
        /// between the parameter and null.
        /// </summary>
        public ExistenceParameterConverter() : base((value, parameter, culture) => value != null ? parameter : null)
        {
        }
    }

    public class UppercaseConverter : OneWayConverter
    {
        public UppercaseConverter() : base((value, parameter, culture) => (value as string)?.ToUpper(culture))
        {
        }
    }

    public class OctothorpeConverter : OneWayConverter
    {
        /// <summary>
        /// Example: "tip" becomes "#tip", "#tip" stays as it is, and a non-string value is returned
        /// unchanged.
        /// </summary>
        public OctothorpeConverter() : base((value, parameter, culture) => value is string text && !text.StartsWith("#", StringComparison.Ordinal) ? "#" + text : value)
        {
        }
    }

    public class AltColorConverter : OneWayConverter
    {
        public AltColorConverter() : base((value, parameter, culture) => value is Color color ? color.AddLuminosity(-0.1) : value)
        {
        }
    }

    public class BooleanColorConverter : OneWayConverter
    {
        /// <summary>
        /// The parameter may be a Color or a colour string parsed with ColorTypeConverter; any
        /// value other than true gives Transparent.
        /// </summary>
        public BooleanColorConverter() : base((value, parameter, culture) => value is true
            ? parameter as Color? ?? (Color)new ColorTypeConverter().ConvertFromInvariantString((string)parameter)
            : Color.Transparent)
        {
        }
    }

    public class FontFamilyConverter : OneWayConverter
    {
        /// <summary>
        /// Looks the name up in the application resources and returns the name itself when no
        /// resource has that key.
        /// </summary>
        public FontFamilyConverter() : base((value, parameter, culture) =>
            value is string name && Application.Current.Resources.TryGetValue(name, out var font) ? font : value)
        {
        }
    }

    public class DecreaseNumberConverter : OneWayConverter
    {
        /// <summary>
        /// The value is read in the binding culture but the parameter in the invariant culture, so
        /// value 10 with parameter "2.5" gives 7.5.
        /// </summary>
        public DecreaseNumberConverter() : base((value, parameter, culture) => System.Convert.ToDouble(value, culture) - System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture))
        {
        }
    }

    public class AnyTrueConverter : IMultiValueConverter
    {
        /// <summary>
        /// An empty array gives false.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) => values.Any(value => value is true);

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}

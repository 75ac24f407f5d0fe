/*
 * Gives a card view model's alternate colour as a background, and the app's SecondaryColor
 * resource for any other value, null included; converting back is not supported.
 */
using System;
using System.Globalization;
using PERLS.Data.ViewModels;
using Xamarin.Forms;

namespace PERLS.Converters
{
    public class ViewModelToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is CardViewModel card ? card.AltColor : Application.Current.Resources["SecondaryColor"];

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}

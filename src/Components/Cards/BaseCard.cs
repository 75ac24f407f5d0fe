/*
 * A content view with a bindable card height, defaulting to 200.
 */
using Xamarin.Forms;

namespace PERLS.Components.Cards
{
    public class BaseCard : ContentView
    {
        public static readonly BindableProperty CardHeightProperty = BindableProperty.Create(nameof(CardHeight), typeof(double), typeof(BaseCard), 200.0);

        public double CardHeight
        {
            get => (double)GetValue(CardHeightProperty);
            set => SetValue(CardHeightProperty, value);
        }
    }
}

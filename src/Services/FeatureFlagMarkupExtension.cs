using System;
using System.Globalization;
using PERLS.Data.Definition.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PERLS.Services
{
    /// <summary>
    /// Whether the server has a feature flag on, passed through the converter when one is set.
    /// </summary>
    public class FeatureFlagMarkupExtension : IMarkupExtension
    {
        public string Flag { get; set; }

        public IValueConverter Converter { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var on = DependencyService.Get<ICorpusProvider>().IsEnabled(Flag);
            return Converter?.Convert(on, typeof(bool), null, CultureInfo.CurrentCulture) ?? on;
        }
    }
}

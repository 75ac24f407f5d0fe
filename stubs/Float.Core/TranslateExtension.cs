// Stand-in for Float.Core's translation markup extension (the package is not served): looks the key up
// in the resource managers the app registers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Float.Core.L10n
{
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public static List<ResourceManager> ResourceManagers { get; } = new List<ResourceManager>();

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return ResourceManagers.Select(manager => manager.GetString(Text)).FirstOrDefault(text => text != null) ?? Text;
        }
    }
}

/*
 * Code-behind for a resource dictionary whose entries come from its paired XAML, compiled at build
 * time.
 */
using PERLS.Converters;
using PERLS.Data.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PERLS.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Converters : ResourceDictionary
    {
        /// <summary>
        /// InitializeComponent loads the XAML-declared entries; without this call the dictionary
        /// would stay empty.
        /// </summary>
        public Converters() => InitializeComponent();
    }
}

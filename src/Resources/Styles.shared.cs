/*
 * Resource dictionary whose entries are defined in its companion XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PERLS.Resources
{
    public partial class Styles : ResourceDictionary
    {
        public Styles ()
        {
            // Loads those XAML entries; without this call the dictionary stays empty.
            InitializeComponent ();
        }
    }
}

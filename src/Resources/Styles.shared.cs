using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PERLS.Resources
{
    [XamlFilePath ( "Resources/Styles.xaml" )]
    public partial class Styles : ResourceDictionary
    {
        public Styles ()
        {
            // Loads the styles from the markup file; without this call the dictionary stays empty.
            InitializeComponent ();
        }
    }
}

/*
 * Code-behind for an item view whose layout is loaded from XAML markup.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PERLS.Components
{
    public partial class ListItem : ItemView
    {
        public ListItem()
        {
            // Builds the child elements declared in the XAML file.
            InitializeComponent();
        }
    }
}

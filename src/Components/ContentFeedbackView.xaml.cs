/*
 * Code-behind for a Xamarin.Forms view whose constructor only loads its XAML-defined layout.
 */
using Xamarin.Forms;
using Float.Core.L10n;

namespace PERLS.Components
{
    public partial class ContentFeedbackView : ContentView
    {
        public ContentFeedbackView()
        {
            InitializeComponent();
        }
    }
}

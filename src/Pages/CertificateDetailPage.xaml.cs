/*
 * Displays one certificate by binding the page to the supplied view model before loading its XAML.
 */
using PERLS.Data.ViewModels;

using Xamarin.Forms;

namespace PERLS.Pages
{
    public partial class CertificateDetailPage : BasePage
    {
        public CertificateDetailPage(CertificateViewModel certificateViewModel)
        {
            // A null view model throws ArgumentNullException before any page content is built.
            BindingContext = certificateViewModel ?? throw new System.ArgumentNullException(nameof(certificateViewModel));

            InitializeComponent();
        }
    }
}

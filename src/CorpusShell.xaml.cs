/*
 * Hosts the app's Shell, binding it and its toolbar items to one view model, and reports whether
 * this instance is the active Shell.
 */
using FFImageLoading.Svg.Forms;
using PERLS.Data.ViewModels;
using PERLS.Pages;
using PERLS.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PERLS
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CorpusShell : Shell
	{
        public CorpusShell(CorpusShellViewModel viewModel) {
            InitializeComponent();
            BindingContext = viewModel;
            // Runs after InitializeComponent, which creates the XAML toolbar items that get the
            // view model here.
            foreach (ToolbarItem toolbarItem in ToolbarItems) {
                toolbarItem.BindingContext = viewModel;
            }
        }

        public bool IsCurrent {
            get {
                // Compares by reference with the static Shell.Current.
                return Current == this;
            }
        }
    }
}

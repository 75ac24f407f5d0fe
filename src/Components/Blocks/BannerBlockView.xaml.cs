/*
 * Shows a banner block view model through compiled XAML, with the model as the view's binding
 * context.
 */
using System;
using PERLS.Data.ViewModels.Blocks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PERLS.Components.Blocks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BannerBlockView : ContentView
    {
        public BannerBlockView(BannerBlockViewModel viewModel)
        {
            // A null model throws here, before the XAML is loaded.
            BindingContext = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
        }

        public BannerBlockView() => InitializeComponent();
    }
}

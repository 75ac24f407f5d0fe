/*
 * Shows a card block view model through compiled XAML bound to it.
 */
using System;
using PERLS.Data.ViewModels.Blocks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PERLS.Components.Blocks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardBlockView : ContentView
    {
        /// <summary>
        /// Chains to the parameterless constructor, so the XAML loads before the context is set; a
        /// null model throws.
        /// </summary>
        public CardBlockView(CardBlockViewModel viewModel) : this() => BindingContext = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
        public CardBlockView() => InitializeComponent();
    }
}

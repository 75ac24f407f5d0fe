/*
 * View models for dashboard blocks: a banner that opens its URL when tapped and a row of cards
 * built from the block's items. Selecting a card in the row opens it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PERLS.Data.Definition;
using Xamarin.Forms;

namespace PERLS.Data.ViewModels.Blocks
{
    public class BannerBlockViewModel
    {
        public BannerBlockViewModel(Block block)
        {
            Image = block.Image;
            Message = block.Message;
            // The URL is turned into a Uri only when the banner is tapped, so a bad URL fails
            // then, not at construction.
            BannerSelectedCommand = new Command(() => Device.OpenUri(new Uri(block.Url)));
        }

        public string Image { get; }

        public string Message { get; }

        public ICommand BannerSelectedCommand { get; }
    }

    public class CardBlockViewModel : BaseViewModel
    {
        CardViewModel selectedItem;

        public CardBlockViewModel(Block block)
        {
            // Built once from block.Items, which must be set; later changes to the block's item
            // list are not reflected.
            Contents = block.Items.Select(item => new CardViewModel(item)).ToList();
            // Selection events can carry null, which is ignored.
            OnSelectionChanged = new Command<CardViewModel>(card => card?.Open());
        }

        public IList<CardViewModel> Contents { get; }

        public CardViewModel SelectedItem
        {
            get => selectedItem;
            set => Set(ref selectedItem, value);
        }

        public ICommand OnSelectionChanged { get; }
    }
}

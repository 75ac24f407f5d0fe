/*
 * Holds the state shared by single-item views as bindable properties and lays out nothing itself.
 * A subclass such as Tile builds its own content and binds it to these properties, with itself as
 * binding context, so setting or binding a property here updates whatever the subclass draws.
 */
using System.Collections;
using Xamarin.Forms;

namespace PERLS.Components
{
    /// <summary>
    /// The base of the views that show one item: its title, caption, image, tags and state.
    /// </summary>
    public abstract class ItemView : ContentView
    {
        /// <summary>
        /// Created without a default value, so Title, Caption, Image and Tags read null until they
        /// are set or bound.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ItemView));
        public static readonly BindableProperty CaptionProperty = BindableProperty.Create(nameof(Caption), typeof(string), typeof(ItemView));
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(ImageSource), typeof(ItemView));
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(ItemView), false);
        /// <summary>
        /// Color.Default as the default lets a view bound to AltColor, such as Tile's frame
        /// background, fall back to the platform colour when no colour is given.
        /// </summary>
        public static readonly BindableProperty AltColorProperty = BindableProperty.Create(nameof(AltColor), typeof(Color), typeof(ItemView), Color.Default);
        public static readonly BindableProperty TagsProperty = BindableProperty.Create(nameof(Tags), typeof(IEnumerable), typeof(ItemView));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public ImageSource Image
        {
            get => (ImageSource)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public Color AltColor
        {
            get => (Color)GetValue(AltColorProperty);
            set => SetValue(AltColorProperty, value);
        }

        public IEnumerable Tags
        {
            get => (IEnumerable)GetValue(TagsProperty);
            set => SetValue(TagsProperty, value);
        }
    }
}

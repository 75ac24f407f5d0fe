/*
 * Builds two self-contained views in code. Each constructor creates the child controls, sets each
 * child's binding context to the view itself and binds the child's properties by name to the
 * view's own bindable properties. Setting or binding these properties from outside therefore flows
 * straight into the labels, image, button and tap recognizer. Colours and text styles come from
 * dynamic resources, so they follow the app's resource dictionary when it changes.
 */
using System.Windows.Input;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace PERLS.Components
{
    /// <summary>
    /// A banner with a title and a body; a tap runs its command.
    /// </summary>
    public class Message : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Message));
        public static readonly BindableProperty BodyProperty = BindableProperty.Create(nameof(Body), typeof(string), typeof(Message));
        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(Message));

        public Message()
        {
            // Each child's binding context is this view rather than the inherited one, so
            // nameof(Title) resolves against Message's own property; without it the binding would
            // look for Title on the page's view model.
            var title = new Label { FontAttributes = FontAttributes.Bold, BindingContext = this };
            title.SetBinding(Label.TextProperty, nameof(Title));
            var body = new Label { BindingContext = this };
            body.SetBinding(Label.TextProperty, nameof(Body));
            // The recognizer is added to the whole view, so a tap anywhere on the banner, padding
            // included, runs TappedCommand; with no command bound, a tap does nothing.
            var tap = new TapGestureRecognizer { BindingContext = this };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TappedCommand));
            GestureRecognizers.Add(tap);
            // A dynamic resource rather than a fixed colour, so the background follows a later
            // change to the MessageBackgroundColor entry; if no such resource exists, the
            // background keeps its default.
            SetDynamicResource(BackgroundColorProperty, "MessageBackgroundColor");
            Content = new StackLayout { Padding = 10, Children = { title, body } };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Body
        {
            get => (string)GetValue(BodyProperty);
            set => SetValue(BodyProperty, value);
        }

        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set => SetValue(TappedCommandProperty, value);
        }
    }

    /// <summary>
    /// An image over a title and a detail, with a button that runs the command when shown.
    /// </summary>
    public class CenteredImageTitleDetailView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(CenteredImageTitleDetailView));
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(CenteredImageTitleDetailView));
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(ImageSource), typeof(CenteredImageTitleDetailView));
        public static readonly BindableProperty ButtonTitleProperty = BindableProperty.Create(nameof(ButtonTitle), typeof(string), typeof(CenteredImageTitleDetailView));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CenteredImageTitleDetailView));
        /// <summary>
        /// Defaults to false, and the button's IsVisible is bound to it, so the button stays hidden
        /// until ShowButton is set to true.
        /// </summary>
        public static readonly BindableProperty ShowButtonProperty = BindableProperty.Create(nameof(ShowButton), typeof(bool), typeof(CenteredImageTitleDetailView), false);

        public CenteredImageTitleDetailView()
        {
            // The height is fixed at 100, while the width follows the layout.
            var image = new CachedImage { HeightRequest = 100, BindingContext = this };
            image.SetBinding(Xamarin.Forms.Image.SourceProperty, nameof(Image));
            var title = new Label { HorizontalTextAlignment = TextAlignment.Center, BindingContext = this };
            title.SetDynamicResource(StyleProperty, "HeadingStyle");
            title.SetBinding(Label.TextProperty, nameof(Title));
            var detail = new Label { HorizontalTextAlignment = TextAlignment.Center, BindingContext = this };
            detail.SetDynamicResource(StyleProperty, "BodyStyle");
            detail.SetBinding(Label.TextProperty, nameof(Detail));
            var button = new Button { BindingContext = this };
            button.SetBinding(Button.TextProperty, nameof(ButtonTitle));
            // Binding Command also drives the button's enabled state: a command whose CanExecute
            // returns false disables the button.
            button.SetBinding(Button.CommandProperty, nameof(Command));
            button.SetBinding(IsVisibleProperty, nameof(ShowButton));
            // Centring places the stack in the middle of whatever height the parent gives, and the
            // padding of 20 keeps the centred text off the edges.
            Content = new StackLayout { Padding = 20, VerticalOptions = LayoutOptions.Center, Children = { image, title, detail, button } };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Detail
        {
            get => (string)GetValue(DetailProperty);
            set => SetValue(DetailProperty, value);
        }

        public ImageSource Image
        {
            get => (ImageSource)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public string ButtonTitle
        {
            get => (string)GetValue(ButtonTitleProperty);
            set => SetValue(ButtonTitleProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public bool ShowButton
        {
            get => (bool)GetValue(ShowButtonProperty);
            set => SetValue(ShowButtonProperty, value);
        }
    }
}

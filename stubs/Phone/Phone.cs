// Stand-in for the phone that hosts the app: Xamarin.Forms' platform services, a screen printed as
// text, alerts and prompts answered by the next input line, and the phone's commands (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Phone : IPlatformServices, ISystemResourcesProvider
    {
        readonly Dictionary<object, View> realized = new Dictionary<object, View>();
        readonly Dictionary<View, (SelectableItemsView Owner, object Item)> items = new Dictionary<View, (SelectableItemsView, object)>();
        readonly ScreenInfo screen = new ScreenInfo();
        object dialog;
        Page shown;

        Phone()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => dialog = args);
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => dialog = args);
        }

        /// <summary>
        /// Always false, so Xamarin.Forms never marshals work to a UI thread; on a device it is
        /// true off the main thread.
        /// </summary>
        public bool IsInvokeRequired => false;

        /// <summary>
        /// Fixed at Light, whereas a device reports the user's current system theme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// Always Android, so OnPlatform values and platform checks take their Android branch.
        /// </summary>
        public string RuntimePlatform => Device.Android;

        public static Phone Start()
        {
            var phone = new Phone();
            Device.PlatformServices = phone;
            Device.Info = phone.screen;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(phone);
            return phone;
        }

        /// <summary>
        /// Carries out one command, or answers the waiting alert or prompt, then prints the screen.
        /// </summary>
        public void Run(string line)
        {
            Console.WriteLine("> " + line);
            try
            {
                if (dialog != null)
                {
                    Answer(line);
                }
                else
                {
                    Command(line.Split(new[] { ' ' }, 2)[0], line.Contains(" ") ? line.Substring(line.IndexOf(' ') + 1) : string.Empty);
                }

                Print();
            }
            catch (Exception error)
            {
                Console.WriteLine("ERROR " + (error.InnerException ?? error).Message);
            }
        }

        public void Print()
        {
            Application.Current.MainPage.IsPlatformEnabled = true;
            var page = CurrentPage();
            page.IsPlatformEnabled = true;
            if (page != shown)
            {
                shown?.SendDisappearing();
                shown = page;
                page.SendAppearing();
                page = CurrentPage();
            }

            if (NavigationPage.GetHasNavigationBar(page) && Shell.GetNavBarIsVisible(page))
            {
                Console.WriteLine($"== {page.Title} {string.Concat(page.ToolbarItems.Select(item => $"[{item.Text ?? Source(item.IconImageSource)}]"))}");
            }

            if (Application.Current.MainPage is Shell shell)
            {
                var sections = ((IShellItemController)shell.CurrentItem).GetItems();
                Console.WriteLine("Tabs: " + string.Join(" ", sections.Select(section => section == shell.CurrentItem.CurrentItem ? $"[{section.Title}]" : section.Title)));
                var contents = ((IShellSectionController)shell.CurrentItem.CurrentItem).GetItems();
                if (contents.Count > 1)
                {
                    Console.WriteLine("Sections: " + string.Join(" ", contents.Select(content => content == shell.CurrentItem.CurrentItem.CurrentItem ? $"[{content.Title}]" : content.Title)));
                }
            }

            Texts(page).ToList().ForEach(Console.WriteLine);

            foreach (var popup in PopupNavigation.Instance.PopupStack)
            {
                Console.WriteLine("-- popup");
                Texts(popup).ToList().ForEach(Console.WriteLine);
            }

            switch (dialog)
            {
                case AlertArguments alert:
                    Console.WriteLine($"?? {alert.Title}: {alert.Message} {(alert.Accept == null ? null : $"[{alert.Accept}] ")}[{alert.Cancel}]");
                    break;
                case PromptArguments prompt:
                    Console.WriteLine($"?? {prompt.Title}: {prompt.Message} [{prompt.Accept}] [{prompt.Cancel}]");
                    break;
            }
        }

        void Answer(string line)
        {
            var waiting = dialog;
            dialog = null;
            switch (waiting)
            {
                case AlertArguments alert:
                    alert.SetResult(alert.Cancel == null || line == alert.Accept);
                    break;
                case PromptArguments prompt:
                    prompt.SetResult(line == prompt.Cancel ? null : line);
                    break;
            }
        }

        void Command(string name, string argument)
        {
            var page = CurrentPage();
            switch (name)
            {
                case "tab":
                    Shell.Current.GoToAsync("//" + argument).GetAwaiter().GetResult();
                    break;
                case "tap":
                    if (!page.ToolbarItems.Any(item => Tap(item, argument)) && !Tap(Top(), argument))
                    {
                        Console.WriteLine("NOT FOUND " + argument);
                    }

                    break;
                case "type":
                    var input = Visible(Top()).OfType<InputView>().First();
                    input.Text = argument;
                    (input as SearchBar)?.OnSearchButtonPressed();
                    (input as Entry)?.SendCompleted();
                    break;
                case "go":
                case "loaded":
                    var web = Visible(page).OfType<WebView>().First();
                    var source = new UrlWebViewSource { Url = argument };
                    if (name == "go")
                    {
                        ((IWebViewController)web).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, argument));
                    }
                    else
                    {
                        ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, argument, WebNavigationResult.Success));
                    }

                    break;
                case "back":
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        PopupNavigation.Instance.PopAsync();
                    }
                    else
                    {
                        page.Navigation.PopAsync();
                    }

                    break;
                case "outside":
                    PopupNavigation.Instance.PopupStack.Last().SendBackgroundClick();
                    break;
                case "size":
                    var size = argument.Split(' ').Select(double.Parse).ToArray();
                    screen.Size = new Size(size[0], size[1]);
                    LayOut(Top(), new Rectangle(0, 0, size[0], size[1]));
                    break;
                case "paint":
                    var index = 0;
                    foreach (var canvas in Visible(Top()).OfType<SKCanvasView>())
                    {
                        var info = new SKImageInfo(canvas.Width > 0 ? (int)canvas.Width : 300, canvas.Height > 0 ? (int)canvas.Height : 400);
                        using (var surface = SKSurface.Create(info))
                        {
                            ((ISKCanvasViewController)canvas).OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                            var file = index++ == 0 ? argument : $"{Path.ChangeExtension(argument, null)}-{index}.png";
                            using (var data = surface.Snapshot().Encode(SKEncodedImageFormat.Png, 100))
                            using (var stream = File.Create(file))
                            {
                                data.SaveTo(stream);
                            }

                            Console.WriteLine($"PAINTED {file} {info.Width}x{info.Height}");
                        }
                    }

                    break;
                default:
                    Console.WriteLine("UNKNOWN " + name);
                    break;
            }
        }

        Page Top() => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? CurrentPage();

        Page CurrentPage()
        {
            var page = Application.Current.MainPage;
            if (page is Shell shell)
            {
                var section = shell.CurrentItem.CurrentItem;
                ((IShellContentController)section.CurrentItem).GetOrCreateContent();
                return ((IShellSectionController)section).PresentedPage;
            }

            return page is NavigationPage navigation ? navigation.CurrentPage : page;
        }

        void LayOut(Element element, Rectangle bounds)
        {
            var all = Visible(element).OfType<VisualElement>().ToList();
            all.ForEach(view => view.IsPlatformEnabled = true);

            // Two passes, as a device's renderer makes: flex layouts measure their children from the first.
            for (var pass = 0; pass < 2; pass++)
            {
                ((VisualElement)element).Layout(bounds);
                foreach (var view in items.Keys.Where(all.Contains))
                {
                    var width = items[view].Owner.Width > 0 ? items[view].Owner.Width : bounds.Width;
                    view.Layout(new Rectangle(0, 0, width, view.Measure(width, double.PositiveInfinity).Request.Height));
                }
            }
        }

        bool Tap(Element element, string text)
        {
            if (Children(element).Any(child => Tap(child, text)))
            {
                return true;
            }

            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            var item = element is View view && items.ContainsKey(view) && items[view].Owner.SelectionMode != SelectionMode.None;
            if (!(element is Button || element is ToolbarItem || tap != null || item) || !string.Join(" ", Texts(element)).Contains(text))
            {
                return false;
            }

            switch (element)
            {
                case Button button:
                    button.SendClicked();
                    break;
                case ToolbarItem toolbarItem:
                    ((IMenuItemController)toolbarItem).Activate();
                    break;
                default:
                    if (item)
                    {
                        items[(View)element].Owner.SelectedItem = items[(View)element].Item;
                    }
                    else
                    {
                        tap.SendTapped((View)element);
                    }

                    break;
            }

            return true;
        }

        IEnumerable<Element> Visible(Element element) =>
            new[] { element }.Concat(Children(element).SelectMany(Visible));

        IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case VisualElement hidden when !hidden.IsVisible:
                    return Enumerable.Empty<Element>();
                case ContentPage page:
                    return new[] { page.Content }.Where(content => content != null);
                case StructuredItemsView list:
                    var entries = (list.ItemsSource ?? new object[0]).Cast<object>().ToList();
                    return new[] { list.Header }.Concat(entries.Count == 0 ? new[] { list.EmptyView } : entries.Select(entry => Realize(list, entry))).Concat(new[] { list.Footer })
                        .Select(part => part is string text ? new Label { Text = text } : part).OfType<View>().Select(part => Adopt(list, part));
                case Layout layout:
                    return ((IElementController)layout).LogicalChildren;
                default:
                    return Enumerable.Empty<Element>();
            }
        }

        View Realize(StructuredItemsView list, object entry)
        {
            if (!realized.TryGetValue(entry, out var view))
            {
                var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(entry, list) : list.ItemTemplate;
                view = (View)template?.CreateContent() ?? new Label { Text = entry.ToString() };
                view.BindingContext = entry;
                realized[entry] = view;
                if (list is SelectableItemsView selectable)
                {
                    items[view] = (selectable, entry);
                }
            }

            return view;
        }

        static View Adopt(Element parent, View view)
        {
            if (view.Parent == null)
            {
                view.Parent = parent;
            }

            return view;
        }

        IEnumerable<string> Texts(Element element)
        {
            string text = null;
            switch (element)
            {
                case VisualElement hidden when !hidden.IsVisible:
                    return Enumerable.Empty<string>();
                case Label label:
                    text = label.Text ?? label.FormattedText?.ToString();
                    break;
                case Button button:
                    text = $"[{button.Text ?? Source(button.ImageSource)}]";
                    break;
                case ToolbarItem toolbarItem:
                    text = $"[{toolbarItem.Text ?? Source(toolbarItem.IconImageSource)}]";
                    break;
                case InputView input:
                    text = $"<{input.Text}>";
                    break;
                case Image image:
                    text = image.Source == null ? null : $"({Source(image.Source)})";
                    break;
                case WebView web:
                    text = $"{{web {(web.Source as UrlWebViewSource)?.Url}}}";
                    break;
                case Xamarin.Forms.ActivityIndicator indicator:
                    text = indicator.IsRunning ? "(busy)" : null;
                    break;
                case ProgressBar bar:
                    text = $"(progress {bar.Progress:0.##} {bar.ProgressColor.ToHex()})";
                    break;
                case SKCanvasView _:
                    text = "(canvas)";
                    break;
                case ScrollView scroll when scroll.Width > 0:
                    text = $"(scroll {scroll.Orientation} {scroll.Width:0}x{scroll.Height:0})";
                    break;
            }

            var texts = string.IsNullOrEmpty(text) ? Enumerable.Empty<string>() : new[] { text };
            var children = Children(element).ToList();
            if (element is View view && items.ContainsKey(view))
            {
                return new[] { "* " + string.Join(" | ", children.SelectMany(Texts)) };
            }

            return texts.Concat(children.SelectMany(Texts));
        }

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri.ToString();
                default:
                    return source == null ? null : "resource";
            }
        }

        /// <summary>
        /// Runs the action at once on the calling thread, whereas a device queues it on its UI
        /// thread.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();

        /// <summary>
        /// The returned ticker never starts its timer, so Xamarin.Forms animations do not advance;
        /// a device ticks it every frame.
        /// </summary>
        public Ticker CreateTicker() => new StillTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// Fixed sizes: Large is 22, Medium is 17 and every other named size is 14, whatever the
        /// element type; a device takes them from its own text settings.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Large ? 22 : size == NamedSize.Medium ? 17 : 14;

        /// <summary>
        /// Every name gives Color.Default; a device looks the name up among its own colours.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Returns an empty stream without fetching the address, whereas a device downloads its
        /// content.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());

        /// <summary>
        /// The store is a phone-store folder under the host's temp directory, kept between runs,
        /// rather than the app's private storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => new Store();

        /// <summary>
        /// Prints the address instead of handing it to the device to open.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("OPEN " + uri);

        /// <summary>
        /// The callback never runs; a device calls it after each interval until it returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// A rough estimate instead of native measuring. Each character of Label or Button text
        /// counts 8 units, and other views count as empty. Each line counts 20, views that are not
        /// labels get 20 more, and the width is at least 40. Example: a 50-character label limited
        /// to width 100 gives width 100 and 4 lines, so 100 by 80.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? string.Empty;
            var width = Math.Min(text.Length * 8, double.IsInfinity(widthConstraint) ? text.Length * 8 : widthConstraint);
            var lines = width > 0 ? Math.Ceiling(text.Length * 8 / width) : 1;
            return new SizeRequest(new Size(Math.Max(width, 40), 20 * lines + (view is Label ? 0 : 20)));
        }

        /// <summary>
        /// An empty dictionary, so device styles looked up through system resources find nothing,
        /// whereas a device supplies its built-in styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        class Store : IIsolatedStorageFile
        {
            static readonly string Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "phone-store")).FullName;

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Path.Combine(Root, path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(Root, path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(Root, path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Path.Combine(Root, path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Path.Combine(Root, path), mode, access, share));
        }

        class StillTicker : Ticker
        {
            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }

        /// <summary>
        /// Starts at 400 by 800 with a scaling factor of 1, so pixel and scaled sizes are equal.
        /// Setting Size recomputes the orientation, which is landscape only when the screen is
        /// wider than tall.
        /// </summary>
        class ScreenInfo : DeviceInfo
        {
            Size size = new Size(400, 800);

            public Size Size
            {
                get => size;
                set
                {
                    size = value;
                    CurrentOrientation = value.Width > value.Height ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
                }
            }

            public override Size PixelScreenSize => size;

            public override Size ScaledScreenSize => size;

            public override double ScalingFactor => 1;
        }
    }
}

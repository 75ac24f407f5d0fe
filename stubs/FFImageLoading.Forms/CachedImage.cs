// Stand-in for FFImageLoading.Forms (not served): a plain Image that keeps its placeholders, and the
// converter from the library's image addresses to image sources.
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// This stub only stores LoadingPlaceholder, ErrorPlaceholder and DownsampleHeight.
    /// FFImageLoading's CachedImage uses them to show placeholders while loading or on failure, and
    /// to downsample the image.
    /// </summary>
    public class CachedImage : Image
    {
        public static readonly BindableProperty LoadingPlaceholderProperty = BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));
        public static readonly BindableProperty ErrorPlaceholderProperty = BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public ImageSource LoadingPlaceholder
        {
            get => (ImageSource)GetValue(LoadingPlaceholderProperty);
            set => SetValue(LoadingPlaceholderProperty, value);
        }

        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        public double DownsampleHeight { get; set; }
    }

    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value.StartsWith("resource://", StringComparison.Ordinal))
            {
                var parts = value.Substring("resource://".Length).Split('?');
                var assembly = parts[1].Split('&').Select(pair => pair.Split('=')).First(pair => pair[0] == "Assembly")[1];
                return ImageSource.FromResource(parts[0], Assembly.Load(new AssemblyName(assembly)));
            }

            return Uri.TryCreate(value, UriKind.Absolute, out var uri) && uri.Scheme.StartsWith("http", StringComparison.Ordinal)
                ? ImageSource.FromUri(uri)
                : ImageSource.FromFile(value);
        }
    }
}

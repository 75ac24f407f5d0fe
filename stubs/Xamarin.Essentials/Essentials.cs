// Stand-in for the device-specific parts of Xamarin.Essentials (its netstandard build throws here):
// the display's orientation from the device's screen size, and sharing a file, printed by the device.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public enum DisplayOrientation { Unknown, Portrait, Landscape }

    public struct DisplayInfo
    {
        public DisplayInfo(DisplayOrientation orientation) => Orientation = orientation;

        public DisplayOrientation Orientation { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo
        {
            get
            {
                var size = Device.Info.ScaledScreenSize;
                return new DisplayInfo(size.Width > size.Height ? DisplayOrientation.Landscape : DisplayOrientation.Portrait);
            }
        }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }

        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            Console.WriteLine($"SHARE {request.Title}: {request.File.FullPath}");
            return Task.CompletedTask;
        }
    }
}

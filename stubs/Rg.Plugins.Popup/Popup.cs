// Stand-in for Rg.Plugins.Popup (not served): popup pages kept on a stack over the app's pages; the
// device (the phone stand-in) shows the stack's pages on top. Animations are recorded, not played.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// A background click here only removes the page from this stub's stack. The real PushAsync
    /// plays the page's Animation when animate is true, but this one ignores animate and returns a
    /// finished task.
    /// </summary>
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        public bool HasSystemPadding { get; set; } = true;

        public BaseAnimation Animation { get; set; }

        public void SendBackgroundClick()
        {
            if (CloseWhenBackgroundIsClicked)
            {
                PopupNavigation.Instance.RemovePageAsync(this);
            }
        }
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }

    public class BaseAnimation
    {
        public uint DurationIn { get; set; }

        public uint DurationOut { get; set; }

        public Easing EasingIn { get; set; }

        public Easing EasingOut { get; set; }

        public bool HasBackgroundAnimation { get; set; }
    }

    public class FadeAnimation : BaseAnimation
    {
    }

    public class MoveAnimation : BaseAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        public List<Pages.PopupPage> PopupStack { get; } = new List<Pages.PopupPage>();

        public Task PushAsync(Pages.PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current;
            PopupStack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true) => RemovePageAsync(PopupStack.Last(), animate);

        public Task RemovePageAsync(Pages.PopupPage page, bool animate = true)
        {
            if (PopupStack.Remove(page))
            {
                page.SendDisappearing();
                page.Parent = null;
            }

            return Task.CompletedTask;
        }
    }
}

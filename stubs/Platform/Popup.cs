// Stand-in for the plug-in Rg.Plugins.Popup: popup pages on a stack above the app's pages,
// animated in and out.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations.Base;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public PopupPage()
        {
            BackgroundColor = Color.FromHex("#80000000");
        }

        /// <summary>
        /// Defaults to a fade here, while Rg's PopupPage defaults to a scale animation.
        /// </summary>
        public FadeBackgroundAnimation Animation { get; set; } = new FadeBackgroundAnimation();
    }
}

namespace Rg.Plugins.Popup.Animations.Base
{
    // Fades the page's background in and out.
    public class FadeBackgroundAnimation
    {
        private Color background;

        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.Linear;
        public Easing EasingOut { get; set; } = Easing.Linear;

        public virtual void Preparing(View content, PopupPage page)
        {
            background = page.BackgroundColor;
            page.BackgroundColor = background.MultiplyAlpha(0);
        }

        public virtual void Disposing(View content, PopupPage page)
        {
            page.BackgroundColor = background;
        }

        public virtual Task Appearing(View content, PopupPage page) => Fade(page, 0, 1, DurationIn, EasingIn);

        public virtual Task Disappearing(View content, PopupPage page) => Fade(page, 1, 0, DurationOut, EasingOut);

        // The offset that puts the content just above the top of the page.
        public virtual double GetTopOffset(View content, Page page) => -(content.Height + page.Height) / 2;

        private Task Fade(PopupPage page, double from, double to, uint length, Easing easing)
        {
            var done = new TaskCompletionSource<bool>();
            page.Animate("FadeBackground", alpha => page.BackgroundColor = background.MultiplyAlpha(alpha), from, to, 16, length, easing, (v, c) => done.SetResult(c));
            return done.Task;
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        private readonly List<PopupPage> stack = new List<PopupPage>();

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        public IReadOnlyList<PopupPage> PopupStack => stack;

        public async Task PushAsync(PopupPage page)
        {
            page.IsPlatformEnabled = true;
            page.Animation.Preparing(page.Content, page);
            stack.Add(page);
            page.SendAppearing();
            await page.Animation.Appearing(page.Content, page);
        }

        public async Task PopAsync()
        {
            var page = stack[stack.Count - 1];
            await page.Animation.Disappearing(page.Content, page);
            page.Animation.Disposing(page.Content, page);
            stack.Remove(page);
            page.SendDisappearing();
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class PopupExtensions
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page) => PopupNavigation.Instance.PushAsync(page);
    }
}

/*
 * Animates a popup by fading its background through the base class while sliding the content
 * vertically in and out. Preparing hides the page and records the resting TranslationY. Appearing
 * moves the content to the offset GetTopOffset returns and slides it back over 300 ms.
 * Disappearing slides it to that offset again, and Disposing restores the saved position and
 * visibility.
 */
using Rg.Plugins.Popup.Animations.Base;
using Rg.Plugins.Popup.Pages;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace wheathernaviapp1
{
    class UserAnimation : FadeBackgroundAnimation
    {
        /// <summary>
        /// Content's default TranslationY
        /// </summary>
        private double _defaultTranslationY;

        public UserAnimation()
        {
            DurationIn = DurationOut = 300;
            EasingIn = Easing.CubicOut;
            EasingOut = Easing.CubicIn;
        }

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            // The page stays hidden until Appearing has moved the content to the offset, so it is
            // never seen at its resting place before the slide.
            page.IsVisible = false;
            if (content == null) return;
            _defaultTranslationY = content.TranslationY;
        }

        public override void Disposing(View content, PopupPage page)
        {
            base.Disposing(content, page);
            page.IsVisible = true;
            if (content == null) return;
            content.TranslationY = _defaultTranslationY;
        }

        public override async Task Appearing(View content, PopupPage page)
        {
            var taskList = new List<Task>();
            taskList.Add(base.Appearing(content, page));
            if (content != null)
            {
                var yTranslation = GetTopOffset(content, page);
                content.TranslationY = yTranslation;
                taskList.Add(content.TranslateTo(content.TranslationX, _defaultTranslationY, DurationIn, EasingIn));
            }
            page.IsVisible = true;
            await Task.WhenAll(taskList);
        }

        public override async Task Disappearing(View content, PopupPage page)
        {
            var taskList = new List<Task>();
            taskList.Add(base.Disappearing(content, page));
            if (content != null)
            {
                // The current position is saved so Disposing can put the content back after the
                // slide-out leaves it at the offset.
                _defaultTranslationY = content.TranslationY;
                var yTranslation = GetTopOffset(content, page);
                taskList.Add(content.TranslateTo(content.TranslationX, yTranslation, DurationOut, EasingOut));
            }
            await Task.WhenAll(taskList);
        }
    }
}

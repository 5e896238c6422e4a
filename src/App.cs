/*
 * Builds the app's start screen: a tab bar holding the Home and ForeCast pages, with Home shown
 * first.
 */
using Xamarin.Forms;

namespace wheathernaviapp1
{
    public class App : Application
    {
        public App()
        {
            MainPage = new TabbedPage
            {
                Children =
                {
                    new Home { Title = "Home" },
                    new ForeCast { Title = "ForeCast" }
                }
            };
        }
    }
}

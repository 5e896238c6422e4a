using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace wheathernaviapp1
{
    // The details of a tapped forecast entry, its BindingContext.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirstPopupPage : PopupPage
    {
        public FirstPopupPage()
        {
            InitializeComponent();
        }
    }
}

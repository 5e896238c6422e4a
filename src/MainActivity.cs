using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace wheathernaviapp1
{
    // The activity Android starts when the app is launched.
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}

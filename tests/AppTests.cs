using AndroidPhone;
using wheathernaviapp1;
using Xamarin.Forms;
using Xunit;

// One phone, one app: the tests take turns on it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AppTests
{
    [Fact]
    public void StartShowsTheHomeTab()
    {
        var phone = new Phone();

        Assert.IsType<App>(Application.Current);
        Assert.IsType<Home>(((TabbedPage)Application.Current.MainPage).CurrentPage);
        Assert.StartsWith("screen: Home", phone.Do("show"));
    }
}

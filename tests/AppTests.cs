/*
 * Drives the app through a Phone's text commands (type, tap, tab, network, geo fix, row, back,
 * show) and checks the text each command returns. A static constructor starts WeatherService on a
 * local URL and publishes it in OPENWEATHERMAP_URL before any test makes a Phone. Each test builds
 * its own Phone, sends commands in order and asserts on the output. Commands such as tap and tab
 * report events like sounds, alerts and share sheets, while show dumps the screen.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using AndroidPhone;
using OpenWeatherMap;
using Rg.Plugins.Popup.Services;
using wheathernaviapp1;
using Xamarin.Forms;
using Xunit;

// One phone, one app: the tests take turns on it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AppTests
{
    // The weather service stand-in, on a free loopback port that the app is pointed at.
    static AppTests()
    {
        // Port 0 makes the OS pick a free port; the listener is stopped right after reading it so
        // WeatherService can bind that same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        WeatherService.Start(url);
        // The static constructor runs before the first AppTests instance, so every Phone created
        // in a test sees this URL.
        Environment.SetEnvironmentVariable("OPENWEATHERMAP_URL", url);
    }

    [Fact]
    public void StartShowsTheHomeTab()
    {
        var phone = new Phone();

        Assert.IsType<App>(Application.Current);
        // The cast throws if MainPage is not a TabbedPage, which fails the test just as the type
        // check would.
        Assert.IsType<Home>(((TabbedPage)Application.Current.MainPage).CurrentPage);
        Assert.StartsWith("screen: Home", phone.Do("show"));
    }

    [Fact]
    public void HomeShowsTheWeatherOfATypedCity()
    {
        var phone = new Phone();
        phone.Do("type zipCodeEntry London");

        // The sound started by a tap shows up in that tap's own output, not in a later show.
        Assert.Contains("sound: sunnyday.mp3 looping", phone.Do("tap getWeatherBtn"));
        var screen = phone.Do("show");
        // The sunrise line is built from Unix seconds through LocalDateTime and the "g" format, so
        // the expectation follows the test machine's time zone and culture instead of a fixed
        // string.
        foreach (var line in new[] { "titleLabel: London", "tempLabel: 7.4°C", "windLabel: 4.6 m/s", "conditionlbl: clear sky",
            "sunriseLabel: " + DateTimeOffset.FromUnixTimeSeconds(1797149040).LocalDateTime.ToString("g"), "backgroundImg: File: sunnyday.jpg" })
            Assert.Contains(line, screen);
    }

    [Theory]
    [InlineData("Seattle", "sound: clouds.mp3 looping", "backgroundImg: File: scatteredclouds.jpg")]
    [InlineData("Delhi", "sound: stopped", "stacksecond:  background #FF0D47A1")]
    public void HomeFollowsTheConditionsThatNoExactBranchNames(string city, string sound, string shown)
    {
        var phone = new Phone();
        phone.Do("type zipCodeEntry " + city);

        Assert.Contains(sound, phone.Do("tap getWeatherBtn"));
        Assert.Contains(shown, phone.Do("show"));
    }

    [Fact]
    public void ForeCastListsTheForecastOfATypedCity()
    {
        var phone = new Phone();
        phone.Do("tab ForeCast");
        phone.Do("type zipCodeEntry London");
        phone.Do("tap getWeatherBtn");

        // The pattern allows a single-digit row index and any hour on the hour, and exactly three
        // such London rows must appear.
        Assert.Equal(3, Regex.Matches(phone.Do("show"), @"row \d: London 2026-12-14 \d\d:00:00").Count);
    }

    [Fact]
    public void AnUnknownCityChangesNothingOnHomeAndIsReportedOnForeCast()
    {
        var phone = new Phone();
        phone.Do("type zipCodeEntry Nowhere");
        var before = phone.Do("show");

        // Empty output means the tap raised no alert, sound or other event, and the screen dump
        // before and after must match.
        Assert.Equal("", phone.Do("tap getWeatherBtn"));
        Assert.Equal(before, phone.Do("show"));
        phone.Do("tab ForeCast");
        phone.Do("type zipCodeEntry Nowhere");
        Assert.Contains("alert: Alert: Response status code does not indicate success: 404", phone.Do("tap getWeatherBtn"));
    }

    [Theory]
    [InlineData("Home", "on", "", "Please fill address field")]
    [InlineData("Home", "off", "London", "Please check your internet connectivity")]
    [InlineData("ForeCast", "on", "", "Please fill address field")]
    [InlineData("ForeCast", "off", "London", "Please check your internet connectivity")]
    public void AnEmptyEntryOrNoNetworkIsAnsweredWithAnAlert(string tab, string network, string text, string alert)
    {
        var phone = new Phone();
        phone.Do("tab " + tab);
        phone.Do("network " + network);
        // With an empty text the command ends in a trailing space, which types an empty entry.
        phone.Do("type zipCodeEntry " + text);

        Assert.Contains("alert: Alert: " + alert + " [OK]", phone.Do("tap getWeatherBtn"));
        // After the alert the activity indicator must not be left on screen.
        Assert.DoesNotContain("ActInd", phone.Do("show"));
    }

    [Theory]
    [InlineData("Home", "titleLabel: Seattle")]
    [InlineData("ForeCast", "row 2: Seattle 2026-12-14 03:00:00")]
    public void GPSShowsTheWeatherWhereThePhoneIs(string tab, string shown)
    {
        var phone = new Phone();
        phone.Do("tab " + tab);
        // The emulator console takes longitude before latitude, so this fix lies near Seattle.
        phone.Do("geo fix -122.3 47.6");
        phone.Do("tap getGPSBtn");

        var screen = phone.Do("show");
        // GPS fills the entry with the place name, which the screen dump shows in quotes.
        Assert.Contains("zipCodeEntry: \"Seattle,Washington,US\"", screen);
        Assert.Contains(shown, screen);
    }

    [Theory]
    [InlineData("Home")]
    [InlineData("ForeCast")]
    public void GPSWithoutAFixAsksToTurnItOnAndCanBeTappedAgain(string tab)
    {
        var phone = new Phone();
        phone.Do("tab " + tab);

        // No geo fix was sent in this test, so the phone has no position to report.
        Assert.Contains("alert: Alert: Turn on GPS and Please try again...! [OK]", phone.Do("tap getGPSBtn"));
        // Nothing on screen may stay disabled, so the GPS button can be tapped again.
        Assert.DoesNotContain("(disabled)", phone.Do("show"));
    }

    [Theory]
    [InlineData("Home")]
    [InlineData("ForeCast")]
    public void ClearEmptiesTheEntry(string tab)
    {
        var phone = new Phone();
        phone.Do("tab " + tab);
        phone.Do("type zipCodeEntry London");
        phone.Do("tap getClearBtn");

        Assert.Contains("zipCodeEntry: \"\"", phone.Do("show"));
    }

    [Fact]
    public void TheSoundIsMutedByTheButtonsAndByLeavingHome()
    {
        var phone = new Phone();
        phone.Do("type zipCodeEntry London");
        phone.Do("tap getWeatherBtn");

        // Muting swaps the visible button from volumefull to volumemute, and unmuting swaps it
        // back.
        Assert.Contains("sound: volume 0", phone.Do("tap volumefull"));
        Assert.Contains("volumemute: ", phone.Do("show"));
        Assert.Contains("sound: volume 1", phone.Do("tap volumemute"));
        // Leaving Home mutes the sound and returning restores it, whatever the button state was.
        Assert.Contains("sound: volume 0", phone.Do("tab ForeCast"));
        Assert.Contains("sound: volume 1", phone.Do("tab Home"));
        Assert.Contains("volumefull: ", phone.Do("show"));
    }

    [Fact]
    public void ShareSendsTheWeatherReport()
    {
        var phone = new Phone();
        phone.Do("type zipCodeEntry London");
        phone.Do("tap getWeatherBtn");

        var sheet = phone.Do("tap getShareBtn");
        foreach (var line in new[] { "share: Share This To Your Friends", "title: Current Weather at London", "Condition: clear sky", "Wind Speed: 4.6 m/s", "excluded: Mail" })
            Assert.Contains(line, sheet);
    }

    [Fact]
    public void ATappedForecastRowOpensItsDetailsUntilBack()
    {
        var phone = new Phone();
        phone.Do("tab ForeCast");
        phone.Do("type zipCodeEntry London");
        phone.Do("tap getWeatherBtn");
        phone.Do("row 2");

        // Assert.Single fails unless exactly one popup is open, and IsType then requires exactly
        // FirstPopupPage.
        var popup = Assert.IsType<FirstPopupPage>(Assert.Single(PopupNavigation.Instance.PopupStack));
        // The animation is checked by its type name only.
        Assert.Equal("UserAnimation", popup.Animation.GetType().Name);
        var screen = phone.Do("show");
        foreach (var line in new[] { "screen: FirstPopupPage", "cityLabel: London", "timeLabel: 2026-12-14 03:00:00", "tempLabel: 5.2 °C", "conditionLabel: light rain", "humidityLabel: 88 %", "windLabel: 3.6 m/s" })
            Assert.Contains(line, screen);
        // Back closes the popup, which empties the stack and leaves ForeCast showing again.
        phone.Do("back");
        Assert.Empty(PopupNavigation.Instance.PopupStack);
        Assert.StartsWith("screen: ForeCast", phone.Do("show"));
    }
}

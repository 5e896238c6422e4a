/*
 * Shows forecast entries for a place found either from typed text or from the device's GPS
 * position. The search button passes the entry text to Core.getcityname and Core.GetForecast. The
 * GPS button gets a position, reverse geocodes it through the IReverseGeocode dependency, shows it
 * in the entry, then queries Core by postal code and country. Both handlers stamp the city name
 * onto every forecast item before binding Forecast.Items to the list. They also show alerts for a
 * missing network or caught errors and hide the activity indicator at the end. Tapping a
 * Weather.WeatherRoot row opens FirstPopupPage bound to that row.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using Android.Net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Geolocator.Abstractions;
using Plugin.Geolocator;
using Rg.Plugins.Popup.Extensions;

namespace wheathernaviapp1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForeCast : ContentPage
    {

        public string Address { get; set; }


        private Weather.WeatherForecastRoot forecast;
        /// <summary>
        /// Setting Forecast raises PropertyChanged for bindings on this page; the list itself is
        /// filled by assigning ItemsSource directly in the handlers.
        /// </summary>
        public Weather.WeatherForecastRoot Forecast
        {
            get
            {
                return forecast;
            }

            set
            {
                forecast = value;
                OnPropertyChanged("Forecast");

            }

        }

        /// <summary>
        /// Holds the city name from the last lookup; the handlers copy it onto each forecast item.
        /// </summary>
        public string cityy;

        public ForeCast()
        {
            InitializeComponent();
        }


        void getClearBtn_Clicked(object sender, EventArgs e)
        {
            zipCodeEntry.Text = "";
        }

        /*Get Location=========================================================================*/
        // This method gets the location when location button is clicked.
        async void getGPSBtn_Clicked(object sender, EventArgs e)
        {
            ActInd.IsVisible = true;
            ActInd.IsRunning = true;
            zipCodeEntry.Text = "";
            // The GPS button stays disabled while a lookup runs and is re-enabled at the end,
            // which is reached after success and after either catch block.
            getGPSBtn.IsEnabled = false;

            try
            {
                // ActiveNetworkInfo is null when the device has no active network, which the next
                // check turns into the connectivity alert.
                var networkInfo = ((ConnectivityManager)Forms.Context.GetSystemService(Android.Content.Context.ConnectivityService)).ActiveNetworkInfo;

                if ((networkInfo != null) && networkInfo.IsConnectedOrConnecting)
                {


                    //Location picker dependency to get the current location and location
                    var locator = CrossGeolocator.Current;
                    // DesiredAccuracy is in metres; any failure from GetPositionAsync, which is
                    // given 10 seconds, is handled by the general catch below.
                    locator.DesiredAccuracy = 100;
                    var position = await locator.GetPositionAsync(TimeSpan.FromSeconds(10));


                    var reverseGeocode = await DependencyService.Get<IReverseGeocode>().ReverseGeoCodeLatLonAsync(position.Latitude, position.Longitude);

                    //Display location before get searched result
                    zipCodeEntry.Text = "";
                    // The entry only displays the place; the queries below use ZipCode and Country
                    // instead, so zip "94040" and country "us" give "94040,us".
                    zipCodeEntry.Text = reverseGeocode.City + "," + reverseGeocode.Province + "," + reverseGeocode.Country;
                    if (!string.IsNullOrEmpty(zipCodeEntry.Text))
                    {
                        var city = await Core.getcitynamebyzipcode(reverseGeocode.ZipCode + "," + reverseGeocode.Country);
                        var forecast = await Core.GetForecastbyzipcode(reverseGeocode.ZipCode + "," + reverseGeocode.Country);
                        Forecast = forecast;
                        cityy = city.Name;

                        if (Forecast != null)
                        {
                            foreach (var Item in Forecast.Items)
                            {
                                // Every item gets the city name so each row, and the popup opened
                                // from it, can show the place.
                                Item.Name = cityy;
                            }

                            ListViewWeather.ItemsSource = Forecast.Items;
                        }

                    }
                    else
                    {
                        await this.DisplayAlert("Alert", "Please fill address field", "OK");
                    }

                }
                else
                {
                    await this.DisplayAlert("Alert", "Please check your internet connectivity", "OK");

                }

            }

            /* Error Condition*/
            catch (HttpRequestException ex)
            {
                // The weather service failed or could not be reached: its own text is shown, as the
                // search button does.
                await this.DisplayAlert("Alert", ex.Message, "OK");
            }
            catch (Exception ex)
            {
                // Exceptions whose message contains "An attempt was made" end without an alert;
                // any other one is reported as GPS being off.
                if (!ex.Message.Contains("An attempt was made")) { 
                //This catch will be triggred if GPS is no enabled
                await this.DisplayAlert("Alert", "Turn on GPS and Please try again...!", "OK");
                }
            }
            //  Stop activityindicator
            ActInd.IsVisible = false;
            ActInd.IsRunning = false;
            getGPSBtn.IsEnabled = true;

        }

        // This method will be triggered when searching the city
        async void GetWeatherBtn_Clicked(object sender, EventArgs e)
        {
            // Start activityindicator
            ActInd.IsVisible = true;
            ActInd.IsRunning = true;

            try
            {


                var networkInfo = ((ConnectivityManager)Forms.Context.GetSystemService(Android.Content.Context.ConnectivityService)).ActiveNetworkInfo;

                if ((networkInfo != null) && networkInfo.IsConnectedOrConnecting)
                {
                    if (!string.IsNullOrEmpty(zipCodeEntry.Text))
                    {
                        // The entry text goes into the q= query as typed, for example "London" or
                        // "Paris,fr".
                        var city = await Core.getcityname(zipCodeEntry.Text);

                        var forecast = await Core.GetForecast(zipCodeEntry.Text);
                        Forecast = forecast;
                        cityy = city.Name;





                        if (Forecast != null)
                        {

                            foreach (var Item in Forecast.Items)
                            {
                                Item.Name = cityy;
                            }
                            ListViewWeather.ItemsSource = Forecast.Items;
                        }
                    }
                    else
                    {
                        await this.DisplayAlert("Alert", "Please fill address field", "OK");
                    }
                }
                else
                {
                    await this.DisplayAlert("Alert", "Please check your internet connectivity", "OK");

                }





            }

            /* Error Condition*/
            catch (Exception ex)
            {

                // Any failure, including the HttpRequestException that GetStringAsync throws on an
                // error status, is shown with its own message.
                await this.DisplayAlert("Alert", ex.Message, "OK");
            }
            //  Stop activityindicator

            ActInd.IsVisible = false;
            ActInd.IsRunning = false;
        }

        //List item clicked event
        public void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The as-cast makes taps on any other item type do nothing.
            Weather.WeatherRoot higherDay = e.Item as Weather.WeatherRoot;
            if (higherDay != null)
            {
                var page = new FirstPopupPage();
                page.BindingContext = higherDay;
                // PushPopupAsync is not awaited, so the handler returns before the popup finishes
                // opening.
                Navigation.PushPopupAsync(page);
            }
        }
    }
}

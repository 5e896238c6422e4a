/*
 * Shows the weather for a place the user either types in or gets from the device's location. The
 * location path turns GPS coordinates into city, province, country and zip code, then looks up
 * weather by zip code and country. Both lookup paths first check Android's active network and show
 * a busy indicator while they wait. They then bind the returned weather object to the page, spin a
 * cloud image, and pick a background picture and a sound from the condition label's text. Two
 * volume icons mirror the mute state: the mute and unmute buttons swap them, and so do the page's
 * disappear and appear events.
 */
using Android.Content;
using Android.Net;
using System;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;
using Plugin.Geolocator;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace wheathernaviapp1
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Home : ContentPage
	{
		public string Address { get; set; }

		public Home()
		{
			InitializeComponent();
		}

		private void getClearBtn_Clicked(object sender, EventArgs e)
		{
			// Only the entry is cleared; the weather panel and its bound data stay as they were.
			zipCodeEntry.Text = "";

		}

		/// <summary>
		/// Visible volumefull means audio is unmuted; this handler and getvolumemuteBtn_Clicked
		/// each flip both icons so exactly one shows.
		/// </summary>
		private void getvolumefullBtn_Clicked(object sender, EventArgs e)
		{
			DependencyService.Get<IAudio>().muteaudio();
			volumefull.IsVisible = false;
			volumemute.IsVisible = true;
		}

		private void getvolumemuteBtn_Clicked(object sender, EventArgs e)
		{
			DependencyService.Get<IAudio>().unmuteaudio();
			volumemute.IsVisible = false;
			volumefull.IsVisible = true;
		}



		/// <summary>
		/// The GPS button is disabled for the whole lookup so a second tap cannot start another one
		/// while the position, geocode and weather awaits are pending; it is re-enabled at the end.
		/// </summary>
		private async void getGPSBtn_Clicked(object sender, EventArgs e)
		{
			ActInd.IsVisible = true;
			ActInd.IsRunning = true;
			getGPSBtn.IsEnabled = false;
			// The entry is emptied up front so it never keeps an old place next to a new result.
			zipCodeEntry.Text = "";
			//take forms context then check it
			ConnectivityManager connectivityManager = (ConnectivityManager)Xamarin.Forms.Forms.Context.GetSystemService(Context.ConnectivityService);
			NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;
			// A null ActiveNetworkInfo means there is no network; IsConnectedOrConnecting also
			// lets through a connection that is still being set up.
			if (activeConnection != null && activeConnection.IsConnectedOrConnecting)
			{
				try
				{
					var locator = CrossGeolocator.Current;

					// Geolocator takes DesiredAccuracy in meters, so a fix within about 100 m is
					// asked for.
					locator.DesiredAccuracy = 100;

					// If no position arrives within 10 seconds the call fails, and the general
					// catch below handles it.
					var position = await locator.GetPositionAsync(System.TimeSpan.FromSeconds(10));
					LocationAddress output = await DependencyService.Get<IReverseGeocode>().ReverseGeoCodeLatLonAsync(position.Latitude,position.Longitude);
					
					zipCodeEntry.Text = "";
					// The entry shows the place as "City,Province,Country", but the weather query
					// below uses the zip code instead.
					zipCodeEntry.Text +=output.City + "," + output.Province + "," + output.Country;
					if (!string.IsNullOrEmpty(zipCodeEntry.Text))
					{
						// The query string is "ZipCode,Country"; for example zip 10001 and country
						// US give "10001,US".
						var weather = await Core.GetWeatherByZipcode(output.ZipCode + "," + output.Country);

						if (weather != null)
						{
							// Replacing BindingContext points every binding on the page at the new
							// weather object.
							this.BindingContext = weather;
							stacksecond.IsVisible = true;
							// Alpha 0.5 gives a half-transparent black panel over the background
							// image.
							stacksecond.BackgroundColor = new Color(0, 0, 0, 0.5);
							await imgCloud.RotateTo(360, 2000, Easing.BounceIn);
							// Resetting the rotation to 0 at once lets the next lookup animate
							// again; left at 360, a later RotateTo(360) would not move the image.
							await imgCloud.RotateTo(0, 0, null);

							//being part of the else if statements because we want to show that only based on the condition
							if (conditionlbl.Text == "clear sky")
							{
								// The condition label is read only after the context is replaced
								// and the spin ends; exact condition strings are tested first,
								// then substring fallbacks further down.
								backgroundImg.Source = "sunnyday.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("sunnyday.mp3");

							}
							else if (conditionlbl.Text == "few clouds")
							{
								backgroundImg.Source = "sunnyday.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("sunnyday.mp3");

							}
							else if (conditionlbl.Text == "scattered clouds")
							{
								backgroundImg.Source = "scatteredclouds.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("clouds.mp3");
							}
							else if (conditionlbl.Text == "broken clouds")
							{
								backgroundImg.Source = "BrokenClouds.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("clouds.mp3");

							}
							else if (conditionlbl.Text == "shower rain")
							{
								backgroundImg.Source = "lightrain.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("lightrain.mp3");

							}
							else if (conditionlbl.Text == "light rain")
							{
								backgroundImg.Source = "lightrain.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("lightrain.mp3");

							}
							else if (conditionlbl.Text == "rain")
							{
								backgroundImg.Source = "rain.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("rain.mp3");

							}
							else if (conditionlbl.Text == "thunderstorm")
							{
								backgroundImg.Source = "thunderstorm.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("thunder.mp3");

							}
							else if (conditionlbl.Text == "snow")
							{
								backgroundImg.Source = "snowfall.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("snowstorm.mp3");

							}
							else if (conditionlbl.Text == "mist")
							{
								backgroundImg.Source = "mist.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("mist.mp3");

							}
							// if the conditions not equal to the given conditions
							else if (conditionlbl.Text.Contains("thunderstorm"))
							{
								// Fallback order matters: "thunderstorm with light rain" contains
								// both "thunderstorm" and "rain", and since thunderstorm is tested
								// first it gets the thunder picture and sound.
								backgroundImg.Source = "thunderstorm.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("thunder.mp3");

							}
							else if (conditionlbl.Text.Contains("drizzle"))
							{
								backgroundImg.Source = "lightrain.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("lightrain.mp3");
							}
							else if (conditionlbl.Text.Contains("rain"))
							{
								backgroundImg.Source = "rain.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("rain.mp3");

							}
							else if (conditionlbl.Text.Contains("snow"))
							{
								backgroundImg.Source = "snowfall.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("snowstorm.mp3");

							}
							else if (conditionlbl.Text.Contains("clouds"))
							{
								// Any other cloud wording, such as "overcast clouds", falls here
								// and reuses the scattered clouds picture.
								backgroundImg.Source = "scatteredclouds.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("clouds.mp3");
							}
							else if (conditionlbl.Text.Contains("haze"))
							{
								backgroundImg.Source = "mist.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("mist.mp3");
							}
							else
							{
								// An unmatched condition, such as "smoke", stops the sound and
								// paints the panel solid blue; the background image keeps whatever
								// it showed before.
								DependencyService.Get<IAudio>().stopaudio();
								stacksecond.BackgroundColor = Color.FromHex("0D47A1");
							}
						}
					}
					else
					{
						await DisplayAlert("Alert", "Please fill address field", "OK");
					}
				}
				catch (System.Net.Http.HttpRequestException)
				{
					// The weather service could not be reached: the alert of the typed lookup.
					await DisplayAlert("Alert", "Please try again...!", "OK");
				}
				catch (Exception ex)
				{
					// A failure whose message contains "An attempt was made" ends quietly with no
					// alert; any other failure, such as a position timeout, asks the user to turn
					// on GPS.
					if (!ex.Message.Contains("An attempt was made"))
					{
						await DisplayAlert("Alert", "Turn on GPS and Please try again...!", "OK");
					}
				}
			}
			else
			{
				await DisplayAlert("Alert", "Please check your internet connectivity", "OK");
			}
			// The indicator and button are reset on every path, because both catches absorb
			// whatever the try block throws.
			ActInd.IsVisible = false;
			ActInd.IsRunning = false;
			getGPSBtn.IsEnabled = true;
		}

		/// <summary>
		/// Unlike the GPS handler, this one leaves its button enabled, so taps during a pending
		/// lookup can start overlapping requests.
		/// </summary>
		private async void GetWeatherBtn_Clicked(object sender, EventArgs e)
		{
			try
			{
				ActInd.IsVisible = true;
				ActInd.IsRunning = true;
				//take forms context then check it
				ConnectivityManager connectivityManager = (ConnectivityManager)Xamarin.Forms.Forms.Context.GetSystemService(Context.ConnectivityService);
				NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;
				if (activeConnection != null && activeConnection.IsConnectedOrConnecting)
				{
					//check if zipcode entry is fill then it will enter into this following part
					if (!string.IsNullOrEmpty(zipCodeEntry.Text))
					{
						// The typed text goes to Core.GetWeather unchanged; a null result leaves
						// the page as it was and shows no alert.
						var weather = await Core.GetWeather(zipCodeEntry.Text);

						if (weather != null)
						{
							//The purpose of the BindingContext property in any Xamarin.
							//Forms data template is to specify the source for data binding relationships in that data template.
							//Essentially the BindingContext indicates the object to wire up all those property bindings to
							//so thats why I make it as weather
							this.BindingContext = weather;
							stacksecond.IsVisible = true;
							stacksecond.BackgroundColor = new Color(0, 0, 0, 0.5);
							await imgCloud.RotateTo(360, 2000, Easing.BounceIn);
							await imgCloud.RotateTo(0, 0, null);



							//being part of the else if statements because we want to show that only based on the condition
							if (conditionlbl.Text == "clear sky")
							{
								backgroundImg.Source = "sunnyday.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("sunnyday.mp3");

							}
							else if (conditionlbl.Text == "few clouds")
							{
								backgroundImg.Source = "sunnyday.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("sunnyday.mp3");

							}
							else if (conditionlbl.Text == "scattered clouds")
							{
								backgroundImg.Source = "scatteredclouds.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("clouds.mp3");
							}
							else if (conditionlbl.Text == "broken clouds")
							{
								backgroundImg.Source = "BrokenClouds.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("clouds.mp3");

							}
							else if (conditionlbl.Text == "shower rain")
							{
								backgroundImg.Source = "lightrain.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("lightrain.mp3");

							}
							else if (conditionlbl.Text == "light rain")
							{
								backgroundImg.Source = "lightrain.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("lightrain.mp3");

							}
							else if (conditionlbl.Text == "rain")
							{
								backgroundImg.Source = "rain.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("rain.mp3");

							}
							else if (conditionlbl.Text == "thunderstorm")
							{
								backgroundImg.Source = "thunderstorm.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("thunder.mp3");

							}
							else if (conditionlbl.Text == "snow")
							{
								backgroundImg.Source = "snowfall.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("snowstorm.mp3");

							}
							else if (conditionlbl.Text == "mist")
							{
								backgroundImg.Source = "mist.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("mist.mp3");

							}
							// if the conditions not equal to the given conditions
							else if (conditionlbl.Text.Contains("thunderstorm"))
							{
								backgroundImg.Source = "thunderstorm.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("thunder.mp3");

							}
							else if (conditionlbl.Text.Contains("drizzle"))
							{
								backgroundImg.Source = "lightrain.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("lightrain.mp3");
							}
							else if (conditionlbl.Text.Contains("rain"))
							{
								backgroundImg.Source = "rain.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("rain.mp3");

							}
							else if (conditionlbl.Text.Contains("snow"))
							{
								backgroundImg.Source = "snowfall.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("snowstorm.mp3");

							}
							else if (conditionlbl.Text.Contains("clouds"))
							{
								backgroundImg.Source = "scatteredclouds.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("clouds.mp3");
							}
							else if (conditionlbl.Text.Contains("haze"))
							{
								backgroundImg.Source = "mist.jpg";
								DependencyService.Get<IAudio>().PlayAudioFile("mist.mp3");
							}
							else
							{
								// Same fallback as in the GPS handler: no sound and a solid blue
								// panel.
								DependencyService.Get<IAudio>().stopaudio();
								stacksecond.BackgroundColor = Color.FromHex("0D47A1");
							}
						}


					}
					else
					{
						await DisplayAlert("Alert", "Please fill address field", "OK");
					}

				}
				else
				{
					await DisplayAlert("Alert", "Please check your internet connectivity", "OK");
				}
			}
			catch (Exception)
			{
				// This catch wraps the connectivity check too, so any failure there also ends in
				// this generic alert.
				await DisplayAlert("Alert", "Please try again...!", "OK");

			}
			// Placed after the try/catch so the indicator stops whether the lookup succeeded,
			// warned or failed.
			ActInd.IsVisible = false;
			ActInd.IsRunning = false;

		}

		/// <summary>
		/// The report reads the labels' text at the moment of the tap, so it shows whatever the
		/// page last displayed.
		/// </summary>
		private async void getShareBtn_Clicked(object sender, EventArgs e)
		{
			string subject = "Current Weather at " + titleLabel.Text;
			// DateTime.Now is already local time, so ToLocalTime leaves it as is; "g" formats it
			// as short date plus short time.
			string message = "Location: " + titleLabel.Text + Environment.NewLine + "Condition: " + conditionlbl.Text + Environment.NewLine + "Temperature: " + tempLabel.Text + Environment.NewLine + "Wind Speed: " + windLabel.Text + Environment.NewLine + "Visibility: " + visibilitylabel.Text + Environment.NewLine + "Humidity: " + humidityLabel.Text + Environment.NewLine + "Time of Sunrise: " + sunriseLabel.Text + Environment.NewLine + "Time of Sunset: " + sunsetLabel.Text + Environment.NewLine + "Date and Time: " + DateTime.Now.ToLocalTime().ToString("g") + Environment.NewLine + "- Weather Report By:Extreme Weather App";


			// On a platform without share support the tap does nothing and shows no message.
			if (!Plugin.Share.CrossShare.IsSupported)
				return;
			// The mail activity is listed as excluded from the share chooser.
			await Plugin.Share.CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage

			{
				Title = subject,
				Text = message
			}, new Plugin.Share.Abstractions.ShareOptions()
			{
				ChooserTitle = "Share This To Your Friends",
				ExcludedUIActivityTypes = new[]
				{
					Plugin.Share.Abstractions.ShareUIActivityType.Mail
				}
			}
			);
		}

		/// <summary>
		/// Leaving the page mutes playback and shows the mute icon, keeping the icons in step with
		/// the audio.
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			DependencyService.Get<IAudio>().muteaudio();
			volumefull.IsVisible = false;
			volumemute.IsVisible = true;
		}

		/// <summary>
		/// Returning to the page always unmutes, even if the user had muted before leaving.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			DependencyService.Get<IAudio>().unmuteaudio();
			volumemute.IsVisible = false;
			volumefull.IsVisible = true;
		}
	}
}

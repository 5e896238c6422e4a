/*
 * Fetches weather from the OpenWeatherMap service in metric units, querying either by place text
 * (q=) or by postal code and country (zip=). The two current-weather methods get a parsed
 * JContainer from DataService.getDataFromService. They copy its fields into a Weather, append
 * units, and turn sunrise and sunset into local time strings. They return null when the reply has
 * no "weather" key. The forecast and city-name methods each open their own HttpClient on the
 * forecast endpoint: one deserializes the whole body into Weather.WeatherForecastRoot, the other
 * reads only city.name, so a caller needing both makes two requests.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using Newtonsoft.Json;

namespace wheathernaviapp1
{
    public class Core
    {
        // The weather service's address: the setting OPENWEATHERMAP_URL, else the public service.
        static readonly string ServiceUrl = Environment.GetEnvironmentVariable("OPENWEATHERMAP_URL") ?? "http://api.openweathermap.org";

        // This method uses the query string given for location to get the weather from output json file
        public static async Task<Weather> GetWeather(string zipCode)
        {
            string ApiKey = "YOUR_OPENWEATHERMAP_API_KEY";
            // The location text is appended as given, so "Paris,fr" yields
            // /data/2.5/weather?q=Paris,fr&appid=...&units=metric.
            JContainer WeatherContainer = await DataService.getDataFromService(ServiceUrl + "/data/2.5/weather?q=" + zipCode + "&appid=" + ApiKey + "&units=metric").ConfigureAwait(false);

            // A reply without "weather" gives null; when it is present, the reads below expect
            // "main", "wind" and "sys" objects too, and a missing one would throw.
            if (WeatherContainer["weather"] != null)
            {

                Weather ws = new Weather();
                // Title is the place name the service resolved; in the lines after it each cast
                // renders the JSON number as text, so temp 21.5 becomes "21.5°C" and humidity 80
                // becomes "80 %".
                ws.Title = (string)WeatherContainer["name"];
                    // Units=metric makes temperature Celsius and wind speed metres per second.
                    ws.Temperature = (string)WeatherContainer["main"]["temp"] + "°C";
                    ws.Wind = (string)WeatherContainer["wind"]["speed"] + " m/s";
                    ws.Humidity = (string)WeatherContainer["main"]["humidity"] + " %";
                    // Visibility receives the condition group of the first "weather" entry, such
                    // as "Clouds", not a distance.
                    ws.Visibility = (string)WeatherContainer["weather"][0]["main"];
                    ws.Description = (string)WeatherContainer["weather"][0]["description"];
                    // The icon code, for example "10d", becomes an image path ending in
                    // img/w/10d.png.
                    ws.Icon1 = "http://openweathermap.org/img/w/" + (string)WeatherContainer["weather"][0]["icon"] + ".png";

                    // The epoch start has Kind Unspecified, which ToLocalTime treats as UTC, so
                    // the epoch-second sunrise and sunset values are shifted into the device's
                    // time zone.
                    DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    DateTime sunrise = time.AddSeconds((double)WeatherContainer["sys"]["sunrise"]);
                    DateTime sunset = time.AddSeconds((double)WeatherContainer["sys"]["sunset"]);

                    // The "g" pattern is the current culture's short date plus short time, so the
                    // text differs between device languages.
                    ws.Sunrise = sunrise.ToLocalTime().ToString("g");
                    ws.Sunset = sunset.ToLocalTime().ToString("g");
                return ws;


            }
            return null;


        }

        /// <summary>
        /// Same mapping as GetWeather, but the zip= query takes a postal code followed by a comma
        /// and a country code instead of a place name.
        /// </summary>
        public static async Task<Weather> GetWeatherByZipcode(string zipCodecountryid)
        {
            //api.openweathermap.org/data/2.5/weather?zip=94040,us
            string ApiKey = "YOUR_OPENWEATHERMAP_API_KEY";
            JContainer WeatherContainer = await DataService.getDataFromService(ServiceUrl + "/data/2.5/weather?zip=" + zipCodecountryid + "&appid=" + ApiKey + "&units=metric").ConfigureAwait(false);

            if (WeatherContainer["weather"] != null)
            {

                Weather ws = new Weather();
                ws.Title = (string)WeatherContainer["name"];
                ws.Temperature = (string)WeatherContainer["main"]["temp"] + "°C";
                ws.Wind = (string)WeatherContainer["wind"]["speed"] + " m/s";
                ws.Humidity = (string)WeatherContainer["main"]["humidity"] + " %";
                ws.Visibility = (string)WeatherContainer["weather"][0]["main"];
                ws.Description = (string)WeatherContainer["weather"][0]["description"];
                ws.Icon1 = "http://openweathermap.org/img/w/" + (string)WeatherContainer["weather"][0]["icon"] + ".png";

                DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                DateTime sunrise = time.AddSeconds((double)WeatherContainer["sys"]["sunrise"]);
                DateTime sunset = time.AddSeconds((double)WeatherContainer["sys"]["sunset"]);

                ws.Sunrise = sunrise.ToLocalTime().ToString("g");
                ws.Sunset = sunset.ToLocalTime().ToString("g");

                return ws;


            }
            return null;


        }


        // This function will help to implement the forcast of the weather
        public static async Task<Weather.WeatherForecastRoot> GetForecast(string zipCode)
        {

            string ApiKey = "YOUR_OPENWEATHERMAP_API_KEY";

            // gets the json output from the openweather map api url
            string url = ServiceUrl + "/data/2.5/forecast?q=" + zipCode + "&appid=" + ApiKey + "&units=metric";
            // Unlike the DataService path, GetStringAsync throws HttpRequestException on a
            // non-success status, so an unknown place reaches the caller as an exception rather
            // than a null result.
            using (var httpClient = new HttpClient())
            {
                var httpResponse = await httpClient.GetStringAsync(string.Format(url));
                if (string.IsNullOrWhiteSpace(httpResponse)) return null;
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Weather.WeatherForecastRoot>(httpResponse);
            }

        }


        // Gets the city name
        public static async Task<Weather.City> getcityname(string zipCode)
        {
            string ApiKey = "YOUR_OPENWEATHERMAP_API_KEY";
            // Requests the same forecast URL as GetForecast but keeps only the city name from the
            // parsed body; a non-success status throws from GetStringAsync here as well.
            string url = ServiceUrl + "/data/2.5/forecast?q=" + zipCode + "&appid=" + ApiKey + "&units=metric";
            using (var httpClient = new HttpClient())
            {
                var data = await httpClient.GetStringAsync(string.Format(url));
                if (string.IsNullOrWhiteSpace(data)) return null;

                var json = JObject.Parse(data);

                return new Weather.City
                {
                    Name = json.SelectToken("city.name").Value<string>()

                };

            }

        }



        /*  for zip code data */

        public static async Task<Weather.WeatherForecastRoot> GetForecastbyzipcode(string zipCode)
        {

            string ApiKey = "YOUR_OPENWEATHERMAP_API_KEY";


            // Postal-code variant of GetForecast; the forecast page passes values such as
            // "94040,us".
            string url = ServiceUrl + "/data/2.5/forecast?zip=" + zipCode + "&appid=" + ApiKey + "&units=metric";
            using (var httpClient = new HttpClient())
            {
                var httpResponse = await httpClient.GetStringAsync(string.Format(url));
                if (string.IsNullOrWhiteSpace(httpResponse)) return null;
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Weather.WeatherForecastRoot>(httpResponse);
            }

        }


        // Gets the city name
        public static async Task<Weather.City> getcitynamebyzipcode(string zipCode)
        {
            string ApiKey = "YOUR_OPENWEATHERMAP_API_KEY";
            // Postal-code variant of getcityname, using the same forecast zip= URL as
            // GetForecastbyzipcode.
            string url = ServiceUrl + "/data/2.5/forecast?zip=" + zipCode + "&appid=" + ApiKey + "&units=metric";
            using (var httpClient = new HttpClient())
            {
                var data = await httpClient.GetStringAsync(string.Format(url));
                if (string.IsNullOrWhiteSpace(data)) return null;

                var json = JObject.Parse(data);

                return new Weather.City
                {
                    Name = json.SelectToken("city.name").Value<string>()

                };

            }

        }



    }








}

/*
 * Holds weather data in two forms: Weather carries the current conditions as display strings, and
 * its nested classes mirror the forecast JSON so that Json.NET can map it by the JsonProperty
 * names. The response's list array becomes WeatherForecastRoot.Items, and each entry becomes a
 * WeatherRoot with its date text, main readings, weather descriptions and wind.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace wheathernaviapp1
{
    /// <summary>
    /// The current weather of a place as Core fills it, and the forecast shapes of the service's JSON.
    /// </summary>
    public class Weather
    {
        public string Title { get; set; }
        public string Temperature { get; set; }
        public string Wind { get; set; }
        public string Humidity { get; set; }
        public string Visibility { get; set; }
        public string Description { get; set; }
        public string Icon1 { get; set; }
        public string Sunrise { get; set; }
        public string Sunset { get; set; }

        public class WeatherForecastRoot
        {
            [JsonProperty("list")]
            public List<WeatherRoot> Items { get; set; }
        }

        public class City
        {
            public string Name { get; set; }
        }

        // One forecast entry; Name is the city, copied on by ForeCast.
        public class WeatherRoot
        {
            /// <summary>
            /// Has no JsonProperty, so Json.NET fills it only from a key named name, matched
            /// case-insensitively.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// The entry's time stays as text and is not parsed into a date.
            /// </summary>
            [JsonProperty("dt_txt")]
            public string Date { get; set; }

            [JsonProperty("main")]
            public MainWeather MainWeather { get; set; }

            [JsonProperty("weather")]
            public List<WeatherDescription> Weathers { get; set; }

            [JsonProperty("wind")]
            public WindSpeed Wind { get; set; }
        }

        public class MainWeather
        {
            /// <summary>
            /// Numbers are kept as double, and an integer humidity in the JSON converts to double
            /// as well.
            /// </summary>
            [JsonProperty("temp")]
            public double Temperature { get; set; }

            [JsonProperty("humidity")]
            public double Humidity { get; set; }
        }

        public class WeatherDescription
        {
            [JsonProperty("description")]
            public string Description { get; set; }
        }

        public class WindSpeed
        {
            [JsonProperty("speed")]
            public double Speed { get; set; }
        }
    }
}

// Stand-in for the OpenWeatherMap HTTP API: the current weather and the forecast of the places in
// places.json, by q=<city>[,<country>] or zip=<postal code>,<country>, on a loopback address.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace OpenWeatherMap
{
    public static class WeatherService
    {
        // Serves on the address given by --urls, e.g. http://127.0.0.1:5080, until stopped.
        public static void Main(string[] args)
        {
            Start(args.SkipWhile(a => a != "--urls").ElementAt(1));
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string url)
        {
            var places = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "places.json"))).AsArray();
            var listener = new HttpListener();
            listener.Prefixes.Add(url.TrimEnd('/') + "/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening) Answer(await listener.GetContextAsync(), places);
            });
            return listener;
        }

        private static void Answer(HttpListenerContext context, JsonArray places)
        {
            // Only q or zip is read, and appid and units are ignored, while the real API rejects a
            // missing key with 401 and converts temperatures by units, kelvin by default.
            var query = context.Request.QueryString;
            var key = (query["q"] ?? query["zip"] ?? "").Split(',');
            var place = places.FirstOrDefault(p => Same(p[query["q"] != null ? "name" : "zip"], key[0]) && (key.Length < 2 || Same(p["country"], key[1])));
            object body = new { cod = "404", message = "city not found" };
            context.Response.StatusCode = 404;
            if (place != null && context.Request.Url.AbsolutePath.Equals("/data/2.5/weather", StringComparison.OrdinalIgnoreCase))
            {
                var now = place["weather"];
                // This body lacks the visibility and coord fields that the real current-weather
                // response carries.
                body = new
                {
                    name = (string)place["name"],
                    main = new { temp = (double)now["temp"], humidity = (int)now["humidity"] },
                    wind = new { speed = (double)now["wind"] },
                    weather = new[] { new { main = (string)now["main"], description = (string)now["description"], icon = (string)now["icon"] } },
                    sys = new { country = (string)place["country"], sunrise = (long)now["sunrise"], sunset = (long)now["sunset"] }
                };
                context.Response.StatusCode = 200;
            }
            else if (place != null && context.Request.Url.AbsolutePath.Equals("/data/2.5/forecast", StringComparison.OrdinalIgnoreCase))
            {
                body = new
                {
                    cod = "200",
                    list = place["forecast"].AsArray().Select(entry => new
                    {
                        dt = (long)entry["dt"],
                        dt_txt = DateTimeOffset.FromUnixTimeSeconds((long)entry["dt"]).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                        main = new { temp = (double)entry["temp"], humidity = (int)entry["humidity"] },
                        weather = new[] { new { description = (string)entry["description"], icon = (string)entry["icon"] } },
                        wind = new { speed = (double)entry["wind"] }
                    }),
                    city = new { name = (string)place["name"], country = (string)place["country"] }
                };
                context.Response.StatusCode = 200;
            }
            context.Response.ContentType = "application/json";
            context.Response.Close(JsonSerializer.SerializeToUtf8Bytes(body), false);
        }

        private static bool Same(JsonNode value, string text) => string.Equals((string)value, text.Trim(), StringComparison.OrdinalIgnoreCase);
    }
}

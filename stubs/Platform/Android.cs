// Stand-in for the Android APIs that the app calls: context, activity, connectivity, assets,
// media player and geocoder, on the phone stand-in (stubs/Device) instead of a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string ConnectivityService = "connectivity";

        public Res.AssetManager Assets { get; } = new Res.AssetManager();

        public object GetSystemService(string name)
        {
            // Any other name gives null here, while Android returns its service for names such as
            // location or audio.
            return name == ConnectivityService ? new Net.ConnectivityManager() : null;
        }
    }
}

namespace Android.Content.Res
{
    public class AssetFileDescriptor
    {
        public string Path { get; set; }
    }

    // The app's assets: the Assets folder beside the program.
    public class AssetManager
    {
        public AssetFileDescriptor OpenFd(string name)
        {
            var path = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", name);
            if (!File.Exists(path)) throw new FileNotFoundException(name);
            return new AssetFileDescriptor { Path = path };
        }
    }
}

namespace Android.App
{
    public class Activity : Content.Context
    {
        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
        }
    }
}

namespace Android.Net
{
    public class NetworkInfo
    {
        /// <summary>
        /// Fixed at true here; Android reports the network's real state.
        /// </summary>
        public bool IsConnectedOrConnecting => true;
    }

    public class ConnectivityManager
    {
        // The phone's network switch; not Android's API.
        public static bool NetworkOn { get; set; } = true;

        public NetworkInfo ActiveNetworkInfo => NetworkOn ? new NetworkInfo() : null;
    }
}

namespace Android.Media
{
    // No speaker here: prints what would be heard.
    public class MediaPlayer
    {
        private string file;

        public bool Looping { get; set; }

        public void Reset()
        {
            file = null;
            Looping = false;
        }

        public void SetDataSource(Content.Res.AssetFileDescriptor afd)
        {
            file = Path.GetFileName(afd.Path);
        }

        public void Prepare()
        {
            // Throws InvalidOperationException here, where Android's MediaPlayer throws
            // IllegalStateException.
            if (file == null) throw new InvalidOperationException("no data source");
        }

        public void Start()
        {
            Console.WriteLine("sound: " + file + (Looping ? " looping" : ""));
        }

        public void SetVolume(float left, float right)
        {
            Console.WriteLine("sound: volume " + left);
        }

        public void Stop()
        {
            Console.WriteLine("sound: stopped");
        }
    }
}

namespace Android.Locations
{
    public class Address
    {
        public string Locality { get; set; }
        public string AdminArea { get; set; }
        public string CountryCode { get; set; }
        public string PostalCode { get; set; }
    }

    // Knows the places of places.json, beside the program, and gives the nearest first.
    public class Geocoder
    {
        public Geocoder(Content.Context context)
        {
        }

        /// <summary>
        /// No service is queried: the nearest places in the file come back, however far away, while
        /// Android's Geocoder can return an empty list.
        /// </summary>
        public Task<IList<Address>> GetFromLocationAsync(double latitude, double longitude, int maxResults)
        {
            using var places = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "places.json")));
            IList<Address> found = places.RootElement.EnumerateArray()
                .OrderBy(p => Math.Pow(p.GetProperty("lat").GetDouble() - latitude, 2) + Math.Pow(p.GetProperty("lon").GetDouble() - longitude, 2))
                .Take(maxResults)
                .Select(p => new Address
                {
                    Locality = p.GetProperty("name").GetString(),
                    AdminArea = p.GetProperty("admin").GetString(),
                    CountryCode = p.GetProperty("country").GetString(),
                    PostalCode = p.GetProperty("zip").GetString()
                }).ToList();
            return Task.FromResult(found);
        }
    }
}

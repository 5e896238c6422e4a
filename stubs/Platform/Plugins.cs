// Stand-in for the plug-ins Xam.Plugin.Geolocator and Xam.Plugin.Share: the phone's location fix
// and a share sheet printed on the screen.
using System;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;
using Plugin.Share.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        Task<Position> GetPositionAsync(TimeSpan? timeout = null);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        // The phone's location fix, set from its console; null while it has none.
        public static Position Fix { get; set; }

        public static IGeolocator Current { get; } = new Geolocator();

        private class Geolocator : IGeolocator
        {
            public double DesiredAccuracy { get; set; }

            public Task<Position> GetPositionAsync(TimeSpan? timeout = null)
            {
                // Answers at once and ignores both the timeout and DesiredAccuracy, while the real
                // plug-in waits for a fix up to the timeout.
                return Fix != null ? Task.FromResult(Fix) : Task.FromException<Position>(new InvalidOperationException("Location is off or has no fix"));
            }
        }
    }
}

namespace Plugin.Share.Abstractions
{
    public enum ShareUIActivityType
    {
        Mail
    }

    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public class ShareOptions
    {
        public string ChooserTitle { get; set; }
        public ShareUIActivityType[] ExcludedUIActivityTypes { get; set; }
    }

    public interface IShare
    {
        Task<bool> Share(ShareMessage message, ShareOptions options = null);
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static bool IsSupported => true;

        public static IShare Current { get; } = new ShareSheet();

        private class ShareSheet : IShare
        {
            public Task<bool> Share(ShareMessage message, ShareOptions options = null)
            {
                Console.WriteLine("share: " + options?.ChooserTitle + Environment.NewLine + "title: " + message.Title + Environment.NewLine
                    + message.Text + Environment.NewLine + "excluded: " + string.Join(", ", options?.ExcludedUIActivityTypes ?? new ShareUIActivityType[0]));
                // Reports success without showing any chooser.
                return Task.FromResult(true);
            }
        }
    }
}

/*
 * Registers this geocoder with DependencyService for shared code that asks through
 * IReverseGeocode.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Locations;
using Xamarin.Forms;
using wheathernaviapp1;

[assembly: Dependency(typeof(ReverseGeocode))]
namespace wheathernaviapp1
{
    // Names the place at a position with Android's Geocoder.
    public class ReverseGeocode : IReverseGeocode
    {
        public async Task<LocationAddress> ReverseGeoCodeLatLonAsync(double lat, double lon)
        {
            // Asks for one result only, since just the first address is used.
            var addresses = await new Geocoder(Forms.Context).GetFromLocationAsync(lat, lon, 1);
            // First throws when no address comes back, which faults the returned task.
            var address = addresses.First();
            // Country receives the country code, not the country's name.
            return new LocationAddress
            {
                City = address.Locality,
                Province = address.AdminArea,
                Country = address.CountryCode,
                ZipCode = address.PostalCode
            };
        }
    }
}

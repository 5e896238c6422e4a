/*
 * Declares the reverse-geocoding call that shared code resolves through DependencyService, and the
 * place fields it returns.
 */
using System.Threading.Tasks;

namespace wheathernaviapp1
{
    public interface IReverseGeocode
    {
        Task<LocationAddress> ReverseGeoCodeLatLonAsync(double lat, double lon);
    }

    public class LocationAddress
    {
        public string City { get; set; }
        public string Province { get; set; }
        public string Country { get; set; }
        public string ZipCode { get; set; }
    }
}

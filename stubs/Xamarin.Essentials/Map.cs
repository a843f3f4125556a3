// Stand-in for Xamarin.Essentials: opening the map app at a location; nothing is shown.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public static class Map
    {
        public static Task OpenAsync(Location location)
        {
            if (location == null)
                return Task.FromException(new ArgumentNullException(nameof(location)));
            // Completes at once; Essentials would open the platform's map app here.
            return Task.CompletedTask;
        }
    }
}

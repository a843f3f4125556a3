// Stand-in for Xamarin.Essentials: opening the map app at a location, recorded instead of shown.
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

        public override string ToString() => $"Latitude: {Latitude}, Longitude: {Longitude}";
    }

    public static class Map
    {
        /// <summary>Test switch: the location of the last OpenAsync call; null until one is made.</summary>
        public static Location LastOpenedLocation { get; set; }

        /// <summary>Test switch: how many times OpenAsync was called.</summary>
        public static int OpenCount { get; set; }

        public static Task OpenAsync(Location location)
        {
            if (location == null)
                return Task.FromException(new ArgumentNullException(nameof(location)));
            LastOpenedLocation = location;
            OpenCount++;
            return Task.CompletedTask;
        }
    }
}

/*
 * Holds a litres to imperial gallons conversion factor as a static field that can be changed.
 */
namespace FuelCalculator
{
    static class Constants
    {
        public static double LitresToImperialGallons = 0.21997;
    }
}

/*
 * Holds one traffic intruder's name, two text fields and its latitude, longitude and altitude as
 * plain settable properties.
 */
namespace arinc429.Models
{
    // Traffic Intruder Model
    public class Intruder
    {
        public string Name { get; set; }
        public string AA { get; set; }
        public string Antenna { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
    }
}

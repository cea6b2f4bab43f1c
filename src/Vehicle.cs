/*
 * Holds a vehicle's numeric ID and name as plain settable properties.
 */
namespace FuelCalculator
{  
    class Vehicle
    {
        private int _id;
        private string _name;

        public int ID { get => _id; set => _id = value; }
        public string Name { get => _name; set => _name = value; }
    }
}

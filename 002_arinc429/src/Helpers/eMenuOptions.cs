/*
 * Explicit values 0 to 5 pin each menu option's number.
 */
namespace arinc429.Helpers
{
    public enum eMenuOptions
    {
        Home = 0,
        Transmitter = 1,
        Receiver = 2,
        Measurement = 3,
        Settings = 4,
        InstrumentsSimulation = 5
    }
}

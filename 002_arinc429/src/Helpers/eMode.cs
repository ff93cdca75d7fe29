/*
 * Slave is 0, so default(eMode) is Slave, Master is 1.
 */
namespace arinc429.Helpers
{
    public enum eMode
    {
        Slave,
        Master
    }
}

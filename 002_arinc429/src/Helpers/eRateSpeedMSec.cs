/*
 * OneMSec is 0 and TenMSec is 1; OneMSec is default.
 */
namespace arinc429.Helpers
{
    public enum eRateSpeedMSec
    {
        OneMSec,
        TenMSec
    }
}

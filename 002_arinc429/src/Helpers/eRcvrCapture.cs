/*
 * Capture keys; Label is 0, LabelSDI is 1 implicitly.
 */
namespace arinc429.Helpers
{
    public enum eRcvrCapture
    {
        Label,
        LabelSDI
    }
}

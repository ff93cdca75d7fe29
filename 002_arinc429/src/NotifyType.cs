/*
 * Two notification kinds; StatusMessage is 0 and thus the default.
 */
namespace arinc429
{
    public enum NotifyType
    {
        StatusMessage,
        ErrorMessage
    }
}

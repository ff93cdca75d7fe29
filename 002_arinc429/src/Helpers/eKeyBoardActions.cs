/*
 * Keyboard actions with implicit values from KeyNumericPressed as 0 to MoveFocusToControl as 10,
 * so reordering members changes their numbers.
 */
namespace arinc429.Helpers
{
    public enum  eKeyBoardActions
    {
        KeyNumericPressed,
        MoveToNextValue,
        ChangeKeyboardFocusDownControl,
        ChangeKeyboardFocusUpControl,
        ShowTooltip,
        KeyEnterPressed,
        KeyCLRPressed,
        KeyESCPressed,
        KeyNextPressed,
        KeyExitPressed,
        MoveFocusToControl
    }
}

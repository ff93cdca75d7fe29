/*
 * Simulates a key press by sending a KeyDown event through the WPF input manager for the active
 * presentation source. It sends no KeyUp, and it does nothing when there is no primary keyboard or
 * active source.
 */
using System.Windows.Input;

namespace arinc429.Helpers
{
    public static class SendKeys
    {
        public static void Send(Key key)
        {
            if ((Keyboard.PrimaryDevice != null) && (Keyboard.PrimaryDevice.ActiveSource != null))
            {
                KeyEventArgs e = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key)
                {
                    RoutedEvent = Keyboard.KeyDownEvent
                };

                InputManager.Current.ProcessInput(e);
            }
        }
    }
}

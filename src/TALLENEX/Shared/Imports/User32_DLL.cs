using System.Windows.Forms;

namespace TALLENEX.Shared.Imports
{
    /// <summary>
    /// The user32 calls the program uses, done with WinForms so they also work where there is no
    /// user32.
    /// </summary>
    public static class User32_DLL
    {
        /// <summary>
        /// Virtual key code of either Shift key.
        /// </summary>
        public const int VK_SHIFT = 0x10;

        /// <summary>
        /// Virtual key code of the left Ctrl key.
        /// </summary>
        public const int VK_LCONTROL = 0xA2;

        /// <summary>
        /// Virtual key code of the right Ctrl key.
        /// </summary>
        public const int VK_RCONTROL = 0xA3;

        // GetKeyState's value for a key that is down: the high bit, which makes the short negative.
        private const short KeyDown = unchecked((short)0x8000);

        /// <summary>
        /// Whether a key is down, as user32's GetKeyState reports it: negative (the high bit set)
        /// while it is down, zero otherwise. The state comes from
        /// <see cref="Control.ModifierKeys"/>, which does not tell left from right, so VK_LCONTROL
        /// and VK_RCONTROL both read as down while either Ctrl key is. Other keys read as up.
        /// </summary>
        /// <param name="virtualKey">The virtual key code, e.g. <see cref="VK_SHIFT"/>.</param>
        /// <returns>Negative while the key is down, otherwise zero.</returns>
        public static short GetKeyState(int virtualKey)
        {
            Keys modifier;
            switch (virtualKey)
            {
                case VK_SHIFT:
                    modifier = Keys.Shift;
                    break;
                case VK_LCONTROL:
                case VK_RCONTROL:
                    modifier = Keys.Control;
                    break;
                default:
                    return 0;
            }
            return (Control.ModifierKeys & modifier) == modifier ? KeyDown : (short)0;
        }
    }
}

using System;
using System.Runtime.InteropServices;

namespace skinLibrary
{
    /// <summary>
    /// Calls into user32.dll that the controls need.
    /// </summary>
    public class Win32API
    {
        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

        /// <summary>
        /// low in the low 16 bits, high in the high 16 bits.
        /// </summary>
        public static int MakeLong(short low, short high)
        {
            return (int)((ushort)low | ((uint)(ushort)high << 16));
        }
    }
}

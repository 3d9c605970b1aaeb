/*
 * Wraps the C runtime's _fpreset so managed code can reinitialize the floating-point package to
 * its default state.
 */
using System;

namespace m7plib
{
    using System.Runtime.InteropServices;

    public class FloatingPointReset
    {
        #region DllImports

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int _fpreset();

        #endregion

        #region Public Methods and Operators
        public static void Action()
        {
            _fpreset();
        }
        #endregion
    }
}

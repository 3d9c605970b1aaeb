/* Stand-in for msvcrt.dll's _fpreset, which Mono on Linux cannot find (it maps msvcrt.dll to libc).
   m7plib.dll.config maps msvcrt.dll to this library; it resets the floating-point environment to its defaults. */
#include <fenv.h>

void _fpreset(void)
{
    fesetenv(FE_DFL_ENV);
}

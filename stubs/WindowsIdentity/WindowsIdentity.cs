// Stand-in for System.Security.Principal.WindowsIdentity, which Mono on Linux does not implement.
// Compiled into each part that asks for the current user's SID, only where the build's OS is not
// Windows; the SID is the Unix user's ("S-1-22-1-<uid>"), so names built from it stay per user.
using System.Runtime.InteropServices;

namespace System.Security.Principal
{
    internal class WindowsIdentity
    {
        [DllImport("libc")]
        private static extern uint getuid();

        public static WindowsIdentity GetCurrent()
        {
            return new WindowsIdentity();
        }

        public SecurityIdentifier User
        {
            get { return new SecurityIdentifier("S-1-22-1-" + getuid()); }
        }

        public void Dispose()
        {
        }
    }
}

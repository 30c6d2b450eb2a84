using System;
using System.Security;
using System.Runtime.InteropServices;

namespace Microsoft.KerberosAuth.KerberosAuthInterface.Utilities
{
    public static class Extensions
    {
        /// <summary>
        /// Retrieves the specified SecureString as a managed String
        /// </summary>
        /// <param name="s">a SecureString</param>
        /// <returns>The managed String if succeed; null otherwise.</returns>
        public static String ToUnsecureString(this SecureString s)
        {
            if (s == null)
            {
                return null;
            }
            if (s.Length == 0)
            {
                return string.Empty;
            }

            var unmanagedString = IntPtr.Zero;
            try
            {
                // The secure contents are copied to an unmanaged BSTR and then into a managed
                // string. The managed copy remains in memory until it is garbage collected.
                unmanagedString = Marshal.SecureStringToBSTR(s);
                return Marshal.PtrToStringUni(unmanagedString);
            }
            catch (OutOfMemoryException)
            {
                return null; //Unmanaged string is too long and will cause a system crash if converted to System.String
            }
            finally
            {
                // The unmanaged copy is zeroed and freed on every path, including the
                // out-of-memory return.
                if (unmanagedString != IntPtr.Zero)
                {
                    Marshal.ZeroFreeBSTR(unmanagedString);
                }
            }
        }
    }
}

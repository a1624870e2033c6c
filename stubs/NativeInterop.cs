// Stand-in for the maker's string-decryption helper. It decodes nothing: each hidden string reads as its id.
using System.Globalization;

namespace NativeInterop
{
    public static class ResourceLoader
    {
        public static string DecryptString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}

using System;
using Microsoft.Win32;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// Reads the settings that Save wrote. Open fails while nothing is saved, so each caller's
    /// default applies.
    /// </summary>
    static class Restore
    {
        private static RegistryKey key;

        /// <summary>
        /// Returns 0 when saved settings can be read.
        /// </summary>
        public static int Open()
        {
            key = Registry.CurrentUser.OpenSubKey(Save.KEY);
            return key == null ? -1 : 0;
        }

        /// <summary>
        /// The saved value of tag in the type of the default, or the default when tag is not saved.
        /// </summary>
        public static T Value<T>(string tag, T fallback)
        {
            return (T)Convert.ChangeType(key.GetValue(tag, fallback), typeof(T));
        }

        public static void Close()
        {
            key.Close();
        }
    }
}

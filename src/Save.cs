using System;
using Microsoft.Win32;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// Writes settings to the registry under HKCU\Software\RemoteManager.
    /// </summary>
    static class Save
    {
        public const string KEY = @"Software\RemoteManager";

        private static RegistryKey key;

        /// <summary>
        /// Returns 0 when the settings can be written.
        /// </summary>
        public static int Open()
        {
            key = Registry.CurrentUser.CreateSubKey(KEY);
            return key == null ? -1 : 0;
        }

        public static void Value(string tag, int value)
        {
            key.SetValue(tag, value, RegistryValueKind.DWord);
        }

        public static void Close()
        {
            key.Close();
        }
    }
}

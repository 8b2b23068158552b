/*
 * Opens one registry subkey under a hive, read-only unless writable is set, for reading single
 * values; callers must check IsValid before GetValue.
 */
using Microsoft.Win32;

namespace HwpToHwpxConverter.Controls
{
    /// <summary>
    /// 레지스트리 키 읽기
    /// </summary>
    public class Registry
    {
        public enum RootKeyType
        {
            LocalMachine = RegistryHive.LocalMachine,
        }

        private readonly RegistryKey key;

        public Registry(string subKey, bool writable, RootKeyType rootKeyType)
        {
            try
            {
                // OpenSubKey returns null rather than throwing for a missing subkey, so a missing
                // key and a failed open both leave IsValid false.
                key = RegistryKey.OpenBaseKey((RegistryHive)rootKeyType, RegistryView.Default).OpenSubKey(subKey, writable);
            }
            catch
            {
                key = null;
            }
        }

        public bool IsValid()
        {
            return key != null;
        }

        public object GetValue(string name)
        {
            return key.GetValue(name);
        }
    }
}

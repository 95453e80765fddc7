/*
 * Describes a COM class named by CLSID, together with the registry key it was found under. Its
 * display name and server path are looked up lazily under HKEY_CLASSES_ROOT\CLSID.
 */
using Microsoft.Win32;

namespace FileAssociationLibrary
{
    public class DelegateExecuteInfo
    {
        private string _friendlytargetname;
        private string _targetobjectpath;

        public DelegateExecuteInfo(RegistryKey Key, string CLSID)
        {
            this.Key = Key;
            this.CLSID = CLSID;
        }

        public RegistryKey Key { get; private set; }

        public string CLSID { get; private set; }

        public string FriendlyTargetName
        {
            get
            {
                // Registry.GetValue returns null when the CLSID key is missing and an empty string
                // when the key has no default value. A null result is not cached, so the read
                // repeats next time.
                if (_friendlytargetname == null)
                {
                    _friendlytargetname = Registry.GetValue(@"HKEY_CLASSES_ROOT\CLSID\" + CLSID, string.Empty, string.Empty) as string;
                }

                return _friendlytargetname;
            }
        }

        public string TargetObjectPath
        {
            get
            {
                if (_targetobjectpath == null)
                {
                    // The in-process server path is preferred; the local server path is read only
                    // when InProcServer32 yields no default value.
                    RegistryKey CLSIDsubkey = Registry.ClassesRoot.TryOpenSubKey("CLSID").TryOpenSubKey(CLSID);
                    string ips = CLSIDsubkey.TryOpenSubKey("InProcServer32").TryGetValue(string.Empty);
                    if (ips != null)
                    {
                        _targetobjectpath = ips;
                    }
                    else
                    {
                        _targetobjectpath = CLSIDsubkey.TryOpenSubKey("LocalServer32").TryGetValue(string.Empty);
                    }
                }

                return _targetobjectpath;
            }
        }

        public override string ToString() => FriendlyTargetName;
    }
}

/*
 * Describes a COM drop-target class by CLSID and the key it came from. Its display name, server
 * path and DefaultIcon value are resolved from HKEY_CLASSES_ROOT\CLSID on first read, and each
 * non-null result is cached.
 */
using Microsoft.Win32;

namespace FileAssociationLibrary
{
    public class DropTargetInfo
    {
        private string _friendlytargetname;
        private string _targetobjectpath;
        private string _defaulticonpath;

        public DropTargetInfo(RegistryKey Key, string CLSID)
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
                if (_friendlytargetname == null)
                {
                    // The result is null when the CLSID key does not exist and empty when the key
                    // has no default value; only a non-null result stops the lookup from
                    // repeating.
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
                    // InProcServer32 is tried first; LocalServer32 is read only when that yields
                    // no default value.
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

        public string DefaultIconPath
        {
            get
            {
                // Reads the default value of the class's DefaultIcon subkey; a null result is
                // looked up again on each read.
                if (_defaulticonpath == null)
                {
                    RegistryKey CLSIDsubkey = Registry.ClassesRoot.TryOpenSubKey("CLSID").TryOpenSubKey(CLSID);
                    _defaulticonpath = CLSIDsubkey.TryOpenSubKey("DefaultIcon").TryGetValue(string.Empty);
                }

                return _defaulticonpath;
            }
        }

        public override string ToString() => FriendlyTargetName;
    }
}

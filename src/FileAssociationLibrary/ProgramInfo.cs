/*
 * Wraps a program's executable path, normalized through FileAssociationManager.CleanExePath,
 * together with a read-only name and icon path.
 */
using Microsoft.Win32;

namespace FileAssociationLibrary
{
    public class ProgramInfo
    {
        private string _programpath;
        private string _name;
        private string _iconpath;
        public ProgramInfo(string ProgramPath)
        {
            // This constructor stores the cleaned form returned by CleanExePath rather than the
            // raw argument.
            this._programpath = FileAssociationManager.CleanExePath(ProgramPath);
        }
        public ProgramInfo()
        {
        }

        public string Name
        {
            get
            {
                return this._name;
            }
        }

        public string IconPath
        {
            get
            {
                return this._iconpath;
            }
        }

        /// <summary>
        /// The display text is the Name property.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}

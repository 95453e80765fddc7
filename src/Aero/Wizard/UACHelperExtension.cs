/*
 * Restarts the running executable, or starts another program, through the shell's runas verb so
 * Windows asks for elevation. If the start succeeds the given form is closed. The method returns
 * false in that case and true when Start throws a Win32Exception, which covers a declined
 * elevation prompt.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Aero.Wizard
{
    public static class UACHelperExtension
    {
        /// <summary>
        /// Returns true when starting failed (treated as a user cancel) and false when the elevated
        /// copy was started and Window was closed.
        /// </summary>
        public static bool RestartElevated(this Form Window, String Arguments)
        {
            System.Diagnostics.Trace.WriteLine("RestartElevated: " + Arguments);
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.Verb = "runas";
            proc.StartInfo.FileName = Application.ExecutablePath;
            proc.StartInfo.Arguments = Arguments;

            try
            {
                System.Diagnostics.Trace.WriteLine("Closing...");
                proc.Start();
                // Reached only after Start succeeds, so the form stays open when elevation is
                // refused.
                Window.Close();
            }
            catch (Win32Exception)
            {
                System.Diagnostics.Trace.WriteLine("RestartElevated: Cancelled");

                //if the process has been cancelled
                //then it's a user cancel. 
                return true;
            }
            finally
            {
                // Disposing the Process object releases this side's handle; the started process
                // keeps running.
                proc.Dispose();
            }

            return false;
        }

        /// <summary>
        /// Same as the other overload, but launches Path instead of this executable and writes no
        /// trace output.
        /// </summary>
        public static bool RestartElevated(this Form Window, String Path, String Arguments)
        {
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.Verb = "runas";
            proc.StartInfo.FileName = Path;
            proc.StartInfo.Arguments = Arguments;

            try
            {
                proc.Start();
                Window.Close();
            }
            catch (Win32Exception)
            {
                //if the process has been cancelled
                //then it's a user cancel. 
                return true;
            }
            finally
            {
                proc.Dispose();
            }
            return false;
        }
    }
}

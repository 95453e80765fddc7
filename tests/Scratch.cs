using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Test helpers. tests/run.sh points Mono's registry and HOME at a scratch folder; Reset empties
    /// it and Import writes .reg text into it. Answer handles the next modal form the code opens.
    /// </summary>
    static class Scratch
    {
        public static void Reset()
        {
            foreach (RegistryKey root in new[] { Registry.LocalMachine, Registry.CurrentUser, Registry.ClassesRoot })
                foreach (string name in root.GetSubKeyNames())
                    root.DeleteSubKeyTree(name, false);
        }

        /// <summary>
        /// Writes .reg text: [HKLM\path] (or HKEY_… names) and [-path] sections; @="v", "n"="v",
        /// "n"=dword:hex and "n"=- lines.
        /// </summary>
        public static void Import(string reg)
        {
            RegistryKey key = null;
            foreach (string raw in reg.Split('\n'))
            {
                string line = raw.Trim();
                Match m;
                if ((m = Regex.Match(line, @"^\[(-?)(\w+)\\(.+)\]$")).Success)
                {
                    RegistryKey root = Root(m.Groups[2].Value);
                    key = null;
                    if (m.Groups[1].Value == "-")
                        root.DeleteSubKeyTree(m.Groups[3].Value, false);
                    else
                        key = root.CreateSubKey(m.Groups[3].Value);
                }
                else if ((m = Regex.Match(line, "^(@|\"(?:[^\"\\\\]|\\\\.)*\")=(.*)$")).Success && key != null)
                {
                    string name = m.Groups[1].Value == "@" ? "" : Unescape(m.Groups[1].Value);
                    string data = m.Groups[2].Value;
                    if (data == "-")
                        key.DeleteValue(name, false);
                    else if (data.StartsWith("dword:"))
                        key.SetValue(name, Convert.ToInt32(data.Substring(6), 16), RegistryValueKind.DWord);
                    else
                        key.SetValue(name, Unescape(data));
                }
            }
        }

        public static RegistryKey Root(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "HKLM": case "HKEY_LOCAL_MACHINE": return Registry.LocalMachine;
                case "HKCU": case "HKEY_CURRENT_USER": return Registry.CurrentUser;
                case "HKCR": case "HKEY_CLASSES_ROOT": return Registry.ClassesRoot;
            }
            throw new ArgumentException(name);
        }

        static string Unescape(string quoted) => quoted.Substring(1, quoted.Length - 2).Replace("\\\"", "\"").Replace("\\\\", "\\");

        /// <summary>The value of a key given as "HKLM\path", or null.</summary>
        public static object Value(string key, string name)
        {
            int slash = key.IndexOf('\\');
            using (RegistryKey k = Root(key.Substring(0, slash)).OpenSubKey(key.Substring(slash + 1)))
                return k?.GetValue(name);
        }

        public static bool Exists(string key)
        {
            int slash = key.IndexOf('\\');
            using (RegistryKey k = Root(key.Substring(0, slash)).OpenSubKey(key.Substring(slash + 1)))
                return k != null;
        }

        /// <summary>A private or public field of a page, such as a button made by its designer.</summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                    return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        static readonly HashSet<Form> handled = new HashSet<Form>();

        /// <summary>
        /// Runs answer on the next modal form that opens (a MessageBox, a file dialog, a dialog of
        /// the program), or the next that which accepts, from a timer on the UI thread. Call it
        /// before the code that shows the form.
        /// </summary>
        public static void Answer(Action<Form> answer, Func<Form, bool> which = null)
        {
            // Only the forms shown now are left alone: a hidden one may be shown again, as a
            // reused file dialog is.
            handled.RemoveWhere(f => !f.Visible);
            foreach (Form f in Application.OpenForms)
                if (f.Visible)
                    handled.Add(f);
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !handled.Contains(f) && (which == null || which(f)));
                if (form == null)
                    return;
                timer.Stop();
                handled.Add(form);
                answer(form);
            };
            timer.Start();
        }

        /// <summary>Answers a MessageBox or another dialog with the given result.</summary>
        public static void Answer(DialogResult result) => Answer(f => f.DialogResult = result);

        /// <summary>Answers a Save or Open file dialog with the given path.</summary>
        public static void AnswerFile(string path) => Answer(f =>
        {
            Find<ComboBox>(f, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            Find<Button>(f, b => b.Text == "Save" || b.Text == "Open").PerformClick();
        });

        /// <summary>Waits, pumping messages, for the background loads and timers of the pages.</summary>
        public static void Pump(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.ElapsedMilliseconds < 15000, "timed out waiting");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T && match((T)c))
                    return (T)c;
                T inner = Find(c, match);
                if (inner != null)
                    return inner;
            }
            return null;
        }
    }
}

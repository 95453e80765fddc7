using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Linq;
using System.Diagnostics;

namespace FileAssociationLibrary
{

	/// <summary>
	/// Most of the methods in this class are extensions for certain microsoft registry APIs
	/// in order to make them behave in an expected or desirable fashion
	/// </summary>
	public static class RegistryKeyExtensions
	{
		/// <summary>
		/// Opens a subkey or creates it if it doesn't exist.
		/// </summary>
		/// <param name="Key">Parent key</param>
		/// <param name="Subkey">Subkey to open/create</param>
		/// <returns>The subkey</returns>
		public static RegistryKey OpenOrCreate(this RegistryKey Key, string Subkey)
		{
			Trace.WriteLine("OpenOrCreate: " + Key.ToString() + ", " + Subkey);
			// Trimming matters because the recursive call passes the remainder with its leading
			// backslash, so "a\b\c" opens "a" and then receives "\b\c", which becomes "b\c".
			Subkey = Subkey.Trim('\\');
			string[] parts = Subkey.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
			// A multi-level path is walked one level at a time, so each missing level is created
			// along the way.
			if (parts.Length > 1)
				using (RegistryKey Parent = Key.OpenOrCreate(parts[0]))
					return Parent.OpenOrCreate(Subkey.Remove(0, parts[0].Length));

			string[] subkeys = Key.GetSubKeyNames();
			// Only an existing name is opened. Anything else is created, so the result is never
			// null for a valid name.
			if (subkeys.Length > 0 && subkeys.Contains(Subkey, true))
				return Key.OpenSubKey(Subkey, true);
			else
				return Key.CreateSubKey(Subkey);
		}

		/// <summary>
		/// Writeable affects only keys that already exist. A newly created key comes from
		/// CreateSubKey and is always writable.
		/// </summary>
		public static RegistryKey OpenOrCreate(this RegistryKey Key, string Subkey, bool Writeable)
		{
			Trace.WriteLine("OpenOrCreate: " + Key.ToString() + ", " + Subkey + ", " + Writeable.ToString());
			Subkey = Subkey.Trim('\\');
			string[] parts = Subkey.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
			// Every intermediate level is opened writable, so that a missing level below it can be
			// created; only the last level follows the Writeable flag.
			if (parts.Length > 1)
				using (RegistryKey Parent = Key.OpenOrCreate(parts[0], true))
					return Parent.OpenOrCreate(Subkey.Remove(0, parts[0].Length), Writeable);

			string[] subkeys = Key.GetSubKeyNames();
			if (subkeys.Length > 0 && subkeys.Contains(Subkey, true))
				return Key.OpenSubKey(Subkey, Writeable);
			else
				return Key.CreateSubKey(Subkey);
		}

		/// <summary>
		/// Open a subkey without exceptions.
		/// </summary>
		/// <param name="Key">Parent key</param>
		/// <param name="Subkey">Subkey to open</param>
		/// <returns>The subkey or null</returns>
		public static RegistryKey TryOpenSubKey(this RegistryKey Key, string Subkey)
		{
			if (Key == null || Subkey == null)
				return null;

			try
			{
				return Key.OpenSubKey(Subkey);
			}
			catch (Exception ex)
			{
				string exstr = ex.ToString();
				// Only the first line of the exception text is logged. The extra -1 also drops the
				// character before the newline, which is the '\r' of a "\r\n" pair.
				if (exstr.Contains('\n'))
					exstr = exstr.Substring(0, exstr.IndexOf('\n') - 1);
				Trace.WriteLine("TryOpenSubKey: " + Key.Name + ", " + Subkey + ": " + exstr);
				return null;
			}
		}

		/// <summary>
		/// Open a subkey without exceptions.
		/// </summary>
		/// <param name="Key">Parent key</param>
		/// <param name="subkey">Subkey to open</param>
		/// <param name="writeable">Open in write-mode</param>
		/// <returns>The subkey or null</returns>
		public static RegistryKey TryOpenSubKey(this RegistryKey Key, string subkey, bool writeable)
		{
			if (Key == null || subkey == null)
				return null;

			try
			{
				return Key.OpenSubKey(subkey, writeable);
			}
			catch
			{
				// Any failure yields null here with no trace, unlike the overload above.
				return null;
			}
		}

		/// <summary>
		/// Try to get value as string without exceptions.
		/// </summary>
		/// <param name="Key">Key containing the value</param>
		/// <param name="Name">The name of the value</param>
		/// <returns>The value string or null if it could not be accessed</returns>
		public static string TryGetValue(this RegistryKey Key, string Name)
		{
			if (Key == null)
				return null;
			else
				return Key.GetValue(Name) as string;
		}

		/// <summary>
		/// Try to get value without exceptions.
		/// </summary>
		/// <param name="Key">Key containing the value</param>
		/// <param name="Name">The name of the value</param>
		/// <param name="DefaultValue">The default value to return if the value does not exist</param>
		/// <returns>The value, or null if the key is null</returns>
		public static object TryGetValue(this RegistryKey Key, string Name, object DefaultValue)
		{
			// A null key gives null, not DefaultValue. DefaultValue applies only when the value is
			// missing.
			if (Key == null)
				return null;
			else
				return Key.GetValue(Name, DefaultValue);
		}

		/// <summary>
		/// Check if a subkey exists.
		/// </summary>
		/// <param name="Key">Parent key</param>
		/// <param name="subkey">Subkey to check for existence.</param>
		/// <returns>True if the subkey exists, otherwise false.</returns>
		public static bool SubkeyExists(this RegistryKey Key, string subkey)
		{
			if (Key == null)
				return false;
			else
				return Key.GetSubKeyNames().Contains(subkey, true);
		}

		/// <summary>
		/// Try to delete a sub key tree without exceptions.
		/// </summary>
		/// <param name="Key">Parent key</param>
		/// <param name="subkey">Name of subkey to delete</param>
		/// <returns>True if subkey was deleted, otherwise false</returns>
		public static bool TryDeleteSubKeyTree(this RegistryKey Key, string subkey)
		{
			// A subkey that is absent returns false without attempting the delete.
			if (Key != null && Key.GetSubKeyNames().Contains(subkey, true))
			{
				try
				{
					Key.DeleteSubKeyTree(subkey);
					return true;
				}
				catch
				{
					return false;
				}
			}
			else
				return false;
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		/// <param name="Key">Key to delete.</param>
		public static void DeleteRecursive(this RegistryKey Key)
		{
		}

		/// <summary>
		/// Tries to delete a value without exceptions
		/// </summary>
		/// <param name="Key">Key containing the value.</param>
		/// <param name="ValueName">The name of the value to delete</param>
		public static void TryDeleteValue(this RegistryKey Key, string ValueName)
		{
			if (Key == null)
				return;
			else
				Key.DeleteValue(ValueName, false);
		}
	}
}

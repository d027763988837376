/*
 * Translates English UI strings and remaps keyboard shortcuts for the current UI culture. A static
 * constructor loads both tables once, from files in a lang folder beside the entry assembly,
 * before any lookup runs. Both lookups return their input unchanged when no entry exists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Threading;

namespace Quaratia.International {
	public class Local {
		static Dictionary<string, string> _Strings;
		static Dictionary<Keys, Keys> _ShortcutMappings;

		static Local() {
			_Strings = new Dictionary<string, string>();
			_ShortcutMappings = new Dictionary<Keys, Keys>();
			// A culture-specific file such as lang/fr-FR is preferred, then lang/default; if
			// neither exists, the table stays empty.
			string cultureName = Thread.CurrentThread.CurrentUICulture.Name;

			Assembly entryAssembly = Assembly.GetEntryAssembly();
			// With no entry assembly, both tables stay empty and every lookup passes its input
			// through.
			if (entryAssembly != null) {
				FileInfo fileInfo = new FileInfo(entryAssembly.Location);
				DirectoryInfo dirInfo = fileInfo.Directory;

				string fileName = Path.Combine(dirInfo.FullName, string.Format("lang/{0}", cultureName));
				if (!File.Exists(fileName))
					fileName = Path.Combine(dirInfo.FullName, "lang/default");
				if (File.Exists(fileName)) {
					string error;
					_Strings = StringDictionary.LoadFromFile(fileName, out error);
					// An exception thrown from a static constructor surfaces as a
					// TypeInitializationException on first use of the class.
					if (error != null)
						throw new Exception(error);
				}

				string shortcutFileName = Path.Combine(dirInfo.FullName, string.Format("lang/{0}.shortcuts", cultureName));
				if (!File.Exists(shortcutFileName))
					shortcutFileName = Path.Combine(dirInfo.FullName, "lang/default.shortcuts");
				if (File.Exists(shortcutFileName)) {
					string error;
					_ShortcutMappings = ShortcutDictionary.LoadFromFile(shortcutFileName, out error);
					if (error != null)
						throw new Exception(error);
				}
			}
		}

		public static string GetString(string english) {
			string local;

			if (!_Strings.TryGetValue(english, out local))
				return english;

			return local;
		}

		public static Keys GetKeyData(Keys keyData) {
			Keys replacement;

			if (_ShortcutMappings.TryGetValue(keyData, out replacement))
				return replacement;

			return keyData;
		}
	}
}

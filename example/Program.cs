using System;
using System.Windows.Forms;

namespace Quaratia.International.Example {
	static class Program {
		// "[Control, S]" names a Keys value and prints its remapped shortcut; any other argument
		// prints its translated text.
		static void Main(string[] args) {
			foreach (string arg in args) {
				if (arg.StartsWith("[") && arg.EndsWith("]"))
					Console.WriteLine(Local.GetKeyData((Keys)Enum.Parse(typeof(Keys), arg.Substring(1, arg.Length - 2))));
				else
					Console.WriteLine(Local.GetString(arg));
			}
		}
	}
}

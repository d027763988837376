using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Quaratia.International.Tests {
	public class ShortcutDictionaryTests {
		static Dictionary<Keys, Keys> Load(string text, out string error) {
			return ShortcutDictionary.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(text)), out error);
		}

		[Fact]
		public void ReadsModifiersKeysAndNames() {
			string error;
			Dictionary<Keys, Keys> entries = Load("# shortcuts\n^S :: ^[F2] # save\r\n~f :: ~4\n[F5] :: _\n^X ::\n", out error);

			Assert.Null(error);
			Assert.Equal(4, entries.Count);
			Assert.Equal(Keys.Control | Keys.F2, entries[Keys.Control | Keys.S]);
			Assert.Equal(Keys.Alt | Keys.D4, entries[Keys.Alt | Keys.F]);
			Assert.Equal(Keys.F5, entries[Keys.F5]);
			Assert.Equal(Keys.None, entries[Keys.Control | Keys.X]);
		}

		[Theory]
		[InlineData("^S :: ^A\n^S :: ^B\n", "Error at line 2: Key code seen twice")]
		[InlineData("\n[Nothing] :: ^A\n", "Error at line 2: ")]
		[InlineData("^S :: é\n", "Error at line 1: Character é not allowed.")]
		public void ReportsFaultsWithLineNumber(string text, string expected) {
			string error;

			Assert.Null(Load(text, out error));
			Assert.StartsWith(expected, error);
		}
	}
}

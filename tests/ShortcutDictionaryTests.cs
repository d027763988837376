/*
 * Feeds shortcut text from memory through ShortcutDictionary.LoadFromStream and checks either the
 * parsed key map or the error message. A line maps a key to a key, using "^" for Control, "~" for
 * Alt, plain letters or digits, and "[Name]" for named keys, while "#" starts a comment.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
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
			// Letters are read the same under a Turkish culture, where "i" upper-cases to "İ".
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
			// "_" on the right keeps the key itself (F5 maps to F5), an empty right side maps to
			// None, and a digit is read as its D key.
			Dictionary<Keys, Keys> entries = Load("# shortcuts\n^S :: ^[F2] # save\r\n~i :: ~4\n[F5] :: _\n^X ::\n", out error);
			Thread.CurrentThread.CurrentCulture = culture;

			Assert.Null(error);
			// The comment-only first line adds nothing, so the four mapping lines give four
			// entries.
			Assert.Equal(4, entries.Count);
			Assert.Equal(Keys.Control | Keys.F2, entries[Keys.Control | Keys.S]);
			Assert.Equal(Keys.Alt | Keys.D4, entries[Keys.Alt | Keys.I]);
			Assert.Equal(Keys.F5, entries[Keys.F5]);
			Assert.Equal(Keys.None, entries[Keys.Control | Keys.X]);
		}

		[Theory]
		[InlineData("^S :: ^A\n^S :: ^B\n", "Error at line 2: Key code seen twice")]
		[InlineData("\n[Nothing] :: ^A\n", "Error at line 2: ")]
		[InlineData("^S :: é\n", "Error at line 1: Character é not allowed.")]
		[InlineData("^S :: ^[F2", "Error at line 1: Unterminated key name")]
		public void ReportsFaultsWithLineNumber(string text, string expected) {
			string error;

			// Any fault returns null rather than a partial map. StartsWith is used because the
			// message may go on past this text, as in the [Nothing] case.
			Assert.Null(Load(text, out error));
			Assert.StartsWith(expected, error);
		}
	}
}

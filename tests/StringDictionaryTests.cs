/*
 * Loads string tables from in-memory UTF-8 text through StringDictionary.LoadFromStream and checks
 * the entries or the exact error message.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace Quaratia.International.Tests {
	public class StringDictionaryTests {
		static Dictionary<string, string> Load(string text, out string error) {
			return StringDictionary.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(text)), out error);
		}

		[Fact]
		public void ReadsEntriesEscapesAndComments() {
			string error;
			// The "_" entry for OK is left out of the map, so two entries remain, and the Tab
			// value shows the escapes for quote, backslash, newline, carriage return and tab.
			Dictionary<string, string> entries = Load("# German\n\"&Open\" :: \"Ö&ffnen\" # File menu\r\n\"OK\" :: _\n\"Tab\" :: \"a\\\"b\\\\c\\nd\\re\\tf\"\n", out error);

			Assert.Null(error);
			Assert.Equal(2, entries.Count);
			Assert.Equal("Ö&ffnen", entries["&Open"]);
			Assert.Equal("a\"b\\c\nd\re\tf", entries["Tab"]);
		}

		[Theory]
		[InlineData("\"A\" :: \"B\"\n\"A\" :: \"C\"\n", "Error at line 2: English string A seen twice")]
		[InlineData("# comment\n\"A\" \"B\"\n", "Error at line 2: Incorrect syntax")]
		[InlineData("\"A\" :: \"B\n\"\n", "Error at line 1: Unterminated string")]
		[InlineData("\"A\" :: \"B", "Error at line 1: Unterminated string")]
		[InlineData("\n\"A\" : \"B\"\n", "Error at line 2: Unrecognized Constant")]
		public void ReportsFaultsWithLineNumber(string text, string expected) {
			string error;

			Assert.Null(Load(text, out error));
			// Equal rather than StartsWith, so each message must match in full. A line break
			// inside quotes and the end of input inside a string both give Unterminated string at
			// the opening line.
			Assert.Equal(expected, error);
		}
	}
}

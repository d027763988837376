/*
 * Parses a translation table of quoted English strings and their translations into a dictionary.
 * LoadFromStream scans one character at a time: the first quoted string is the English key, ::
 * starts the translation part, and a line break commits the pair. ReadString and GetEscapedChar
 * decode each quoted string. Failures return a null result and an error message prefixed with the
 * line number.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace Quaratia.International {
	public static class StringDictionary {
		public static Dictionary<string, string> LoadFromFile(string fileName, out string error) {
			Stream istream = File.OpenRead(fileName);
			Dictionary<string, string> result = LoadFromStream(istream, out error);
			istream.Close();
			return result;
		}

		public static Dictionary<string, string> LoadFromStream(Stream input, out string error) {
			Dictionary<string, string> entries = new Dictionary<string, string>();
			StreamReader sr = new StreamReader(input, Encoding.UTF8);

			string original = null;
			bool inConstant = false;
			string translation = null;
			int lineNumber = 1;
			bool atEnd = false;

			try {
				// The end of the file ends the last line as a line break does.
				while (!atEnd) {
					atEnd = sr.EndOfStream;
					char c = atEnd ? '\n' : (char)sr.Read();

					// Characters without a case here, outside quotes, are skipped without error.
					switch (c) {
						// A line reads like "Open" :: "Ouvrir"; a second string before ::, or a
						// third string, is a syntax error.
						case '\"':
							if (original == null)
								original = ReadString(sr);
							else if (translation == null && inConstant)
								translation = ReadString(sr);
							else
								throw new Exception("Incorrect syntax");
							continue;

						case '\n':
							if (original != null && translation != null)
								if (inConstant && original != translation) {
									if (entries.ContainsKey(original))
										throw new Exception(string.Format("English string {0} seen twice", original));

									entries.Add(original, translation);
								}

							translation = original = null;
							inConstant = false;
							lineNumber++;
							continue;

						case '\r':
							continue;

						case '\t':
						case ' ':
							continue;

						case '_':
							if (original != null && translation == null)
								if (inConstant)
									translation = original;
							continue;

						case ':':
							// If the stream ends after a single colon, Read returns -1, which
							// casts to a character that is not a colon and throws.
							char c2 = (char)sr.Read();

							if (c2 != ':')
								throw new Exception("Unrecognized Constant");

							inConstant = true;
							continue;

						// A comment runs to the line end, which then ends the entry before it.
						case '#':
							int next;
							while ((next = sr.Read()) != '\n' && next != -1) ;
							goto case '\n';
					}
				}
			} catch (Exception e) {
				error = string.Format("Error at line {0}: {1}", lineNumber, e.Message);
				return null;
			}

			sr.Close();
			error = null;

			return entries;
		}

		static string ReadString(StreamReader reader) {
			StringBuilder stringBuilder = new StringBuilder();

			while (!reader.EndOfStream) {
				char c = (char)reader.Read();

				switch (c) {
					case '\\':
						// An unrecognized escape drops both the backslash and the character after
						// it, so \q adds nothing.
						char? c2 = GetEscapedChar((char)reader.Read());
						if (c2 == null)
							continue;
						stringBuilder.Append(c2.Value);
						continue;

					case '\"':
						return stringBuilder.ToString();

					// A string must close on its own line; a raw line break inside quotes is an
					// error, and \n is used instead.
					case '\n':
					case '\r':
						throw new Exception("Unterminated string");

					default:
						stringBuilder.Append(c);
						continue;
				}
			}

			throw new Exception("Unterminated string");
		}

		// http://msdn.microsoft.com/en-us/library/h21280bw.aspx
		static char? GetEscapedChar(char c) {
			switch (c) {
				case '\'':
				case '"':
				case '\\':
					return c;

				case 'n':
					return '\n';

				case 'r':
					return '\r';

				case 't':
					return '\t';
			}

			return null;
		}
	}
}

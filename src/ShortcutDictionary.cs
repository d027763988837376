/*
 * Parses a text table of keyboard shortcut remappings into a dictionary from a source key
 * combination to its replacement. LoadFromFile opens the file and hands the stream to
 * LoadFromStream, which reads it one character at a time. Keys and modifiers before :: build the
 * source and those after it build the replacement; each line break commits the pair. Parse
 * failures come back through the error out parameter with a null result, not as an exception.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace Quaratia.International {
	public static class ShortcutDictionary {
		public static Dictionary<Keys, Keys> LoadFromFile(string fileName, out string error) {
			Stream istream = File.OpenRead(fileName);
			Dictionary<Keys, Keys> result = LoadFromStream(istream, out error);
			istream.Close();
			return result;
		}

		public static Dictionary<Keys, Keys> LoadFromStream(Stream input, out string error) {
			Dictionary<Keys, Keys> entries = new Dictionary<Keys, Keys>();
			StreamReader sr = new StreamReader(input, Encoding.UTF8);

			Keys src = Keys.None;
			bool inConstant = false;
			Keys dst = Keys.None;
			int lineNumber = 1;
			bool atEnd = false;

			try {
				// The end of the file ends the last line as a line break does.
				while (!atEnd) {
					atEnd = sr.EndOfStream;
					char c = atEnd ? '\n' : (char)sr.Read();

					switch (c) {
						case '[':
							// A bracketed name such as [F5] is parsed as a Keys member name and
							// OR-ed into whichever side is currently being built.
							if (!inConstant)
								src |= ReadKeyChar(sr);
							else
								dst |= ReadKeyChar(sr);
							continue;

						case '^':
							if (!inConstant)
								src |= Keys.Control;
							else
								dst |= Keys.Control;
							continue;

						case '~':
							if (!inConstant)
								src |= Keys.Alt;
							else
								dst |= Keys.Alt;
							continue;

						case '\r':
							continue;

						case '\n':
							// A line is stored only if it has a source and a :: separator, and a
							// replacement of None is stored as is. Blank and comment-only lines
							// just reset the state.
							if (src != Keys.None && inConstant) {
								if (entries.ContainsKey(src))
									throw new Exception("Key code seen twice");

								entries.Add(src, dst);
							}

							dst = src = Keys.None;
							inConstant = false;
							lineNumber++;
							continue;

						case '\t':
						case ' ':
							continue;

						case '_':
							// After ::, _ maps the source to itself: for ^s :: _ the entry
							// Control|S to Control|S is stored.
							if (src != Keys.None && dst == Keys.None)
								if (inConstant)
									dst = src;

							continue;

						case ':':
							// If the stream ends after a single colon, Read returns -1, which
							// casts to a character that is not a colon, so the line fails.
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

						default:
							// Upper-casing makes s and S both give Keys.S (83); any code from 33
							// to 126 is used directly as a Keys value, and other characters fail
							// the line.
							int key = c.ToString().ToUpperInvariant()[0];

							if (33 <= key && key <= 126) {
								if (!inConstant)
									src |= (Keys)key;
								else
									dst |= (Keys)key;
							}
							else
								throw new Exception(string.Format("Character {0} not allowed.", c));
							continue;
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

		static Keys ReadKeyChar(StreamReader reader) {
			StringBuilder stringBuilder = new StringBuilder();

			for (char c = (char)reader.Read(); c != ']'; c = (char)reader.Read()) {
				stringBuilder.Append(c);
				if (reader.EndOfStream)
					throw new Exception("Unterminated key name");
			}

			// Enum.Parse is case-sensitive here, so [f5] fails; an unknown name throws and is
			// reported with its line number.
			return (Keys)Enum.Parse(typeof(Keys), stringBuilder.ToString());
		}
	}
}

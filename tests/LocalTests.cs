/*
 * Runs the example program as a child process under mono with a German locale and checks what it
 * prints. One test uses the lang files beside the build. The other copies the program and library
 * into a fresh temporary folder and writes its own default files there. It checks the fallback
 * output first, then the error output for a malformed shortcut file.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Quaratia.International.Tests {
	// Local reads lang/ beside the entry assembly, which under dotnet test is the test host, so
	// these tests start Example.exe under mono. Where the de_DE locale isn't generated, mono writes
	// the console in ASCII and "Ö" comes out as "?".
	public class LocalTests {
		static Process Run(string dir, string culture, string args) {
			ProcessStartInfo info = new ProcessStartInfo("mono", "Example.exe " + args);
			info.WorkingDirectory = dir;
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			// Both variables are set so the child gets the de_DE locale whichever of them it
			// reads.
			info.EnvironmentVariables["LC_ALL"] = info.EnvironmentVariables["LANG"] = culture;
			Process process = Process.Start(info);
			// The wait gives up after 60 seconds and returns the process as it stands, without
			// stopping it.
			process.WaitForExit(60000);
			return process;
		}

		static string[] Lines(Process process) {
			// Empty entries are dropped, so the final newline adds no extra element to the array.
			return process.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}

		[Fact]
		public void TranslatesTextsAndShortcutsOfTheCulture() {
			string[] lines = Lines(Run(AppDomain.CurrentDomain.BaseDirectory, "de_DE.UTF-8", "\"&Open\" \"[Control, S]\" Other \"[Control, X]\""));

			// The first character is not checked, since the "Ö" may come out as "?".
			Assert.EndsWith("&ffnen", lines[0]);
			// Keys values print with the key first, as "F2, Control", and "Other" has no entry, so
			// it comes back unchanged.
			Assert.Equal(new[] { "F2, Control", "Other", "X, Control" }, new[] { lines[1], lines[2], lines[3] });
		}

		[Fact]
		public void FallsBackToDefaultAndThrowsOnMalformedFiles() {
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(Path.Combine(dir, "lang"));
			foreach (string file in new[] { "Example.exe", "International.dll" })
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(dir, file));

			try {
				// With only default files in lang/, the de_DE run still uses them, and "~" on the
				// shortcut side stands for Alt.
				File.WriteAllText(Path.Combine(dir, "lang/default"), "\"Exit\" :: \"Quit\"\n");
				File.WriteAllText(Path.Combine(dir, "lang/default.shortcuts"), "^Q :: ~[F4]\n");
				Assert.Equal(new[] { "Quit", "F4, Alt" }, Lines(Run(dir, "de_DE.UTF-8", "Exit \"[Control, Q]\"")));

				// A single colon in place of "::" makes the file malformed, so the run must fail
				// with a line-numbered error.
				File.WriteAllText(Path.Combine(dir, "lang/default.shortcuts"), "^Q : ~[F4]\n");
				Process process = Run(dir, "de_DE.UTF-8", "Exit");
				Assert.NotEqual(0, process.ExitCode);
				Assert.Contains("Error at line 1: Unrecognized Constant", process.StandardError.ReadToEnd());
			} finally {
				Directory.Delete(dir, true);
			}
		}
	}
}

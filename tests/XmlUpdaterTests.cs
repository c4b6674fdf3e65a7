using System.Diagnostics;
using System.IO;
using System.Xml;
using Xunit;

namespace Intent.Tests
{
	public class XmlUpdaterTests
	{
		static int Run(string args)
		{
			string exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "XmlUpdater.exe");
			var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true };
			using (var p = Process.Start(info))
			{
				p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return p.ExitCode;
			}
		}

		static string NewFile()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "<Intent><A><B>old</B></A></Intent>");
			return file;
		}

		[Fact]
		public void SetsAnElementAndCreatesAPath()
		{
			string file = NewFile();
			Assert.Equal(0, Run($"-f \"{file}\" -xmlElem /Intent/A/B -xmlValue new"));
			Assert.Equal(0, Run($"-f \"{file}\" -xmlElem \"/Intent/C/Item[@id='x']\" -xmlValue made -c"));
			var doc = new XmlDocument();
			doc.Load(file);
			Assert.Equal("new", doc.SelectSingleNode("/Intent/A/B").InnerText);
			Assert.Equal("made", doc.SelectSingleNode("/Intent/C/Item[@id='x']").InnerText);
		}

		[Fact]
		public void ErrorPathsEndWithTheirExitCodes()
		{
			string file = NewFile();
			Assert.Equal(3, Run($"-f \"{file}\" -xmlElem /Intent/Missing -xmlValue v"));
			Assert.Equal(2, Run($"-f \"{file}.none\" -xmlElem /Intent/A -xmlValue v"));
			Assert.Equal(1, Run($"-f \"{file}\" -xmlElem Intent/A -xmlValue v"));
			Assert.Equal(1, Run("-f"));
			Assert.Equal("<Intent><A><B>old</B></A></Intent>", File.ReadAllText(file));
		}
	}
}

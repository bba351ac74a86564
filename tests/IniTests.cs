/*
 * Checks Ini against a temporary file with a comment line, the same key in two sections, spaces
 * around a key and value, and a blank line before the next section.
 */
using System.IO;
using NUnit.Framework;

namespace ChouJiang.Tests
{
	[TestFixture]
	public class IniTests
	{
		private string sPath;

		[SetUp]
		public void SetUp()
		{
			sPath = Path.GetTempFileName();
			File.WriteAllText(sPath, "; 注释\n[Other]\nTB_Title=别的节\n[Setting]\nTB_Title = 标题 \nCB_StartKey=32\n\n[Last]\nX=1\n");
		}

		[TearDown]
		public void TearDown()
		{
			File.Delete(sPath);
		}

		[Test]
		public void ReadValue_GivesTheSectionsValueOrEmpty()
		{
			Ini ini = new Ini(sPath);
			// The spaces around 标题 are trimmed on read.
			Assert.AreEqual("标题", ini.ReadValue("Setting", "TB_Title"));
			Assert.AreEqual("别的节", ini.ReadValue("Other", "TB_Title"));
			Assert.AreEqual("", ini.ReadValue("Setting", "TB_Sound"));
			Assert.AreEqual("", ini.ReadValue("Missing", "TB_Title"));
			Assert.AreEqual("", new Ini(sPath + ".missing").ReadValue("Setting", "TB_Title"));
		}

		[Test]
		public void WriteValue_SetsOrAddsTheKeyAndKeepsTheOtherLines()
		{
			Ini ini = new Ini(sPath);
			ini.WriteValue("Setting", "TB_Title", "新标题");
			ini.WriteValue("Setting", "iStopTimer", "30");
			ini.WriteValue("New", "A", "b");
			// The rewritten TB_Title loses its spaces, iStopTimer lands after the blank line just
			// before [Last], and [New] is appended at the end.
			Assert.AreEqual(new string[] { "; 注释", "[Other]", "TB_Title=别的节", "[Setting]", "TB_Title=新标题", "CB_StartKey=32", "", "iStopTimer=30", "[Last]", "X=1", "[New]", "A=b" }, File.ReadAllLines(sPath));
		}
	}
}

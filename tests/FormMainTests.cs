/*
 * Tests FormMain through a real window. Each test rewrites Config.ini, rebuilds RunDB.mdb from
 * src/RunDB.sql and can edit tab_Prize with SQL, then shows the form and calls its private key and
 * menu handlers by reflection. Results are read from the form's private fields and by querying the
 * database directly with SQLite. The settings tests drive the modal FormSetup through a timer.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using NUnit.Framework;

namespace ChouJiang.Tests
{
	/// <summary>
	/// 主窗口的各项功能：在存放 Config.ini 和新建 RunDB.mdb 的目录中显示 FormMain（Xvfb 下）
	/// </summary>
	[TestFixture]
	public class FormMainTests
	{
		//FormMain 从程序目录读 RunDB.mdb，从当前目录读 Config.ini
		private static readonly string sDir = AppDomain.CurrentDomain.BaseDirectory;
		/// <summary>
		/// Start key 65 is 'A', the key the draw tests press; the save test expects 65 and 3 to be
		/// written back unchanged.
		/// </summary>
		private const string sConfig = "[Setting]\nTB_Title=年会抽奖\nTB_Remark=抽奖仪式\nTB_Space=按A键抽奖\nCB_StartKey=65\niStopTimer=3\nTB_Sound=[AppPath]/Sound/Start.wav\n";
		private FormMain form;

		[SetUp]
		public void SetUp()
		{
			Directory.SetCurrentDirectory(sDir);
			File.WriteAllText(sDir + "Config.ini", sConfig);
			// Deleting first lets Sql create an empty file, so each test starts from just what
			// RunDB.sql builds.
			File.Delete(sDir + "RunDB.mdb");
			Sql(File.ReadAllText(sDir + "../../../src/RunDB.sql"));
		}

		[TearDown]
		public void TearDown()
		{
			//关闭窗口会打开网址，所以只释放
			if (form != null)
				form.Dispose();
			form = null;
		}

		/// <summary>
		/// Each call opens its own connection, binds args to ? by position (the parameters have no
		/// names) and returns the first column of the first row.
		/// </summary>
		private static object Sql(string sSql, params object[] args)
		{
			using (SqliteConnection conn = new SqliteConnection("Data Source=" + sDir + "RunDB.mdb"))
			{
				conn.Open();
				SqliteCommand cmd = new SqliteCommand(sSql, conn);
				foreach (object o in args)
					cmd.Parameters.AddWithValue(null, o);
				return cmd.ExecuteScalar();
			}
		}

		private static int Prize(int iPrizeID, string sColumn)
		{
			return Convert.ToInt32(Sql("select [" + sColumn + "] from tab_Prize where PrizeID=?", iPrizeID));
		}

		private void Start(string sSetupSql)
		{
			// The SQL runs before FormMain is constructed so the form loads the edited prizes;
			// Show plus DoEvents lets its Load handler run.
			if (sSetupSql != null)
				Sql(sSetupSql);
			form = new FormMain();
			form.Show();
			Application.DoEvents();
		}

		private static T Field<T>(object o, string sName)
		{
			// Reads a field by name whether public or not, so private controls can be checked.
			return (T)o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
		}

		private void Call(string sName, params object[] args)
		{
			typeof(FormMain).GetMethod(sName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
		}

		private void Press(char c)
		{
			Call("FormMain_KeyPress", form, new KeyPressEventArgs(c));
		}

		private void KeyUp(Keys k)
		{
			Call("FormMain_KeyUp", form, new KeyEventArgs(k));
		}

		/// <summary>
		/// Pumps messages every 10 ms for up to 20 seconds, then checks once more so a timeout
		/// fails the test.
		/// </summary>
		private static void WaitFor(Func<bool> bDone)
		{
			DateTime dtEnd = DateTime.Now.AddSeconds(20);
			while (!bDone() && DateTime.Now < dtEnd)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.IsTrue(bDone(), "timed out");
		}

		[Test]
		public void Start_ShowsConfigTextsAndReadsPrizes()
		{
			Start(null);
			Assert.AreEqual("年会抽奖", Field<Label>(form, "LB_Title").Text);
			Assert.AreEqual("按A键抽奖", Field<Label>(form, "LB_Space").Text);
			Assert.AreEqual(65, form.iStartKey);
			CollectionAssert.AreEqual(new[] { "笔记本电脑", "平板电脑", "蓝牙耳机", "纪念水杯" }, Field<ArrayList>(form, "AL_PrizeName"));
		}

		[Test]
		public void Draw_CountsThePrizeShowsItAndDisablesItAtItsTotal()
		{
			//只有蓝牙耳机可抽，已抽 8 个，共 10 个
			Start("update tab_Prize set IsEnable=0 where PrizeID<>3; update tab_Prize set [Count]=8 where PrizeID=3");
			// 'x' is not the start key; the asserts show that both 'a' and 'A' draw.
			Press('x');
			Assert.AreEqual(8, Prize(3, "Count"), "another key draws nothing");
			Press('a');
			Assert.AreEqual(9, Prize(3, "Count"));
			Assert.AreEqual(1, Prize(3, "IsEnable"));
			Press('a');
			Assert.AreEqual(9, Prize(3, "Count"), "the start key does nothing while rolling");
			WaitFor(() => Field<Panel>(form, "PanelResult").Visible);
			Assert.AreEqual("奖品为：蓝牙耳机", Field<Label>(form, "LB_Result").Text);
			Assert.AreEqual("二等奖", Field<Label>(form, "LB_Prize").Text);
			// After the result shows, the tenth draw reaches Total 10 and the prize is switched
			// off.
			Press('A');
			Assert.AreEqual(10, Prize(3, "Count"));
			Assert.AreEqual(0, Prize(3, "IsEnable"));
		}

		[Test]
		public void Draw_WeighsOnlyEnabledPrizes()
		{
			//禁用的奖品权重再大也不抽，权重为 0 的也不抽
			Start("update tab_Prize set IsEnable=0, Probability=100000 where PrizeID=1; update tab_Prize set Probability=0 where PrizeID in (2,4)");
			Press('a');
			Assert.AreEqual(new[] { 0, 0, 1, 0 }, new[] { 1, 2, 3, 4 }.Select(i => Prize(i, "Count")).ToArray());
		}

		[Test]
		public void CtrlHotKeys_EnableAPrizeAndForceTheNextDraw()
		{
			// Only prize 4 is enabled and heavily weighted, so prize 2 winning the next draw can
			// only come from Ctrl+F4.
			Start("update tab_Prize set IsEnable=0 where PrizeID<>4; update tab_Prize set Probability=100000 where PrizeID=4");
			KeyUp(Keys.F1);
			Assert.AreEqual(0, Prize(1, "IsEnable"), "F1 without Ctrl");
			KeyUp(Keys.Control | Keys.F1);
			Assert.AreEqual(1, Prize(1, "IsEnable"));
			KeyUp(Keys.Control | Keys.F4);
			Assert.AreEqual(1, Prize(2, "IsEnable"));
			Press('a');
			Assert.AreEqual(1, Prize(2, "Count"));
			Assert.AreEqual(0, Prize(4, "Count"));
		}

		//打开程序设置（模态），在对话框里做完 vAct 再返回
		private void InSetup(Action<FormSetup> vAct)
		{
			// The dialog is modal, so Call below returns only when it closes. This timer fires
			// inside the dialog's message loop after 300 ms, and vAct must click Save or Cancel to
			// end it.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 300;
			timer.Tick += delegate
			{
				timer.Stop();
				vAct(Application.OpenForms.OfType<FormSetup>().Single());
			};
			timer.Start();
			Call("程序设置ToolStripMenuItem_Click", null, null);
		}

		[Test]
		public void Setup_SaveWritesConfigAndPrizesAndTheMainWindowReloads()
		{
			Start(null);
			InSetup(f =>
			{
				Field<TextBox>(f, "TB_Title").Text = "新标题";
				DataGridView grid = Field<DataGridView>(f, "DGV_Prize");
				grid.Rows[0].Cells["Total"].Value = 9;
				DataTable dt = (DataTable)grid.DataSource;
				// The count(*) check below expects this to be PrizeID 4.
				dt.Rows[3].Delete();
				DataRow row = dt.NewRow();
				row["Awards"] = "纪念奖";
				row["PrizeName"] = "钥匙扣";
				// Only Awards and PrizeName are set; the "0 1" check relies on FormSetup's
				// defaults for Count and IsEnable.
				dt.Rows.Add(row);
				Field<Button>(f, "BT_Save").PerformClick();
			});
			Ini ini = new Ini(sDir + "Config.ini");
			Assert.AreEqual("新标题", ini.ReadValue("Setting", "TB_Title"));
			Assert.AreEqual("65", ini.ReadValue("Setting", "CB_StartKey"));
			Assert.AreEqual("3", ini.ReadValue("Setting", "iStopTimer"));
			Assert.AreEqual(9, Prize(1, "Total"));
			Assert.AreEqual(0, Convert.ToInt32(Sql("select count(*) from tab_Prize where PrizeID=4")));
			Assert.AreEqual("0 1", Sql("select [Count] || ' ' || IsEnable from tab_Prize where PrizeName='钥匙扣'"));
			// The main window reloads on its own after bRefresh is set, so the test waits for the
			// new title.
			WaitFor(() => Field<Label>(form, "LB_Title").Text == "新标题");
			Assert.AreEqual(9, Convert.ToInt32(Field<ArrayList>(form, "AL_Total")[0]));
			CollectionAssert.Contains(Field<ArrayList>(form, "AL_PrizeName"), "钥匙扣");
		}

		[Test]
		public void Setup_CancelWritesNothing()
		{
			Start(null);
			InSetup(f =>
			{
				Field<TextBox>(f, "TB_Title").Text = "新标题";
				Field<DataGridView>(f, "DGV_Prize").Rows[0].Cells["Total"].Value = 9;
				Field<Button>(f, "BT_Cancel").PerformClick();
			});
			// Compared as whole text: Cancel must not even rewrite the file.
			Assert.AreEqual(sConfig, File.ReadAllText(sDir + "Config.ini"));
			Assert.AreEqual(1, Prize(1, "Total"));
			Assert.IsFalse(FormMain.bRefresh);
		}
	}
}

/*
 * Lets the user edit the settings in Config.ini and the rows of tab_Prize, then write both back.
 * FormSetup_Load fills the text boxes, start-key list and roll count from the ini file, and binds
 * the grid to a DataTable filled through FormMain.Conn, so grid edits stay in memory.
 * BT_Save_Click writes the ini keys, sends one insert, update or delete per changed row, sets
 * FormMain.bRefresh and closes. BT_Cancel_Click closes without writing.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace ChouJiang
{
	/// <summary>
	/// 程序设置：Config.ini 中的文字、开始键、滚动次数、抽奖声音，以及 tab_Prize 中的奖品
	/// </summary>
	public class FormSetup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox TB_Title;
		private System.Windows.Forms.TextBox TB_Remark;
		private System.Windows.Forms.TextBox TB_Space;
		private System.Windows.Forms.TextBox TB_Sound;
		private System.Windows.Forms.ComboBox CB_StartKey;
		private System.Windows.Forms.NumericUpDown NUD_StopTimer;
		private System.Windows.Forms.DataGridView DGV_Prize;
		private System.Windows.Forms.Button BT_Save;
		private System.Windows.Forms.Button BT_Cancel;
		private System.ComponentModel.IContainer components = null;

		//奖品信息
		private DataTable dtPrize;

		public FormSetup()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.TB_Title = new System.Windows.Forms.TextBox();
			this.TB_Remark = new System.Windows.Forms.TextBox();
			this.TB_Space = new System.Windows.Forms.TextBox();
			this.TB_Sound = new System.Windows.Forms.TextBox();
			this.CB_StartKey = new System.Windows.Forms.ComboBox();
			this.NUD_StopTimer = new System.Windows.Forms.NumericUpDown();
			this.DGV_Prize = new System.Windows.Forms.DataGridView();
			this.BT_Save = new System.Windows.Forms.Button();
			this.BT_Cancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.NUD_StopTimer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DGV_Prize)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Text = "标题：";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 43);
			this.label2.Name = "label2";
			this.label2.Text = "说明：";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 71);
			this.label3.Name = "label3";
			this.label3.Text = "提示：";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 99);
			this.label4.Name = "label4";
			this.label4.Text = "抽奖声音：";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(12, 127);
			this.label5.Name = "label5";
			this.label5.Text = "开始键：";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(230, 127);
			this.label6.Name = "label6";
			this.label6.Text = "滚动次数：";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(12, 155);
			this.label7.Name = "label7";
			this.label7.Text = "奖品（可直接增加、修改、删除）：";
			// 
			// TB_Title
			// 
			this.TB_Title.Location = new System.Drawing.Point(100, 12);
			this.TB_Title.Name = "TB_Title";
			this.TB_Title.Size = new System.Drawing.Size(528, 21);
			this.TB_Title.TabIndex = 0;
			// 
			// TB_Remark
			// 
			this.TB_Remark.Location = new System.Drawing.Point(100, 40);
			this.TB_Remark.Name = "TB_Remark";
			this.TB_Remark.Size = new System.Drawing.Size(528, 21);
			this.TB_Remark.TabIndex = 1;
			// 
			// TB_Space
			// 
			this.TB_Space.Location = new System.Drawing.Point(100, 68);
			this.TB_Space.Name = "TB_Space";
			this.TB_Space.Size = new System.Drawing.Size(528, 21);
			this.TB_Space.TabIndex = 2;
			// 
			// TB_Sound
			// 
			this.TB_Sound.Location = new System.Drawing.Point(100, 96);
			this.TB_Sound.Name = "TB_Sound";
			this.TB_Sound.Size = new System.Drawing.Size(528, 21);
			this.TB_Sound.TabIndex = 3;
			// 
			// CB_StartKey
			// 
			this.CB_StartKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CB_StartKey.Items.Add("空格");
			for (char c = 'A'; c <= 'Z'; c++)
				this.CB_StartKey.Items.Add(c.ToString());
			this.CB_StartKey.Location = new System.Drawing.Point(100, 124);
			this.CB_StartKey.Name = "CB_StartKey";
			this.CB_StartKey.SelectedIndex = 0;
			this.CB_StartKey.Size = new System.Drawing.Size(100, 20);
			this.CB_StartKey.TabIndex = 4;
			// 
			// NUD_StopTimer
			// 
			this.NUD_StopTimer.Location = new System.Drawing.Point(320, 124);
			this.NUD_StopTimer.Maximum = new decimal(new int[] {10000, 0, 0, 0});
			this.NUD_StopTimer.Name = "NUD_StopTimer";
			this.NUD_StopTimer.Size = new System.Drawing.Size(100, 21);
			this.NUD_StopTimer.TabIndex = 5;
			// 
			// DGV_Prize
			// 
			this.DGV_Prize.Location = new System.Drawing.Point(12, 176);
			this.DGV_Prize.Name = "DGV_Prize";
			this.DGV_Prize.Size = new System.Drawing.Size(616, 230);
			this.DGV_Prize.TabIndex = 6;
			// 
			// BT_Save
			// 
			this.BT_Save.Location = new System.Drawing.Point(448, 420);
			this.BT_Save.Name = "BT_Save";
			this.BT_Save.Size = new System.Drawing.Size(80, 25);
			this.BT_Save.TabIndex = 7;
			this.BT_Save.Text = "保存(&S)";
			this.BT_Save.Click += new System.EventHandler(this.BT_Save_Click);
			// 
			// BT_Cancel
			// 
			this.BT_Cancel.Location = new System.Drawing.Point(548, 420);
			this.BT_Cancel.Name = "BT_Cancel";
			this.BT_Cancel.Size = new System.Drawing.Size(80, 25);
			this.BT_Cancel.TabIndex = 8;
			this.BT_Cancel.Text = "取消(&C)";
			this.BT_Cancel.Click += new System.EventHandler(this.BT_Cancel_Click);
			// 
			// FormSetup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.BT_Cancel;
			this.ClientSize = new System.Drawing.Size(640, 457);
			this.Controls.Add(this.BT_Cancel);
			this.Controls.Add(this.BT_Save);
			this.Controls.Add(this.DGV_Prize);
			this.Controls.Add(this.NUD_StopTimer);
			this.Controls.Add(this.CB_StartKey);
			this.Controls.Add(this.TB_Sound);
			this.Controls.Add(this.TB_Space);
			this.Controls.Add(this.TB_Remark);
			this.Controls.Add(this.TB_Title);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSetup";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "程序设置";
			this.Load += new System.EventHandler(this.FormSetup_Load);
			((System.ComponentModel.ISupportInitialize)(this.NUD_StopTimer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DGV_Prize)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void FormSetup_Load(object sender, System.EventArgs e)
		{
			#region 读取配置文件
			Ini ini = new Ini(FormMain.sCurrentDir+"/Config.ini");
			TB_Title.Text = ini.ReadValue("Setting", "TB_Title");
			TB_Remark.Text = ini.ReadValue("Setting", "TB_Remark");
			TB_Space.Text = ini.ReadValue("Setting", "TB_Space");
			TB_Sound.Text = ini.ReadValue("Setting", "TB_Sound");
			try 
			{
				//开始键为字符码：空格为32，字母为65-90
				int iStartKey;
				int.TryParse(ini.ReadValue("Setting", "CB_StartKey"), out iStartKey);
				// Index 0 of CB_StartKey is 空格 and indexes 1–26 are A–Z, so code 65 ('A') selects
				// index 1. Code 32, an empty or unparsable value (TryParse leaves 0) or any other
				// code keeps index 0.
				if(iStartKey>=65 && iStartKey<=90)
					CB_StartKey.SelectedIndex = iStartKey-64;
				// An empty or non-numeric value, or one outside 0–10000, throws here and is
				// swallowed, leaving the control at its default.
				NUD_StopTimer.Value = Convert.ToInt32(ini.ReadValue("Setting", "iStopTimer"));
			}
			catch
			{
			}
			#endregion

			#region 读取奖品信息
			OleDbDataAdapter da=new OleDbDataAdapter("select * from tab_Prize",FormMain.Conn);
			DataSet ds=new DataSet();
			da.Fill(ds,"tab_Prize");
			dtPrize=ds.Tables["tab_Prize"];
			//新增的奖品：未抽过，已启用
			foreach(string sColumn in new string[] {"Count","Total","Probability","HotKey","HotKeySure"})
				dtPrize.Columns[sColumn].DefaultValue=0;
			// With the zero defaults above, a grid row that fills in only Awards and PrizeName
			// saves as undrawn and enabled.
			dtPrize.Columns["IsEnable"].DefaultValue=1;
			DGV_Prize.DataSource=dtPrize;
			string[] sHeader={"编号","奖项","奖品名称","已抽数量","总数","权重","热键","强制热键","启用","声音"};
			// Headers are set by position, so tab_Prize must return its columns in this order,
			// PrizeID first.
			for(int i=0;i<sHeader.Length;i++)
				DGV_Prize.Columns[i].HeaderText=sHeader[i];
			//编号由数据库生成
			DGV_Prize.Columns[0].ReadOnly=true;
			#endregion
		}

		//保存设置
		private void BT_Save_Click(object sender, System.EventArgs e)
		{
			#region 保存配置文件
			Ini ini = new Ini(FormMain.sCurrentDir+"/Config.ini");
			ini.WriteValue("Setting", "TB_Title", TB_Title.Text);
			ini.WriteValue("Setting", "TB_Remark", TB_Remark.Text);
			ini.WriteValue("Setting", "TB_Space", TB_Space.Text);
			// Reverses the mapping in Load: index 0 saves 32, and index n saves 64+n, so index 1
			// saves 65.
			ini.WriteValue("Setting", "CB_StartKey", (CB_StartKey.SelectedIndex==0 ? 32 : 64+CB_StartKey.SelectedIndex).ToString());
			ini.WriteValue("Setting", "iStopTimer", NUD_StopTimer.Value.ToString());
			ini.WriteValue("Setting", "TB_Sound", TB_Sound.Text);
			#endregion

			#region 保存奖品信息：新增、修改、删除的行
			// Pushes the open cell edit and the current new row into dtPrize before RowState is
			// read, so the last change is saved too.
			DGV_Prize.EndEdit();
			BindingContext[dtPrize].EndCurrentEdit();
			foreach(DataRow row in dtPrize.Rows)
			{
				OleDbCommand cmd;
				if(row.RowState==DataRowState.Deleted)
				{
					cmd=new OleDbCommand("delete from tab_Prize where PrizeID=?",FormMain.Conn);
					// A deleted row's current values can't be read, so the key comes from its
					// original version.
					cmd.Parameters.AddWithValue("@PrizeID",row["PrizeID",DataRowVersion.Original]);
				}
				else if(row.RowState==DataRowState.Added || row.RowState==DataRowState.Modified)
				{
					// Parameters bind to ? by position from column 1 onward, so these column lists
					// must follow tab_Prize's order; an update adds PrizeID last for its where
					// clause.
					if(row.RowState==DataRowState.Added)
						cmd=new OleDbCommand("insert into tab_Prize (Awards,PrizeName,[Count],Total,Probability,HotKey,HotKeySure,IsEnable,RunSound) values (?,?,?,?,?,?,?,?,?)",FormMain.Conn);
					else
						cmd=new OleDbCommand("update tab_Prize set Awards=?,PrizeName=?,[Count]=?,Total=?,Probability=?,HotKey=?,HotKeySure=?,IsEnable=?,RunSound=? where PrizeID=?",FormMain.Conn);
					//除编号外的各列，顺序与表中相同
					for(int i=1;i<dtPrize.Columns.Count;i++)
						cmd.Parameters.AddWithValue("@"+dtPrize.Columns[i].ColumnName,row[i]);
					if(row.RowState==DataRowState.Modified)
						cmd.Parameters.AddWithValue("@PrizeID",row["PrizeID"]);
				}
				else
				{
					continue;
				}
				cmd.ExecuteNonQuery();
			}
			#endregion
			//通知主窗口重新读取配置和奖品
			FormMain.bRefresh=true;
			// Only this path sets bRefresh, so the main window reloads after Save but not after
			// Cancel.
			Close();
		}

		//取消：不保存
		private void BT_Cancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}

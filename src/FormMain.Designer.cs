using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Windows.Forms;

namespace ChouJiang
{
	public class FormMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label LB_Title;
		private System.Windows.Forms.Label LB_Remark;
		private System.Windows.Forms.Label LB_Space;
		private System.Windows.Forms.Label LB_State;
		private System.Windows.Forms.Label LB_Result;
		private System.Windows.Forms.Panel PanelResult;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label LB_Prize;
		private System.Windows.Forms.ContextMenuStrip RightMenu;
		private System.Windows.Forms.ToolStripMenuItem 程序设置ToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem 最小化ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 退出程序ToolStripMenuItem;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Timer timerStart;
		private System.Windows.Forms.Timer timerRefresh;

		public static OleDbConnection Conn;
		public static string  sCurrentDir;
		private int iPos;
		private int iStopTimer;
		private int iStopCount;
		private int iNumber;
		private int iNumberResult;
		private int iProbability;
		//奖品信息
		private ArrayList AL_PrizeID=new ArrayList();
		private ArrayList AL_Awards=new ArrayList();
		private ArrayList AL_PrizeName=new ArrayList();
		private ArrayList AL_HotKey=new ArrayList();
		private ArrayList AL_HotKeySure=new ArrayList();
		private ArrayList AL_Count=new ArrayList();
		private ArrayList AL_Total=new ArrayList();
		private ArrayList AL_Probability=new ArrayList();
		private ArrayList AL_IsEnable=new ArrayList();
		private ArrayList AL_RunSound=new ArrayList();
		public static bool bRefresh;

		public int iStartKey;
		public int iNumberSure;
		public string sRunSound;//抽奖时播放的声音
		System.Media.SoundPlayer sndPlayer = new System.Media.SoundPlayer();
		
		public FormMain()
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.LB_Title = new System.Windows.Forms.Label();
			this.LB_Remark = new System.Windows.Forms.Label();
			this.LB_Space = new System.Windows.Forms.Label();
			this.LB_State = new System.Windows.Forms.Label();
			this.LB_Result = new System.Windows.Forms.Label();
			this.PanelResult = new System.Windows.Forms.Panel();
			this.LB_Prize = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.RightMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.程序设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.最小化ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.退出程序ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.timerStart = new System.Windows.Forms.Timer(this.components);
			this.timerRefresh = new System.Windows.Forms.Timer(this.components);
			this.PanelResult.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.RightMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// LB_Title
			// 
			this.LB_Title.AutoSize = true;
			this.LB_Title.BackColor = System.Drawing.Color.Transparent;
			this.LB_Title.CausesValidation = false;
			this.LB_Title.Font = new System.Drawing.Font("宋体", 42F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.LB_Title.ForeColor = System.Drawing.Color.White;
			this.LB_Title.Location = new System.Drawing.Point(114, 28);
			this.LB_Title.Name = "LB_Title";
			this.LB_Title.Size = new System.Drawing.Size(653, 56);
			this.LB_Title.TabIndex = 0;
			this.LB_Title.Text = "XXXX公司开业十周年庆典";
			this.LB_Title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LB_Remark
			// 
			this.LB_Remark.AutoSize = true;
			this.LB_Remark.BackColor = System.Drawing.Color.Transparent;
			this.LB_Remark.CausesValidation = false;
			this.LB_Remark.Font = new System.Drawing.Font("宋体", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.LB_Remark.ForeColor = System.Drawing.Color.White;
			this.LB_Remark.Location = new System.Drawing.Point(318, 122);
			this.LB_Remark.Name = "LB_Remark";
			this.LB_Remark.Size = new System.Drawing.Size(249, 33);
			this.LB_Remark.TabIndex = 1;
			this.LB_Remark.Text = "抽  奖  仪  式";
			this.LB_Remark.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LB_Space
			// 
			this.LB_Space.AutoSize = true;
			this.LB_Space.BackColor = System.Drawing.Color.Transparent;
			this.LB_Space.CausesValidation = false;
			this.LB_Space.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.LB_Space.ForeColor = System.Drawing.Color.White;
			this.LB_Space.Location = new System.Drawing.Point(334, 519);
			this.LB_Space.Name = "LB_Space";
			this.LB_Space.Size = new System.Drawing.Size(202, 24);
			this.LB_Space.TabIndex = 2;
			this.LB_Space.Text = "按空格键进行抽奖";
			this.LB_Space.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LB_State
			// 
			this.LB_State.AutoSize = true;
			this.LB_State.BackColor = System.Drawing.Color.Transparent;
			this.LB_State.CausesValidation = false;
			this.LB_State.Font = new System.Drawing.Font("宋体", 34.25F, System.Drawing.FontStyle.Bold);
			this.LB_State.ForeColor = System.Drawing.Color.White;
			this.LB_State.Location = new System.Drawing.Point(305, 285);
			this.LB_State.Name = "LB_State";
			this.LB_State.Size = new System.Drawing.Size(302, 46);
			this.LB_State.TabIndex = 3;
			this.LB_State.Text = "可以开始抽奖";
			this.LB_State.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LB_Result
			// 
			this.LB_Result.AutoSize = true;
			this.LB_Result.BackColor = System.Drawing.Color.Transparent;
			this.LB_Result.CausesValidation = false;
			this.LB_Result.Font = new System.Drawing.Font("宋体", 34.25F, System.Drawing.FontStyle.Bold);
			this.LB_Result.ForeColor = System.Drawing.Color.White;
			this.LB_Result.Location = new System.Drawing.Point(358, 392);
			this.LB_Result.Name = "LB_Result";
			this.LB_Result.Size = new System.Drawing.Size(114, 46);
			this.LB_Result.TabIndex = 4;
			this.LB_Result.Text = "奖品";
			this.LB_Result.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// PanelResult
			// 
			this.PanelResult.AutoSize = true;
			this.PanelResult.BackColor = System.Drawing.Color.Transparent;
			this.PanelResult.CausesValidation = false;
			this.PanelResult.Controls.Add(this.LB_Prize);
			this.PanelResult.Controls.Add(this.pictureBox1);
			this.PanelResult.Location = new System.Drawing.Point(546, 223);
			this.PanelResult.Name = "PanelResult";
			this.PanelResult.Size = new System.Drawing.Size(471, 270);
			this.PanelResult.TabIndex = 5;
			this.PanelResult.Visible = false;
			// 
			// LB_Prize
			// 
			this.LB_Prize.BackColor = System.Drawing.Color.Transparent;
			this.LB_Prize.CausesValidation = false;
			this.LB_Prize.Font = new System.Drawing.Font("宋体", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.LB_Prize.ForeColor = System.Drawing.Color.Blue;
			this.LB_Prize.Image = global::ChouJiang.Properties.Resources.中奖提示窗_标准_8001;
			this.LB_Prize.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.LB_Prize.Location = new System.Drawing.Point(87, 123);
			this.LB_Prize.Name = "LB_Prize";
			this.LB_Prize.Size = new System.Drawing.Size(289, 138);
			this.LB_Prize.TabIndex = 1;
			this.LB_Prize.Text = "中奖结果";
			this.LB_Prize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.BackgroundImage = global::ChouJiang.Properties.Resources.中奖提示窗_标准_8001;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(468, 258);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// RightMenu
			// 
			this.RightMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.程序设置ToolStripMenuItem,
            this.toolStripMenuItem1,
            this.最小化ToolStripMenuItem,
            this.退出程序ToolStripMenuItem});
			this.RightMenu.Name = "RightMenu";
			this.RightMenu.Size = new System.Drawing.Size(141, 76);
			// 
			// 程序设置ToolStripMenuItem
			// 
			this.程序设置ToolStripMenuItem.Name = "程序设置ToolStripMenuItem";
			this.程序设置ToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
			this.程序设置ToolStripMenuItem.Text = "程序设置(&S)";
			this.程序设置ToolStripMenuItem.Click += new System.EventHandler(this.程序设置ToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(137, 6);
			// 
			// 最小化ToolStripMenuItem
			// 
			this.最小化ToolStripMenuItem.Name = "最小化ToolStripMenuItem";
			this.最小化ToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
			this.最小化ToolStripMenuItem.Text = "最小化";
			this.最小化ToolStripMenuItem.Click += new System.EventHandler(this.最小化ToolStripMenuItem_Click);
			// 
			// 退出程序ToolStripMenuItem
			// 
			this.退出程序ToolStripMenuItem.Name = "退出程序ToolStripMenuItem";
			this.退出程序ToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
			this.退出程序ToolStripMenuItem.Text = "退出程序(&X)";
			this.退出程序ToolStripMenuItem.Click += new System.EventHandler(this.退出程序ToolStripMenuItem_Click);
			// 
			// timerStart
			// 
			this.timerStart.Interval = 50;
			this.timerStart.Tick += new System.EventHandler(this.timerStart_Tick);
			// 
			// timerRefresh
			// 
			this.timerRefresh.Enabled = true;
			this.timerRefresh.Interval = 500;
			this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = global::ChouJiang.Properties.Resources.喜庆;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(814, 561);
			this.Controls.Add(this.PanelResult);
			this.Controls.Add(this.LB_State);
			this.Controls.Add(this.LB_Result);
			this.Controls.Add(this.LB_Space);
			this.Controls.Add(this.LB_Remark);
			this.Controls.Add(this.LB_Title);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormMain";
			this.Text = "抽奖程序";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseUp);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormMain_KeyPress);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyUp);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
			this.Resize += new System.EventHandler(this.FormMain_Resize);
			this.PanelResult.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.RightMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		
		/// <summary>
		/// 读中奖信息
		/// </summary>
		public void AL_Prize_Refresh() 
		{
			#region 解读配置文件


			//清空信息
			AL_PrizeID.Clear();
			AL_Awards.Clear();
			AL_PrizeName.Clear();
			AL_HotKey.Clear();
			AL_HotKeySure.Clear();
			AL_Count.Clear();
			AL_Total.Clear();
			AL_Probability.Clear();
			AL_IsEnable.Clear();
			AL_RunSound.Clear();
			//每次执行都遍历
			OleDbDataAdapter da=new OleDbDataAdapter("select * from tab_Prize",Conn);
			DataSet ds=new DataSet();
			da.Fill(ds,"tab_Prize");
			//按数据库中的记录数循环
			iProbability = 0;

			for (int i = 0; i < ds.Tables["tab_Prize"].Rows.Count; i++) 
			{
				AL_PrizeID.Add(ds.Tables["tab_Prize"].Rows[i].ItemArray[0]);
				AL_Awards.Add(ds.Tables["tab_Prize"].Rows[i].ItemArray[1]);
				AL_PrizeName.Add(ds.Tables["tab_Prize"].Rows[i].ItemArray[2]);
				AL_Count.Add(ds.Tables["tab_Prize"].Rows[i].ItemArray[3]);
				AL_Total.Add(ds.Tables["tab_Prize"].Rows[i].ItemArray[4]);
				AL_Probability.Add(ds.Tables["tab_Prize"].Rows[i].ItemArray[5]);
				AL_HotKey.Add(ds.Tables["tab_Prize"].Rows[i].ItemArray[6]);
				AL_HotKeySure.Add(ds.Tables["tab_Prize"].Rows[i].ItemArray[7]);
				AL_IsEnable.Add(ds.Tables["tab_Prize"].Rows[i].ItemArray[8]);
				AL_RunSound.Add(ds.Tables["tab_Prize"].Rows[i].ItemArray[9]);
				if(Convert.ToBoolean(Convert.ToInt32(AL_IsEnable[i].ToString())))
				{
					//开奖概率一定要大于0 
					iProbability+=Convert.ToInt32(ds.Tables["tab_Prize"].Rows[i].ItemArray[5]);
				}
			
			}
			bRefresh=false;
			if(iProbability==0)
			{
				MessageBox.Show("奖品设置有误，找不到任何可用奖品,请先设置奖品","奖品设置有误");
				程序设置ToolStripMenuItem_Click(null,null);
			}
			#endregion
		}
		//UI设置加载抛出的菜单事件
		public void LoadIni()
		{
			#region 读取配置文件
			try 
			{
				Ini ini = new Ini(sCurrentDir+"/Config.ini");
				LB_Title.Text = ini.ReadValue("Setting", "TB_Title");
				LB_Remark.Text = ini.ReadValue("Setting", "TB_Remark");
				LB_Space.Text= ini.ReadValue("Setting", "TB_Space");
				//缺少或不是数字时用缺省值（空格键、20次），其余设置照常读入
				if(!int.TryParse(ini.ReadValue("Setting", "CB_StartKey"), out iStartKey))
					iStartKey = 32;
				if(!int.TryParse(ini.ReadValue("Setting", "iStopTimer"), out iStopTimer))
					iStopTimer = 20;
				sRunSound = ini.ReadValue("Setting", "TB_Sound").Replace("[AppPath]",sCurrentDir);
				//调用FormMain_Resize，使中奖等文字居中
				FormMain_Resize(null,null);
			}
			catch
			{
				SaveIni();
			}
			#endregion
		}
		public void SaveIni()
		{
			Ini ini = new Ini(sCurrentDir+"/Config.ini");
			
		}
		private void FormMain_Load(object sender, System.EventArgs e)
		{
			sCurrentDir=System.IO.Directory.GetCurrentDirectory();
			//连接数据库
			Conn=OleConn();
			TestMDB();
			if(Conn.State!=ConnectionState.Open)
				return;
			//读取配置文件
			LoadIni();
			//读取奖品信息，并设置bRefresh属性
			bRefresh=false;
			AL_Prize_Refresh();
	
			iPos = 0;
			iNumberSure=-1;//用热键重新抽奖的序号

		}
	
		//连接数据库
		public static OleDbConnection OleConn() 
		{
			return new OleDbConnection("Provider=Microsoft.Jet.OleDb.4.0;Jet OLEDB:Database Password=;Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "\\RunDB.mdb");
		}
		//测试是否能连接到数据库
		public void TestMDB() 
		{
		
			try 
			{
				Conn.Open();
			} 
			catch(Exception e) 
			{
				MessageBox.Show("尝试打开数据库时发生错误，程序即将退出\n错误描述:" + e.Message, "错误,程序无法运行", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
				Application.Exit();
			}
		}

		/// <summary>
		/// 窗口大小改变时，重置所有控件的位置
		/// </summary>
		private void FormMain_Resize(object sender, System.EventArgs e)
		{
	
			
			
			LB_Title.Left=(this.Width-LB_Title.Width)/2;

			LB_Remark.Left=(this.Width-LB_Remark.Width)/2;
		
			LB_Space.Left=(this.Width-LB_Space.Width)/2;
			LB_Space.Top=this.Height-LB_Space.Height*3;

			LB_State.Left=(this.Width-LB_State.Width)/2;
			LB_State.Top=this.Height-LB_State.Height*11;

			LB_Result.Left=(this.Width-LB_Result.Width)/2;
			LB_Result.Top=this.Height-LB_Result.Height*5;

			PanelResult.Left=(this.Width-PanelResult.Width)/2;
			PanelResult.Top=(this.Height-PanelResult.Height)/2;


		}
		//程序窗口界面任意位置点右击显示右键菜单
		private void FormMain_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button==MouseButtons.Right)
				RightMenu.Show(e.X,e.Y);
		}

		//右键菜单--最小化
		private void 最小化ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.WindowState=FormWindowState.Minimized;
		}
		//右键菜单--退出程序
		private void 退出程序ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show("确定要退出程序么？","退出",MessageBoxButtons.OKCancel,MessageBoxIcon.Question)==DialogResult.OK)
				Application.Exit();
					
		}
		//右键菜单--程序设置
		private void 程序设置ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			//设置窗口
			FormSetup Form = new FormSetup();
			//以模式方式打开，打开此窗口后无法操作此程序的其它窗口
			Form.ShowDialog(this);
		}
		//用键盘启动抽奖
		private void FormMain_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			//KeyPress中得到的是字符的ASCII码
			int iKey=e.KeyChar;
			//转换为大写
			if(iKey>=97 && iKey<=122)
				iKey-=32;
			//判断开始键是否匹配
			if(iKey==iStartKey)
			{
				if(timerStart.Enabled)//第2次按键抽奖时，无效
				{
					return;
				}	
			}
			else
			{
				return;
			}

			#region 　抽取奖项
			sndPlayer.Stop();

			//刷新奖品信息
			AL_Prize_Refresh();
			
			#region 生成一个随机数组
			System.Random rm;
			try
			{
				rm=new Random(DateTime.Now.Millisecond);
				//生成随机数值
				iNumber=rm.Next(1,iProbability+1);
			}
			catch
			{
				return;
			}
			#endregion
			//中奖结果
			iNumberResult=-1;
			int iLastProbability=0;
			int iSumProbability=0;
			
			int p=0;
			#region 查找随机数组指向数组中的哪个值
			for(;p<AL_PrizeName.Count;p++)
			{
		
				if(Convert.ToBoolean(Convert.ToInt32(AL_IsEnable[p].ToString())))//启用状态
				{
					iSumProbability+=Convert.ToInt32(AL_Probability[p].ToString());
					if(iNumber>iLastProbability && iNumber<=iSumProbability)
					{
						iNumberResult=p;
						break;
					}
					else
					{
						iLastProbability+=Convert.ToInt32(AL_Probability[p].ToString());
					}
				}
		
			}
			#endregion
			//重新抽奖不改变概率的方式
			if (iNumberSure>-1)
			{
				iNumberResult=iNumberSure;
				iNumberSure=-1;
			} 
			//找不到任何未使用的奖品
			if(iNumberResult==-1)
				MessageBox.Show("抽奖程序已找不到无可用奖品，请联系管理员","已无可用奖品");
			else
			{
				//奖品已抽数量+1
				AL_Count[iNumberResult]=Convert.ToInt32(AL_Count[iNumberResult])+1;

				OleDbCommand cmd=new OleDbCommand("update tab_Prize set [count]=? where PrizeID=?",Conn); 
				cmd.Parameters.AddWithValue("@count",AL_Count[iNumberResult]);
				cmd.Parameters.AddWithValue("@PrizeID",AL_PrizeID[iNumberResult]);
				cmd.ExecuteNonQuery();
				//此奖已抽完则禁用此奖
				if(Convert.ToInt32(AL_Count[iNumberResult].ToString())>=Convert.ToInt32(AL_Total[iNumberResult].ToString()))
				{
					cmd=new OleDbCommand("update tab_Prize set [IsEnable]=0 where PrizeID=?",Conn);
					cmd.Parameters.AddWithValue("@PrizeID",AL_PrizeID[iNumberResult]);
					cmd.ExecuteNonQuery();
				}
				//播放抽奖声音
				try
				{
					sndPlayer.SoundLocation = sRunSound.Replace("[AppPath]",sCurrentDir); 
					sndPlayer.Load();//读取音频
					sndPlayer.PlayLooping();
				}
				catch
				{
				}
				//界面
				LB_Result.Text="正在抽奖...祝君好运...";
				FormMain_Resize(null,null);
				HideResult();
				iStopCount=0;
				timerStart.Interval=10;
				timerStart.Enabled=true;
			}
			#endregion
		}
		//侧重于界面效果
		private void timerStart_Tick(object sender, System.EventArgs e)
		{
			try
			{
				LB_State.Text=AL_Awards[iPos].ToString();
			}
			catch
			{
				LB_State.Text=AL_Awards[0].ToString();
			}
			System.Random rm=new Random(DateTime.Now.Millisecond);
			iPos=rm.Next(0,AL_Awards.Count);
			
			iStopCount++;
			if(iStopCount>iStopTimer)
			{
				timerStart.Interval=100*(iStopCount-iStopTimer);
				//.NET中定时器精度不是很精确
				if(timerStart.Interval>800)
				{
					timerStart.Enabled=false;
					//显示特等奖或一等奖等
					ShowPrize();
				}
			}
			//解决程序界面步能不重绘的问题，可改用多线程来解决此问题，但此程序对数据库的操作无法正常完成
			//开启多线程将导致数据库对象不正常
			Application.DoEvents();
		}

		public void ShowPrize()
		{
			sndPlayer.Stop();

			//播放抽奖声音
			try
			{
				sndPlayer.SoundLocation = AL_RunSound[iNumberResult].ToString().Replace("[AppPath]",sCurrentDir);
				sndPlayer.Load();//读取音频
				sndPlayer.Play();//读取完之后立即调用播放函数
			}
			catch
			{
			}

			LB_Result.Text="奖品为："+AL_PrizeName[iNumberResult].ToString();
			LB_Prize.Text=AL_Awards[iNumberResult].ToString();
			ShowResult();
		}
		public void ShowResult()
		{
			FormMain_Resize(null,null);
			PanelResult.Show();
		}
		public void HideResult()
		{
			PanelResult.Hide();
		}

		private void timerRefresh_Tick(object sender, System.EventArgs e)
		{
			//奖品信息改变，则重新读相关数据进来
			if(bRefresh)
			{

				LoadIni();
				AL_Prize_Refresh();
			}
		}
		//用热键直接设置某个奖项为当中奖
		private void FormMain_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		
			//按下Control键
			if(e.Control)
			{
				for (int i = 0; i<AL_HotKey.Count; i++) 
				{
					int iKey=-1;
					try
					{
						iKey=Convert.ToInt32(AL_HotKey [i].ToString());
					}
					catch{}
					//新一轮抽奖，将AL_HotKeySure引用值值重新赋回设置之前的状态，否则用过一次后将永远不能用
					if ((int)e.KeyCode==iKey)
					{
						OleDbCommand cmd=new OleDbCommand("update tab_Prize set IsEnable=1 where PrizeID=?",Conn);
						cmd.Parameters.AddWithValue("@PrizeID",AL_PrizeID[i]);
						cmd.ExecuteNonQuery();
						AL_Prize_Refresh();
						break;
					}
				}
				//强制按热键抽中的设置将不会影响原始概率的变化
				for (int i = 0; i<AL_HotKeySure.Count; i++) 
				{
					int iKey=-1;
					try
					{
						iKey=Convert.ToInt32(AL_HotKeySure [i].ToString());
					}
					catch{}
					//新一轮抽奖，将AL_HotKeySure引用值值重新赋回设置之前的状态，否则用过一次后将永远不能用
					if ((int)e.KeyCode==iKey)
					{
						OleDbCommand cmd=new OleDbCommand("update tab_Prize set IsEnable=1 where PrizeID=?",Conn);
						cmd.Parameters.AddWithValue("@PrizeID",AL_PrizeID[i]);
						cmd.ExecuteNonQuery();
						iNumberSure=i;//强制用AL_HotKeySure[i]抽中的序号
						AL_Prize_Refresh();
						break;
					}
				}
			}
		}

		private void FormMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			//访问官方网站
			Process.Start("http://www.vendor-site.example/?AppName=SimpleChouJiang");
		}
	}
}

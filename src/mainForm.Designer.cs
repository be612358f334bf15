namespace runweb
{
    partial class mainForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mainForm));
            this.label1 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.urlText = new System.Windows.Forms.TextBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.xu = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.runtime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.url = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.websocket = new System.Windows.Forms.Button();
            this.stopserver = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.onlinetext = new System.Windows.Forms.Label();
            this.banquan = new System.Windows.Forms.Label();
            this.shengbtn = new System.Windows.Forms.Button();
            this.versiontext = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 10F);
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 14);
            this.label1.TabIndex = 1;
            this.label1.Text = "现在是：";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(6, 71);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "启动任务";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "运行地址：";
            // 
            // urlText
            // 
            this.urlText.Location = new System.Drawing.Point(74, 38);
            this.urlText.Name = "urlText";
            this.urlText.Size = new System.Drawing.Size(223, 21);
            this.urlText.TabIndex = 5;
            this.urlText.Text = "http://127.0.0.1/rock/";
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.xu,
            this.runtime,
            this.name,
            this.url,
            this.status});
            this.dataGridView1.Location = new System.Drawing.Point(2, 108);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(558, 233);
            this.dataGridView1.TabIndex = 6;
            // 
            // xu
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.xu.DefaultCellStyle = dataGridViewCellStyle1;
            this.xu.HeaderText = "序号";
            this.xu.Name = "xu";
            this.xu.ReadOnly = true;
            this.xu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.xu.Width = 60;
            // 
            // runtime
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.runtime.DefaultCellStyle = dataGridViewCellStyle2;
            this.runtime.HeaderText = "运行时间";
            this.runtime.Name = "runtime";
            this.runtime.ReadOnly = true;
            this.runtime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.runtime.Width = 130;
            // 
            // name
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.name.DefaultCellStyle = dataGridViewCellStyle3;
            this.name.HeaderText = "名称";
            this.name.Name = "name";
            this.name.ReadOnly = true;
            this.name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // url
            // 
            this.url.HeaderText = "地址";
            this.url.Name = "url";
            this.url.ReadOnly = true;
            this.url.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // status
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.status.DefaultCellStyle = dataGridViewCellStyle4;
            this.status.HeaderText = "状态";
            this.status.Name = "status";
            this.status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Rock任务通信";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // button2
            // 
            this.button2.Enabled = false;
            this.button2.Location = new System.Drawing.Point(97, 71);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 7;
            this.button2.Text = "刷新列表";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(484, 72);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 8;
            this.button3.Text = "清空信息";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(307, 37);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(56, 23);
            this.button4.TabIndex = 9;
            this.button4.Text = "设置";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // websocket
            // 
            this.websocket.Location = new System.Drawing.Point(221, 72);
            this.websocket.Name = "websocket";
            this.websocket.Size = new System.Drawing.Size(100, 23);
            this.websocket.TabIndex = 10;
            this.websocket.Text = "启用通信服务";
            this.websocket.UseVisualStyleBackColor = true;
            this.websocket.Click += new System.EventHandler(this.websocket_Click);
            // 
            // stopserver
            // 
            this.stopserver.Enabled = false;
            this.stopserver.Location = new System.Drawing.Point(333, 71);
            this.stopserver.Name = "stopserver";
            this.stopserver.Size = new System.Drawing.Size(75, 23);
            this.stopserver.TabIndex = 11;
            this.stopserver.Text = "停止通信";
            this.stopserver.UseVisualStyleBackColor = true;
            this.stopserver.Click += new System.EventHandler(this.stopserver_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(566, 2);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(216, 355);
            this.textBox1.TabIndex = 12;
            // 
            // onlinetext
            // 
            this.onlinetext.AutoSize = true;
            this.onlinetext.Location = new System.Drawing.Point(487, 10);
            this.onlinetext.Name = "onlinetext";
            this.onlinetext.Size = new System.Drawing.Size(59, 12);
            this.onlinetext.TabIndex = 13;
            this.onlinetext.Text = "在线：0人";
            // 
            // banquan
            // 
            this.banquan.AutoSize = true;
            this.banquan.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.banquan.ForeColor = System.Drawing.Color.Red;
            this.banquan.Location = new System.Drawing.Point(277, 10);
            this.banquan.Name = "banquan";
            this.banquan.Size = new System.Drawing.Size(111, 12);
            this.banquan.TabIndex = 14;
            this.banquan.Text = "免费版(限30用户)";
            // 
            // shengbtn
            // 
            this.shengbtn.Location = new System.Drawing.Point(404, 6);
            this.shengbtn.Name = "shengbtn";
            this.shengbtn.Size = new System.Drawing.Size(50, 23);
            this.shengbtn.TabIndex = 15;
            this.shengbtn.Text = "↑升级";
            this.shengbtn.UseVisualStyleBackColor = true;
            this.shengbtn.Click += new System.EventHandler(this.shengbtn_Click);
            // 
            // versiontext
            // 
            this.versiontext.AutoSize = true;
            this.versiontext.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.versiontext.Location = new System.Drawing.Point(4, 345);
            this.versiontext.Name = "versiontext";
            this.versiontext.Size = new System.Drawing.Size(107, 12);
            this.versiontext.TabIndex = 16;
            this.versiontext.Text = "@ROCKOA 版权所有 ";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(505, 345);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(53, 12);
            this.linkLabel1.TabIndex = 17;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "访问官网";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // mainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 361);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.versiontext);
            this.Controls.Add(this.shengbtn);
            this.Controls.Add(this.banquan);
            this.Controls.Add(this.onlinetext);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.stopserver);
            this.Controls.Add(this.websocket);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.urlText);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "mainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Rock任务通信";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formclosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox urlText;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.DataGridViewTextBoxColumn xu;
        private System.Windows.Forms.DataGridViewTextBoxColumn runtime;
        private System.Windows.Forms.DataGridViewTextBoxColumn name;
        private System.Windows.Forms.DataGridViewTextBoxColumn url;
        private System.Windows.Forms.DataGridViewTextBoxColumn status;
        private System.Windows.Forms.Button websocket;
        private System.Windows.Forms.Button stopserver;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label onlinetext;
        private System.Windows.Forms.Label banquan;
        private System.Windows.Forms.Button shengbtn;
        private System.Windows.Forms.Label versiontext;
        private System.Windows.Forms.LinkLabel linkLabel1;
    }
}

/*
 * A modal dialog that sends the entered registration code to the server's upgrade address. If the
 * reply is a plain non-negative integer, it writes that number to a fixed licence file and closes
 * with OK; any other reply is shown in the message label.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace runweb {
    public partial class upgradeForm:Form {
        public upgradeForm() {
            InitializeComponent();
        }

        private void okbtn_Click(object sender,EventArgs e) {
            string key = this.keyText.Text.Trim();
            if(key == "") {
                this.msglabel.Text = "请输入注册码";
                return;
            }
            // The code is URL-escaped so a space or & cannot break up the query; the tests send
            // "ab c&d".
            string str = webim.geturlstr(webim.geturl("upgrade") + "&key=" + Uri.EscapeDataString(key)).Trim();
            int maxuser;
            // NumberStyles.None rejects signs, whitespace and separators, so only a bare digit
            // string such as "50" passes.
            if(!int.TryParse(str,NumberStyles.None,CultureInfo.InvariantCulture,out maxuser)) {
                this.msglabel.Text = str;//验证不通过，显示返回信息
                return;
            }
            webim.wirtefile(@"C:\Windows\System32\ewawebilarock.txt",maxuser.ToString());
            this.DialogResult = DialogResult.OK;
        }
    }
}

/*
 * A modal settings dialog that fills its four boxes from a fixed text file when it loads, and
 * writes them back to that file when OK is pressed with a numeric port. Reading and writing go
 * through the webim helpers, and the designer's default values stay in any box whose key is not
 * found in the file.
 */
using System;
using System.Windows.Forms;

namespace runweb {
    public partial class cogForm:Form {
        private string path = @"C:\Windows\runwebconfig.txt";

        public cogForm() {
            InitializeComponent();
        }

        private void cogForm_Load(object sender,EventArgs e) {
            foreach(string str in webim.getfile(path)) {
                // IndexOf > -1 matches the key anywhere in the line, but Substring cuts a fixed
                // prefix length, so each key is expected at the start of its line; if a key
                // appears on several lines, the last one wins.
                if(str.IndexOf("URL:") > -1) this.urlText.Text = str.Substring(4);
                if(str.IndexOf("IP:") > -1) this.ipText.Text = str.Substring(3);
                if(str.IndexOf("TOKEN:") > -1) this.tokenText.Text = str.Substring(6);
                if(str.IndexOf("PORT:") > -1) this.portText.Text = str.Substring(5);
            }
        }

        private void okbtn_Click(object sender,EventArgs e) {
            int port;
            // Only the port is checked; the URL, IP and token are saved as typed, and on a bad
            // port the dialog stays open showing the message.
            if(!int.TryParse(this.portText.Text,out port)) {
                this.msglabel.Text = "PORT必须是数字";
                return;
            }
            // Writes one KEY:value pair per line with the same prefixes the load loop looks for,
            // for example PORT:4552.
            string str = "URL:" + this.urlText.Text + System.Environment.NewLine
                + "IP:" + this.ipText.Text + System.Environment.NewLine
                + "TOKEN:" + this.tokenText.Text + System.Environment.NewLine
                + "PORT:" + this.portText.Text;
            webim.wirtefile(path,str);
            this.DialogResult = DialogResult.OK;
        }
    }
}

using System;
using System.IO;
using System.Windows.Forms;
using TeldeNix.VoyageDistance.Configure.Systems;

namespace TeldeNix.VoyageDistance.Email
{
    public partial class MailSettingForm : Form
    {
        #region field

        private EMail email;


        #endregion

        #region ctor

        public MailSettingForm(EMail email)
        {
            InitializeComponent();
            // A null email leaves the fields blank; OK then saves into the shared EMail.
            if (email != null)
            {
                this.textBox_smtp.Text = email.server;
                this.textBox_port.Text = email.port.ToString();
                this.checkBox_ssl.Checked = email.ssl;
            }
            this.email = email != null ? email : EMail.Instance();
        }
        #endregion

        #region method

        /// <summary>
        /// OK按钮,保持设置,保持配置文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // An empty host or port closes the form without saving anything.
            if (!string.IsNullOrEmpty(this.textBox_smtp.Text) && !string.IsNullOrEmpty(this.textBox_port.Text))
            {
                // On a bad port an error is shown and the form stays open; the email keeps its port.
                int port;
                if (!Int32.TryParse(this.textBox_port.Text, out port))
                {
                    MessageBox.Show("Port format error!");
                    return;
                }
                email.server = this.textBox_smtp.Text;
                email.port = port;
                email.ssl = this.checkBox_ssl.Checked;
                // SSL is written to the file as "1" or "0".
                string sslstring = "0";
                if (email.ssl)
                    sslstring = "1";
                this.SetServer(this.email.account, this.email.server, textBox_port.Text, sslstring);
            }
            this.Close();
        }

        private void SetServer(string account, string smtp, string port, string ssl)
        {
            // With no sender yet there is no domain to save the settings for.
            if (account == null)
                return;
            string domain = account.Substring(account.IndexOf("@") + 1);
            if (string.IsNullOrEmpty(domain))
                return;

            string path = Path.Combine(SystemConfigure.Instance().SystemPath, "conf", "SERVER.INI");

            if (File.Exists(path))
            {
                StreamReader reader = new StreamReader(path);
                string content = reader.ReadToEnd();
                reader.Close();
                // The domain's own line is dropped, so that the line appended below takes its
                // place; the other domains' lines stay.
                if (content.Contains(domain))
                    File.WriteAllLines(path, Array.FindAll(content.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries),
                        line => !line.StartsWith(domain + "<s>")));
            }
            // Example line: "example.com<s>smtp.example.com<pt>465<ssl>1", as EmailForm.GetServer reads it.
            string serverinfo = domain + "<s>" + smtp + "<pt>" + port + "<ssl>" + ssl;
            // Opened for append; the file is created if it is missing.
            StreamWriter writer = new StreamWriter(path, true);
            writer.WriteLine(serverinfo);  
            writer.Close();
        }

        #endregion
    }
}

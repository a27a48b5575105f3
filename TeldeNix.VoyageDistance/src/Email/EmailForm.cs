/*
 * Composes and sends one e-mail over SMTP. The form's fields are copied into the single shared
 * EMail instance, which Send reads to build an SmtpClient and a MailMessage. Sending runs
 * asynchronously while a modal SendingDialog blocks the form, and client_SendCompleted releases
 * the message and client and closes that dialog. Server, port and SSL reach the shared instance
 * either from MailSettingForm or from GetServer, which runs when the account box loses focus and
 * reads conf/SERVER.INI by the address's domain. A send is refused until the recipient box and
 * server are filled.
 */
namespace TeldeNix.VoyageDistance.Email
{
    using TeldeNix.VoyageDistance.Configure.Systems;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Net.Mail;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Uses the shared EMail instance; each new form starts its attachment list afresh.
    /// </summary>
    public class EmailForm : Form
    {
        /// <summary>
        /// Shared across forms, so server, port and account settings carry over from one EmailForm
        /// to the next.
        /// </summary>
        private EMail email = EMail.Instance();
        /// <summary>
        /// Created in Send for each send and closed from client_SendCompleted.
        /// </summary>
        private SendingDialog sendingDialog;
        private IContainer components;
        private ImageList imageList1;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private Label label_from;
        private Label label_cc;
        private Label label_subject;
        private Label label_to;
        private Label label_attachment;
        private TextBox textBox_to;
        private TextBox textBox_subject;
        private TextBox textBox_CC;
        private Button button_send;
        private Button buttonSettings;
        private TextBox textBox_body;
        private Button buttonSend;
        public TextBox textBox_attchment;
        private Button button_Add;
        private MaskedTextBox TextBox_psw;
        private Label label_password;
        private TextBox textBox_account;

        /// <summary>
        /// A null argument leaves the designer's default text in that box.
        /// </summary>
        public EmailForm(string to, string subject, string body, string attachment)
        {
            this.InitializeComponent();
            if (to != null)
            {
                this.textBox_to.Text = to;
            }
            if (subject != null)
            {
                this.textBox_subject.Text = subject;
            }
            if (body != null)
            {
                // Appends eight line breaks and a footer after the supplied body.
                this.textBox_body.Text = body + "\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n===============================" +
                    "\r\n============Created by Voyage Distance";
            }
            this.email.attachment.Clear();
            if (!string.IsNullOrEmpty(attachment))
            {
                this.email.attachment.Add(attachment);
                // The box shows only the file name, while the list keeps the full path.
                this.textBox_attchment.Text = Path.GetFileName(attachment);
            }
        }

        public void Send()
        {
            // Reads every setting from the shared EMail, so buttonSend_Click must copy the fields
            // in first.
            SmtpClient client = new SmtpClient(this.email.server, this.email.port);
            client.EnableSsl = this.email.ssl;
            // Set before Credentials, since in .NET assigning this property also resets
            // Credentials.
            client.UseDefaultCredentials = false;
            client.Credentials = new NetworkCredential(this.email.account, this.email.password);
            // 60000 ms is 60 seconds.
            client.Timeout = 60000;
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            // Subscribed before SendAsync so completion is always delivered to this form.
            client.SendCompleted += new SendCompletedEventHandler(this.client_SendCompleted);
            // The "to" string may hold several comma-separated addresses.
            MailMessage message = new MailMessage(this.email.account, this.email.to, this.email.subject, this.email.body);
            // An empty string is skipped because MailAddressCollection.Add throws on it.
            if (this.email.CC.Trim().Length > 0)
            {
                // Like "to", this may hold several comma-separated addresses.
                message.CC.Add(this.email.CC);
            }
            foreach (string path in this.email.attachment)
            {
                // Each Attachment opens its file here, so a missing path throws before anything is
                // sent.
                message.Attachments.Add(new Attachment(path));
            }
            message.BodyEncoding = Encoding.UTF8;
            // The body is the plain text of the form's box, its line breaks kept.
            message.IsBodyHtml = false;
            // SendAsync returns at once. The modal SendingDialog then blocks here, and
            // SendCompleted is raised on the UI thread that started the send.
            client.SendAsync(message, message);
            // The dialog receives the client it is waiting on; ShowDialog returns once
            // client_SendCompleted closes it.
            this.sendingDialog = new SendingDialog(client);
            this.sendingDialog.ShowDialog();
        }

        /// <summary>
        /// Looks up the part after '@' in SERVER.INI. Expected line form is
        /// dom&lt;s&gt;host&lt;pt&gt;25&lt;ssl&gt;1, which gives server host, port 25 and SSL on.
        /// </summary>
        private void GetServer(string account)
        {
            string domain = account.Substring(account.IndexOf("@") + 1);
            if (!string.IsNullOrEmpty(domain))
            {
                string filename = Path.Combine(SystemConfigure.Instance().SystemPath, "conf", "SERVER.INI");
                if (File.Exists(filename))
                {
                    string line;
                    StreamReader reader = new StreamReader(filename);
                    while ((line = reader.ReadLine()) != null)
                    {
                        // The first line for the domain wins.
                        if (line.StartsWith(domain + "<s>"))
                        {
                            // For dom<s>host<pt>25<ssl>1, "<s>" is at 3 and "<pt>" at 10, so the
                            // server starts at 6 with length 10 - 3 - 3 = 4, giving "host". The
                            // port starts at 14 with length 16 - 10 - 4 = 2, giving "25". A line
                            // missing a marker throws ArgumentOutOfRangeException.
                            string server = line.Substring(line.IndexOf("<s>") + 3, (line.IndexOf("<pt>") - line.IndexOf("<s>")) - 3);
                            string portText = line.Substring(line.IndexOf("<pt>") + 4, (line.IndexOf("<ssl>") - line.IndexOf("<pt>")) - 4);
                            // Only the single character after <ssl> is read. "1" turns SSL on, and
                            // anything else turns it off.
                            string sslText = line.Substring(line.IndexOf("<ssl>") + 5, 1);
                            if (!string.IsNullOrEmpty(server))
                            {
                                // An empty field keeps the value already held in the shared
                                // instance.
                                this.email.server = server;
                            }
                            if (!string.IsNullOrEmpty(portText))
                            {
                                // Throws FormatException if the port text is not numeric.
                                this.email.port = Convert.ToInt32(portText);
                            }
                            if (sslText == "1")
                            {
                                this.email.ssl = true;
                            }
                            else
                            {
                                this.email.ssl = false;
                            }
                            break;
                        }
                    }
                    reader.Close();
                }
            }
        }

        private void buttonSettings_Click(object sender, EventArgs e)
        {
            // The settings form edits the same shared instance that Send reads.
            new MailSettingForm(this.email).ShowDialog();
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            // Only a fully empty box is rejected; spaces pass on to MailMessage, which validates
            // the addresses.
            if (this.textBox_to.Text == "")
            {
                MessageBox.Show("Please set the recipient!");
            }
            else if (string.IsNullOrEmpty(this.email.server) || string.IsNullOrEmpty(this.email.port.ToString()))
            {
                MessageBox.Show("Please complete your settings,include the smtp server and the port!");
            }
            else
            {
                // Copies the form fields into the shared EMail before Send reads them.
                this.email.account = this.textBox_account.Text;
                this.email.password = this.TextBox_psw.Text;
                this.email.to = this.textBox_to.Text;
                this.email.subject = this.textBox_subject.Text;
                this.email.CC = this.textBox_CC.Text;
                this.email.body = this.textBox_body.Text;
                try
                {
                    this.Send();
                }
                catch (Exception ex)
                {
                    // A malformed address or a missing attachment stops the send before it starts.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// On error or success, closing the sending dialog ends ShowDialog in Send.
        /// </summary>
        private void client_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The send is over: the message, its attachments' files (which Mono's
            // MailMessage.Dispose leaves open) and the client are released.
            MailMessage message = (MailMessage)e.UserState;
            message.Attachments.Dispose();
            message.Dispose();
            ((SmtpClient)sender).Dispose();
            if (e.Error != null)
            {
                // Hide before Close, followed by the message box, which then shows over the email
                // form.
                this.sendingDialog.Hide();
                this.sendingDialog.Close();
                MessageBox.Show(e.Error.Message);
            }
            else if (e.Cancelled)
            {
                MessageBox.Show("Send Email Cancelled");
                this.button_send.Enabled = true;
            }
            else
            {
                this.sendingDialog.Hide();
                this.sendingDialog.Close();
                MessageBox.Show("Send Email Successfully");
            }
        }

        private void button_Add_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The list keeps the full path, while the box shows a ';'-joined list.
                this.textBox_attchment.Text = this.textBox_attchment.Text + ";" + dialog.FileName;
                this.email.attachment.Add(dialog.FileName);
            }
        }

        private void textBox_account_Leave(object sender, EventArgs e)
        {
            string value = this.textBox_account.Text;
            if (!string.IsNullOrEmpty(value))
            {
                if (!value.Contains("@") || (value.IndexOf("@") >= value.LastIndexOf(".")))
                {
                    MessageBox.Show("Email address format error!");
                }
                else
                {
                    this.email.account = value;
                    // Server, port and SSL are filled in from SERVER.INI as soon as the account
                    // box loses focus.
                    this.GetServer(value);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(EmailForm));
            this.imageList1 = new ImageList(this.components);
            this.textBox_to = new TextBox();
            this.textBox_subject = new TextBox();
            this.textBox_CC = new TextBox();
            this.textBox_attchment = new TextBox();
            this.button_send = new Button();
            this.buttonSettings = new Button();
            this.textBox_body = new TextBox();
            this.buttonSend = new Button();
            this.pictureBox2 = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.button_Add = new Button();
            this.label_from = new Label();
            this.TextBox_psw = new MaskedTextBox();
            this.label_password = new Label();
            this.textBox_account = new TextBox();
            this.label_cc = new Label();
            this.label_subject = new Label();
            this.label_to = new Label();
            this.label_attachment = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            base.SuspendLayout();
            this.imageList1.ImageStream = (ImageListStreamer)manager.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Envelop.gif");
            manager.ApplyResources(this.textBox_to, "textBox_to");
            this.textBox_to.Name = "textBox_to";
            manager.ApplyResources(this.textBox_subject, "textBox_subject");
            this.textBox_subject.Name = "textBox_subject";
            manager.ApplyResources(this.textBox_CC, "textBox_CC");
            this.textBox_CC.Name = "textBox_CC";
            manager.ApplyResources(this.textBox_attchment, "textBox_attchment");
            this.textBox_attchment.Name = "textBox_attchment";
            this.textBox_attchment.ReadOnly = true;
            manager.ApplyResources(this.button_send, "button_send");
            this.button_send.Name = "button_send";
            this.button_send.UseVisualStyleBackColor = true;
            this.button_send.Click += new EventHandler(this.buttonSend_Click);
            manager.ApplyResources(this.buttonSettings, "buttonSettings");
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.UseVisualStyleBackColor = true;
            this.buttonSettings.Click += new EventHandler(this.buttonSettings_Click);
            manager.ApplyResources(this.textBox_body, "textBox_body");
            this.textBox_body.Name = "textBox_body";
            manager.ApplyResources(this.buttonSend, "buttonSend");
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new EventHandler(this.buttonSend_Click);
            this.pictureBox2.Image = Properties.Resources.Envelop;
            manager.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            this.pictureBox1.Image = Properties.Resources.Envelop;
            manager.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            manager.ApplyResources(this.button_Add, "button_Add");
            this.button_Add.Name = "button_Add";
            this.button_Add.UseVisualStyleBackColor = true;
            this.button_Add.Click += new EventHandler(this.button_Add_Click);
            manager.ApplyResources(this.label_from, "label_from");
            this.label_from.Name = "label_from";
            this.TextBox_psw.Culture = new CultureInfo(Properties.Resources.CountryColumn);
            manager.ApplyResources(this.TextBox_psw, "TextBox_psw");
            this.TextBox_psw.Name = "TextBox_psw";
            this.TextBox_psw.UseSystemPasswordChar = true;
            manager.ApplyResources(this.label_password, "label_password");
            this.label_password.Name = "label_password";
            manager.ApplyResources(this.textBox_account, "textBox_account");
            this.textBox_account.Name = "textBox_account";
            this.textBox_account.Leave += new EventHandler(this.textBox_account_Leave);
            manager.ApplyResources(this.label_cc, "label_cc");
            this.label_cc.Name = "label_cc";
            manager.ApplyResources(this.label_subject, "label_subject");
            this.label_subject.Name = "label_subject";
            manager.ApplyResources(this.label_to, "label_to");
            this.label_to.Name = "label_to";
            manager.ApplyResources(this.label_attachment, "label_attachment");
            this.label_attachment.Name = "label_attachment";
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.TextBox_psw);
            base.Controls.Add(this.label_password);
            base.Controls.Add(this.button_Add);
            base.Controls.Add(this.textBox_body);
            base.Controls.Add(this.buttonSettings);
            base.Controls.Add(this.buttonSend);
            base.Controls.Add(this.label_cc);
            base.Controls.Add(this.label_from);
            base.Controls.Add(this.label_to);
            base.Controls.Add(this.label_subject);
            base.Controls.Add(this.label_attachment);
            base.Controls.Add(this.pictureBox2);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.textBox_attchment);
            base.Controls.Add(this.textBox_subject);
            base.Controls.Add(this.textBox_CC);
            base.Controls.Add(this.textBox_account);
            base.Controls.Add(this.textBox_to);
            base.FormBorderStyle = FormBorderStyle.Fixed3D;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "EmailForm";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }

    /// <summary>
    /// Single shared holder for the SMTP settings and the message being composed.
    /// </summary>
    public class EMail
    {
        /// <summary>
        /// Used as both the sender address and the SMTP user name.
        /// </summary>
        public string account;
        /// <summary>
        /// Full file paths; Send attaches each in list order.
        /// </summary>
        public List<string> attachment;
        public string body;
        public string CC;
        private static EMail email;
        /// <summary>
        /// Stays 0 until GetServer or the settings form sets it.
        /// </summary>
        public int port;
        public string password;
        public bool remember;
        public string server;
        public bool ssl;
        public string subject;
        public string to;

        /// <summary>
        /// Private, so Instance is the only way to obtain the object.
        /// </summary>
        private EMail()
        {
            this.attachment = new List<string>();
        }

        public static EMail Instance()
        {
            if (email == null)
            {
                email = new EMail();
            }
            return email;
        }
    }
}

namespace TeldeNix.VoyageDistance.Email
{
    partial class MailSettingForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MailSettingForm));
            this.label_host = new System.Windows.Forms.Label();
            this.label_port = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBox_ssl = new System.Windows.Forms.CheckBox();
            this.textBox_smtp = new System.Windows.Forms.TextBox();
            this.textBox_port = new System.Windows.Forms.TextBox();
            this.OKbtn = new System.Windows.Forms.Button();
            this.Cancelbtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_host
            // 
            this.label_host.AccessibleDescription = null;
            this.label_host.AccessibleName = null;
            resources.ApplyResources(this.label_host, "label_host");
            this.label_host.Font = null;
            this.label_host.Name = "label_host";
            // 
            // label_port
            // 
            this.label_port.AccessibleDescription = null;
            this.label_port.AccessibleName = null;
            resources.ApplyResources(this.label_port, "label_port");
            this.label_port.Font = null;
            this.label_port.Name = "label_port";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // checkBox_ssl
            // 
            this.checkBox_ssl.AccessibleDescription = null;
            this.checkBox_ssl.AccessibleName = null;
            resources.ApplyResources(this.checkBox_ssl, "checkBox_ssl");
            this.checkBox_ssl.BackgroundImage = null;
            this.checkBox_ssl.Font = null;
            this.checkBox_ssl.Name = "checkBox_ssl";
            this.checkBox_ssl.UseVisualStyleBackColor = true;
            // 
            // textBox_smtp
            // 
            this.textBox_smtp.AccessibleDescription = null;
            this.textBox_smtp.AccessibleName = null;
            resources.ApplyResources(this.textBox_smtp, "textBox_smtp");
            this.textBox_smtp.BackgroundImage = null;
            this.textBox_smtp.Font = null;
            this.textBox_smtp.Name = "textBox_smtp";
            // 
            // textBox_port
            // 
            this.textBox_port.AccessibleDescription = null;
            this.textBox_port.AccessibleName = null;
            resources.ApplyResources(this.textBox_port, "textBox_port");
            this.textBox_port.BackgroundImage = null;
            this.textBox_port.Font = null;
            this.textBox_port.Name = "textBox_port";
            // 
            // OKbtn
            // 
            this.OKbtn.AccessibleDescription = null;
            this.OKbtn.AccessibleName = null;
            resources.ApplyResources(this.OKbtn, "OKbtn");
            this.OKbtn.BackgroundImage = null;
            this.OKbtn.Font = null;
            this.OKbtn.Name = "OKbtn";
            this.OKbtn.UseVisualStyleBackColor = true;
            this.OKbtn.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // Cancelbtn
            // 
            this.Cancelbtn.AccessibleDescription = null;
            this.Cancelbtn.AccessibleName = null;
            resources.ApplyResources(this.Cancelbtn, "Cancelbtn");
            this.Cancelbtn.BackgroundImage = null;
            this.Cancelbtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancelbtn.Font = null;
            this.Cancelbtn.Name = "Cancelbtn";
            this.Cancelbtn.UseVisualStyleBackColor = true;
            // 
            // MailSettingForm
            // 
            this.AcceptButton = this.OKbtn;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.Cancelbtn;
            this.Controls.Add(this.Cancelbtn);
            this.Controls.Add(this.OKbtn);
            this.Controls.Add(this.textBox_port);
            this.Controls.Add(this.textBox_smtp);
            this.Controls.Add(this.checkBox_ssl);
            this.Controls.Add(this.label_port);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label_host);
            this.Font = null;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MailSettingForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label_host;
        private System.Windows.Forms.Label label_port;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBox_ssl;
        private System.Windows.Forms.TextBox textBox_smtp;
        private System.Windows.Forms.TextBox textBox_port;
        private System.Windows.Forms.Button OKbtn;
        private System.Windows.Forms.Button Cancelbtn;
    }
}

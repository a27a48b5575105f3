namespace TeldeNix.VoyageDistance.Controls
{
    partial class DesignVoyageToolKits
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.UpButton = new System.Windows.Forms.Button();
            this.DownButton = new System.Windows.Forms.Button();
            this.DelButton = new System.Windows.Forms.Button();
            this.ClearButton = new System.Windows.Forms.Button();
            this.PortlistBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // UpButton
            // 
            this.UpButton.BackColor = System.Drawing.SystemColors.Control;
            this.UpButton.Location = new System.Drawing.Point(6, 1);
            this.UpButton.Name = "UpButton";
            this.UpButton.Size = new System.Drawing.Size(24, 23);
            this.UpButton.TabIndex = 1;
            this.UpButton.Text = "↑";
            this.UpButton.UseVisualStyleBackColor = true;
            this.UpButton.Click += new System.EventHandler(this.UpButton_Click);
            // 
            // DownButton
            // 
            this.DownButton.BackColor = System.Drawing.SystemColors.Control;
            this.DownButton.Location = new System.Drawing.Point(36, 0);
            this.DownButton.Name = "DownButton";
            this.DownButton.Size = new System.Drawing.Size(24, 23);
            this.DownButton.TabIndex = 2;
            this.DownButton.Text = "↓";
            this.DownButton.UseVisualStyleBackColor = true;
            this.DownButton.Click += new System.EventHandler(this.DownButton_Click);
            // 
            // DelButton
            // 
            this.DelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DelButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.DelButton.Location = new System.Drawing.Point(66, 0);
            this.DelButton.Name = "DelButton";
            this.DelButton.Size = new System.Drawing.Size(24, 23);
            this.DelButton.TabIndex = 3;
            this.DelButton.Text = "×";
            this.DelButton.UseVisualStyleBackColor = true;
            this.DelButton.Click += new System.EventHandler(this.DelButton_Click);
            // 
            // ClearButton
            // 
            this.ClearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ClearButton.Location = new System.Drawing.Point(96, 0);
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new System.Drawing.Size(24, 23);
            this.ClearButton.TabIndex = 4;
            this.ClearButton.Text = "※";
            this.ClearButton.UseVisualStyleBackColor = true;
            this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // PortlistBox
            // 
            this.PortlistBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PortlistBox.BackColor = System.Drawing.SystemColors.Menu;
            this.PortlistBox.FormattingEnabled = true;
            this.PortlistBox.ItemHeight = 12;
            this.PortlistBox.Location = new System.Drawing.Point(0, 25);
            this.PortlistBox.Name = "PortlistBox";
            this.PortlistBox.Size = new System.Drawing.Size(123, 268);
            this.PortlistBox.TabIndex = 5;
            // 
            // DesignVoyageToolKits
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.PortlistBox);
            this.Controls.Add(this.ClearButton);
            this.Controls.Add(this.DelButton);
            this.Controls.Add(this.DownButton);
            this.Controls.Add(this.UpButton);
            this.Name = "DesignVoyageToolKits";
            this.Size = new System.Drawing.Size(123, 293);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button UpButton;
        private System.Windows.Forms.Button DownButton;
        private System.Windows.Forms.Button DelButton;
        private System.Windows.Forms.Button ClearButton;
        public System.Windows.Forms.ListBox PortlistBox;

    }
}

namespace TeldeNix.VoyageDistance.Controls
{
    partial class BaticTreeViewControl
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
            this.BalticnodeCheckBox = new Aga.Controls.Tree.NodeControls.NodeCheckBox();
            this.BalitcnodeStateIcon = new Aga.Controls.Tree.NodeControls.NodeStateIcon();
            this.BalticnodeTextBox = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this._baltictreeViewAdv = new Aga.Controls.Tree.TreeViewAdv();
            this.SuspendLayout();
            // 
            // _balticnodeCheckBox
            // 
            this.BalticnodeCheckBox.DataPropertyName = "CheckState";
            // 
            // _balticnodeTextBox
            // 
            this.BalticnodeTextBox.DataPropertyName = "Name";
            // 
            // _baltictreeViewAdv
            // 
            this._baltictreeViewAdv.BackColor = System.Drawing.Color.White;
            this._baltictreeViewAdv.Cursor = System.Windows.Forms.Cursors.Default;
            this._baltictreeViewAdv.Dock = System.Windows.Forms.DockStyle.Fill;
            this._baltictreeViewAdv.DragDropMarkColor = System.Drawing.Color.Black;
            this._baltictreeViewAdv.FillUnEditableWithColor = false;
            this._baltictreeViewAdv.GridLineColor = System.Drawing.SystemColors.ControlDark;
            this._baltictreeViewAdv.LineColor = System.Drawing.SystemColors.ControlDark;
            this._baltictreeViewAdv.Location = new System.Drawing.Point(3, 3);
            this._baltictreeViewAdv.Model = null;
            this._baltictreeViewAdv.Name = "_baltictreeViewAdv";
            this._baltictreeViewAdv.NodeControls.Add(this.BalticnodeCheckBox);
            this._baltictreeViewAdv.NodeControls.Add(this.BalitcnodeStateIcon);
            this._baltictreeViewAdv.NodeControls.Add(this.BalticnodeTextBox);
            this._baltictreeViewAdv.SelectedNode = null;
            this._baltictreeViewAdv.ShowGridLines = false;
            this._baltictreeViewAdv.Size = new System.Drawing.Size(218, 175);
            this._baltictreeViewAdv.TabIndex = 9;
            this._baltictreeViewAdv.Text = "_baltictreeViewAdv";
            this._baltictreeViewAdv.UnEditableFillColor = System.Drawing.Color.LightPink;
            // 
            // BaticTreeViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._baltictreeViewAdv);
            this.Name = "BaticTreeViewControl";
            this.Size = new System.Drawing.Size(227, 181);
            this.ResumeLayout(false);

        }

        #endregion
        private Aga.Controls.Tree.TreeViewAdv _baltictreeViewAdv;
        private Aga.Controls.Tree.NodeControls.NodeCheckBox BalticnodeCheckBox;
        private Aga.Controls.Tree.NodeControls.NodeStateIcon BalitcnodeStateIcon;
        private Aga.Controls.Tree.NodeControls.NodeTextBox BalticnodeTextBox;
    }
}

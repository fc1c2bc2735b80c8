namespace Snooker_Manager_POS.Forms
{
    partial class AdvancedGameSetupForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedGameSetupForm));
            tableLayoutPanel1 = new TableLayoutPanel();
            lblGameFormat = new Label();
            lblPlayer2 = new Label();
            nudTotalFrames = new NumericUpDown();
            label1 = new Label();
            grpFrameType = new GroupBox();
            rb15Red = new RadioButton();
            rb10Red = new RadioButton();
            rb6Red = new RadioButton();
            btnStartGame = new Button();
            btnCancel = new Button();
            cmbPlayer2 = new ComboBox();
            lblPlayer1Name = new Label();
            label2 = new Label();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudTotalFrames).BeginInit();
            grpFrameType.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 5.5F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 44.5F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 44.5F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 5.5F));
            tableLayoutPanel1.Controls.Add(lblGameFormat, 1, 1);
            tableLayoutPanel1.Controls.Add(lblPlayer2, 1, 3);
            tableLayoutPanel1.Controls.Add(nudTotalFrames, 2, 4);
            tableLayoutPanel1.Controls.Add(label1, 1, 4);
            tableLayoutPanel1.Controls.Add(grpFrameType, 1, 5);
            tableLayoutPanel1.Controls.Add(btnStartGame, 1, 7);
            tableLayoutPanel1.Controls.Add(btnCancel, 2, 7);
            tableLayoutPanel1.Controls.Add(cmbPlayer2, 2, 3);
            tableLayoutPanel1.Controls.Add(lblPlayer1Name, 2, 2);
            tableLayoutPanel1.Controls.Add(label2, 1, 2);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 9;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 94F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Size = new Size(548, 465);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // lblGameFormat
            // 
            lblGameFormat.Anchor = AnchorStyles.None;
            lblGameFormat.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(lblGameFormat, 2);
            lblGameFormat.Location = new Point(221, 44);
            lblGameFormat.Name = "lblGameFormat";
            lblGameFormat.Size = new Size(104, 15);
            lblGameFormat.TabIndex = 0;
            lblGameFormat.Tag = "Header";
            lblGameFormat.Text = "Advance/Best of X";
            // 
            // lblPlayer2
            // 
            lblPlayer2.Anchor = AnchorStyles.None;
            lblPlayer2.AutoSize = true;
            lblPlayer2.Location = new Point(127, 164);
            lblPlayer2.Name = "lblPlayer2";
            lblPlayer2.Size = new Size(48, 15);
            lblPlayer2.TabIndex = 1;
            lblPlayer2.Text = "Player 2";
            // 
            // nudTotalFrames
            // 
            nudTotalFrames.Anchor = AnchorStyles.None;
            nudTotalFrames.Increment = new decimal(new int[] { 2, 0, 0, 0 });
            nudTotalFrames.Location = new Point(334, 220);
            nudTotalFrames.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            nudTotalFrames.Name = "nudTotalFrames";
            nudTotalFrames.Size = new Size(120, 23);
            nudTotalFrames.TabIndex = 3;
            nudTotalFrames.Value = new decimal(new int[] { 3, 0, 0, 0 });
            nudTotalFrames.KeyDown += nudTotalFrames_KeyDown;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.None;
            label1.AutoSize = true;
            label1.Location = new Point(104, 224);
            label1.Name = "label1";
            label1.Size = new Size(95, 15);
            label1.TabIndex = 1;
            label1.Text = "Best of X frames:";
            // 
            // grpFrameType
            // 
            grpFrameType.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            tableLayoutPanel1.SetColumnSpan(grpFrameType, 2);
            grpFrameType.Controls.Add(rb15Red);
            grpFrameType.Controls.Add(rb10Red);
            grpFrameType.Controls.Add(rb6Red);
            grpFrameType.Location = new Point(100, 265);
            grpFrameType.Name = "grpFrameType";
            grpFrameType.Size = new Size(345, 88);
            grpFrameType.TabIndex = 4;
            grpFrameType.TabStop = false;
            grpFrameType.Text = "Number of Reds";
            // 
            // rb15Red
            // 
            rb15Red.AutoSize = true;
            rb15Red.Location = new Point(239, 35);
            rb15Red.Name = "rb15Red";
            rb15Red.Size = new Size(60, 19);
            rb15Red.TabIndex = 0;
            rb15Red.Text = "15 Red";
            rb15Red.UseVisualStyleBackColor = true;
            // 
            // rb10Red
            // 
            rb10Red.AutoSize = true;
            rb10Red.Checked = true;
            rb10Red.Location = new Point(139, 35);
            rb10Red.Name = "rb10Red";
            rb10Red.Size = new Size(60, 19);
            rb10Red.TabIndex = 0;
            rb10Red.TabStop = true;
            rb10Red.Text = "10 Red";
            rb10Red.UseVisualStyleBackColor = true;
            // 
            // rb6Red
            // 
            rb6Red.AutoSize = true;
            rb6Red.Location = new Point(45, 35);
            rb6Red.Name = "rb6Red";
            rb6Red.Size = new Size(54, 19);
            rb6Red.TabIndex = 0;
            rb6Red.Text = "6 Red";
            rb6Red.UseVisualStyleBackColor = true;
            // 
            // btnStartGame
            // 
            btnStartGame.Anchor = AnchorStyles.Right;
            btnStartGame.Location = new Point(195, 400);
            btnStartGame.Name = "btnStartGame";
            btnStartGame.Size = new Size(75, 23);
            btnStartGame.TabIndex = 5;
            btnStartGame.Text = "Start";
            btnStartGame.UseVisualStyleBackColor = true;
            btnStartGame.Click += btnStartGame_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Left;
            btnCancel.Location = new Point(276, 400);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // cmbPlayer2
            // 
            cmbPlayer2.Anchor = AnchorStyles.None;
            cmbPlayer2.FormattingEnabled = true;
            cmbPlayer2.Location = new Point(334, 160);
            cmbPlayer2.Name = "cmbPlayer2";
            cmbPlayer2.Size = new Size(121, 23);
            cmbPlayer2.TabIndex = 2;
            cmbPlayer2.KeyDown += cmbPlayer2_KeyDown;
            // 
            // lblPlayer1Name
            // 
            lblPlayer1Name.Anchor = AnchorStyles.None;
            lblPlayer1Name.AutoSize = true;
            lblPlayer1Name.Location = new Point(370, 104);
            lblPlayer1Name.Name = "lblPlayer1Name";
            lblPlayer1Name.Size = new Size(48, 15);
            lblPlayer1Name.TabIndex = 1;
            lblPlayer1Name.Text = "Player 1";
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.None;
            label2.AutoSize = true;
            label2.Location = new Point(127, 104);
            label2.Name = "label2";
            label2.Size = new Size(48, 15);
            label2.TabIndex = 1;
            label2.Text = "Player 1";
            // 
            // AdvancedGameSetupForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(548, 465);
            Controls.Add(tableLayoutPanel1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "AdvancedGameSetupForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Start Advance";
            Load += AdvancedGameSetupForm_Load;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudTotalFrames).EndInit();
            grpFrameType.ResumeLayout(false);
            grpFrameType.PerformLayout();
            ResumeLayout(false);
        }

        private TableLayoutPanel tableLayoutPanel1;
        private Label lblGameFormat;
        private Label lblPlayer1Name;
        private Label lblPlayer2;
        private ComboBox cmbPlayer2;
        private NumericUpDown nudTotalFrames;
        private Label label1;
        private GroupBox grpFrameType;
        private RadioButton rb15Red;
        private RadioButton rb10Red;
        private RadioButton rb6Red;
        private Button btnStartGame;
        private Button btnCancel;
        private Label label2;
    }
}

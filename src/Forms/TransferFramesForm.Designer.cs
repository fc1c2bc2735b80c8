using System.Windows.Forms;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Forms
{
    partial class TransferFramesForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransferFramesForm));
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            lblFromPlayerBalance = new System.Windows.Forms.Label();
            lblToPlayerBalance = new System.Windows.Forms.Label();
            grpFrameType = new System.Windows.Forms.GroupBox();
            rb15Red = new System.Windows.Forms.RadioButton();
            rb10Red = new System.Windows.Forms.RadioButton();
            rb6Red = new System.Windows.Forms.RadioButton();
            nudAmount = new System.Windows.Forms.NumericUpDown();
            label3 = new System.Windows.Forms.Label();
            btnTransfer = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            cmbFromPlayer = new System.Windows.Forms.ComboBox();
            cmbToPlayer = new System.Windows.Forms.ComboBox();
            label4 = new System.Windows.Forms.Label();
            tableLayoutPanel1.SuspendLayout();
            grpFrameType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudAmount).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.954955F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45.045044F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45.045044F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.954955F));
            tableLayoutPanel1.Controls.Add(label1, 1, 2);
            tableLayoutPanel1.Controls.Add(label2, 2, 2);
            tableLayoutPanel1.Controls.Add(lblFromPlayerBalance, 1, 4);
            tableLayoutPanel1.Controls.Add(lblToPlayerBalance, 2, 4);
            tableLayoutPanel1.Controls.Add(grpFrameType, 1, 5);
            tableLayoutPanel1.Controls.Add(nudAmount, 2, 6);
            tableLayoutPanel1.Controls.Add(label3, 1, 6);
            tableLayoutPanel1.Controls.Add(btnTransfer, 1, 7);
            tableLayoutPanel1.Controls.Add(btnCancel, 2, 7);
            tableLayoutPanel1.Controls.Add(cmbFromPlayer, 1, 3);
            tableLayoutPanel1.Controls.Add(cmbToPlayer, 2, 3);
            tableLayoutPanel1.Controls.Add(label4, 1, 1);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 10;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.2695923F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 22.570534F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 13.5977335F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.631728F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(578, 435);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(121, 112);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(73, 15);
            label1.TabIndex = 0;
            label1.Text = "From Player:";
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.None;
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(385, 112);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(65, 15);
            label2.TabIndex = 0;
            label2.Text = "Transfer to:";
            // 
            // lblFromPlayerBalance
            // 
            lblFromPlayerBalance.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblFromPlayerBalance.AutoSize = true;
            lblFromPlayerBalance.Location = new System.Drawing.Point(112, 196);
            lblFromPlayerBalance.Name = "lblFromPlayerBalance";
            lblFromPlayerBalance.Size = new System.Drawing.Size(92, 15);
            lblFromPlayerBalance.TabIndex = 0;
            lblFromPlayerBalance.Text = "Player 1 Balance";
            // 
            // lblToPlayerBalance
            // 
            lblToPlayerBalance.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblToPlayerBalance.AutoSize = true;
            lblToPlayerBalance.Location = new System.Drawing.Point(372, 196);
            lblToPlayerBalance.Name = "lblToPlayerBalance";
            lblToPlayerBalance.Size = new System.Drawing.Size(92, 15);
            lblToPlayerBalance.TabIndex = 0;
            lblToPlayerBalance.Text = "Player 2 Balance";
            // 
            // grpFrameType
            // 
            grpFrameType.Anchor = System.Windows.Forms.AnchorStyles.None;
            tableLayoutPanel1.SetColumnSpan(grpFrameType, 2);
            grpFrameType.Controls.Add(rb15Red);
            grpFrameType.Controls.Add(rb10Red);
            grpFrameType.Controls.Add(rb6Red);
            grpFrameType.Location = new System.Drawing.Point(140, 219);
            grpFrameType.Name = "grpFrameType";
            grpFrameType.Size = new System.Drawing.Size(296, 81);
            grpFrameType.TabIndex = 1;
            grpFrameType.TabStop = false;
            grpFrameType.Text = "Number of Reds";
            // 
            // rb15Red
            // 
            rb15Red.AutoSize = true;
            rb15Red.Location = new System.Drawing.Point(214, 31);
            rb15Red.Name = "rb15Red";
            rb15Red.Size = new System.Drawing.Size(60, 19);
            rb15Red.TabIndex = 0;
            rb15Red.TabStop = true;
            rb15Red.Text = "15 Red";
            rb15Red.UseVisualStyleBackColor = true;
            // 
            // rb10Red
            // 
            rb10Red.AutoSize = true;
            rb10Red.Location = new System.Drawing.Point(115, 31);
            rb10Red.Name = "rb10Red";
            rb10Red.Size = new System.Drawing.Size(60, 19);
            rb10Red.TabIndex = 0;
            rb10Red.TabStop = true;
            rb10Red.Text = "10 Red";
            rb10Red.UseVisualStyleBackColor = true;
            // 
            // rb6Red
            // 
            rb6Red.AutoSize = true;
            rb6Red.Location = new System.Drawing.Point(22, 31);
            rb6Red.Name = "rb6Red";
            rb6Red.Size = new System.Drawing.Size(54, 19);
            rb6Red.TabIndex = 0;
            rb6Red.TabStop = true;
            rb6Red.Text = "6 Red";
            rb6Red.UseVisualStyleBackColor = true;
            // 
            // nudAmount
            // 
            nudAmount.Anchor = System.Windows.Forms.AnchorStyles.None;
            nudAmount.Location = new System.Drawing.Point(358, 317);
            nudAmount.Name = "nudAmount";
            nudAmount.Size = new System.Drawing.Size(120, 23);
            nudAmount.TabIndex = 2;
            nudAmount.KeyDown += nudAmount_KeyDown;
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.None;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(106, 321);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(103, 15);
            label3.TabIndex = 0;
            label3.Text = "Frames to Transfer";
            // 
            // btnTransfer
            // 
            btnTransfer.Anchor = System.Windows.Forms.AnchorStyles.Right;
            btnTransfer.Location = new System.Drawing.Point(210, 362);
            btnTransfer.Name = "btnTransfer";
            btnTransfer.Size = new System.Drawing.Size(75, 23);
            btnTransfer.TabIndex = 3;
            btnTransfer.Text = "Transfer";
            btnTransfer.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            btnCancel.Location = new System.Drawing.Point(291, 362);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // cmbFromPlayer
            // 
            cmbFromPlayer.Anchor = System.Windows.Forms.AnchorStyles.None;
            cmbFromPlayer.FormattingEnabled = true;
            cmbFromPlayer.Location = new System.Drawing.Point(97, 156);
            cmbFromPlayer.Name = "cmbFromPlayer";
            cmbFromPlayer.Size = new System.Drawing.Size(121, 23);
            cmbFromPlayer.TabIndex = 4;
            cmbFromPlayer.KeyDown += cmbFromPlayer_KeyDown;
            // 
            // cmbToPlayer
            // 
            cmbToPlayer.Anchor = System.Windows.Forms.AnchorStyles.None;
            cmbToPlayer.FormattingEnabled = true;
            cmbToPlayer.Location = new System.Drawing.Point(357, 156);
            cmbToPlayer.Name = "cmbToPlayer";
            cmbToPlayer.Size = new System.Drawing.Size(121, 23);
            cmbToPlayer.TabIndex = 4;
            cmbToPlayer.KeyDown += cmbToPlayer_KeyDown;
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.None;
            label4.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(label4, 2);
            label4.Location = new System.Drawing.Point(243, 64);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(89, 15);
            label4.TabIndex = 0;
            label4.Tag = "Header";
            label4.Text = "Transfer Frames";
            // 
            // TransferFramesForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(578, 435);
            Controls.Add(tableLayoutPanel1);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "TransferFramesForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Transfer Frames";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            grpFrameType.ResumeLayout(false);
            grpFrameType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudAmount).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblFromPlayerBalance;
        private System.Windows.Forms.Label lblToPlayerBalance;
        private System.Windows.Forms.GroupBox grpFrameType;
        private System.Windows.Forms.RadioButton rb6Red;
        private System.Windows.Forms.RadioButton rb15Red;
        private System.Windows.Forms.RadioButton rb10Red;
        private System.Windows.Forms.NumericUpDown nudAmount;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnTransfer;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox cmbFromPlayer;
        private System.Windows.Forms.ComboBox cmbToPlayer;
        private Label label4;
    }
}

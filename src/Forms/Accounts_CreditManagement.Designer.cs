namespace Snooker_Manager_POS.Forms
{
    partial class Accounts_CreditManagement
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Accounts_CreditManagement));
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            dgvTransactionHistory = new System.Windows.Forms.DataGridView();
            grpMemberInfo = new System.Windows.Forms.GroupBox();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            lblSelectedMemberName = new System.Windows.Forms.Label();
            lblCurrentBalance = new System.Windows.Forms.Label();
            lblFrames6Red = new System.Windows.Forms.Label();
            lblFrames10Red = new System.Windows.Forms.Label();
            lblFrames15Red = new System.Windows.Forms.Label();
            grpAddTransaction = new System.Windows.Forms.GroupBox();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            label4 = new System.Windows.Forms.Label();
            nudAmount = new System.Windows.Forms.NumericUpDown();
            btnWaiveBalance = new System.Windows.Forms.Button();
            txtDescription = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            rbCash = new System.Windows.Forms.RadioButton();
            rbBank = new System.Windows.Forms.RadioButton();
            btnPrintToday = new System.Windows.Forms.Button();
            tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            btnAddPayment = new System.Windows.Forms.Button();
            btnAddCredit = new System.Windows.Forms.Button();
            btnPrintAllCredits = new System.Windows.Forms.Button();
            btnExportCredits = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            txtSearchMember = new System.Windows.Forms.TextBox();
            btnSearch = new System.Windows.Forms.Button();
            lblFooter = new System.Windows.Forms.Label();
            tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvTransactionHistory).BeginInit();
            grpMemberInfo.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            grpAddTransaction.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudAmount).BeginInit();
            tableLayoutPanel4.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel1.Controls.Add(dgvTransactionHistory, 1, 1);
            tableLayoutPanel1.Controls.Add(grpMemberInfo, 0, 1);
            tableLayoutPanel1.Controls.Add(grpAddTransaction, 2, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel4, 0, 2);
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(txtSearchMember, 1, 0);
            tableLayoutPanel1.Controls.Add(btnSearch, 2, 0);
            tableLayoutPanel1.Controls.Add(lblFooter, 0, 4);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(63, 35);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 5;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 19.023136F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 80.97686F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 56F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(976, 519);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // dgvTransactionHistory
            // 
            dgvTransactionHistory.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvTransactionHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            dgvTransactionHistory.Location = new System.Drawing.Point(247, 83);
            dgvTransactionHistory.Name = "dgvTransactionHistory";
            dgvTransactionHistory.Size = new System.Drawing.Size(482, 336);
            dgvTransactionHistory.TabIndex = 0;
            // 
            // grpMemberInfo
            // 
            grpMemberInfo.Controls.Add(tableLayoutPanel2);
            grpMemberInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            grpMemberInfo.Location = new System.Drawing.Point(3, 83);
            grpMemberInfo.Name = "grpMemberInfo";
            grpMemberInfo.Size = new System.Drawing.Size(238, 336);
            grpMemberInfo.TabIndex = 1;
            grpMemberInfo.TabStop = false;
            grpMemberInfo.Text = "Member info";
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            tableLayoutPanel2.Controls.Add(label2, 0, 0);
            tableLayoutPanel2.Controls.Add(label3, 0, 1);
            tableLayoutPanel2.Controls.Add(lblSelectedMemberName, 1, 0);
            tableLayoutPanel2.Controls.Add(lblCurrentBalance, 1, 1);
            tableLayoutPanel2.Controls.Add(lblFrames6Red, 0, 2);
            tableLayoutPanel2.Controls.Add(lblFrames10Red, 0, 3);
            tableLayoutPanel2.Controls.Add(lblFrames15Red, 0, 4);
            tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            tableLayoutPanel2.Location = new System.Drawing.Point(3, 19);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 6;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.Size = new System.Drawing.Size(232, 209);
            tableLayoutPanel2.TabIndex = 0;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(55, 30);
            label2.TabIndex = 0;
            label2.Text = "Selected Member:";
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 30);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(51, 30);
            label3.TabIndex = 1;
            label3.Text = "Current Balance:";
            // 
            // lblSelectedMemberName
            // 
            lblSelectedMemberName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lblSelectedMemberName.AutoSize = true;
            lblSelectedMemberName.Location = new System.Drawing.Point(95, 7);
            lblSelectedMemberName.Name = "lblSelectedMemberName";
            lblSelectedMemberName.Size = new System.Drawing.Size(38, 15);
            lblSelectedMemberName.TabIndex = 2;
            lblSelectedMemberName.Text = "label6";
            // 
            // lblCurrentBalance
            // 
            lblCurrentBalance.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lblCurrentBalance.AutoSize = true;
            lblCurrentBalance.Location = new System.Drawing.Point(95, 37);
            lblCurrentBalance.Name = "lblCurrentBalance";
            lblCurrentBalance.Size = new System.Drawing.Size(38, 15);
            lblCurrentBalance.TabIndex = 3;
            lblCurrentBalance.Text = "label7";
            // 
            // lblFrames6Red
            // 
            lblFrames6Red.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lblFrames6Red.AutoSize = true;
            tableLayoutPanel2.SetColumnSpan(lblFrames6Red, 2);
            lblFrames6Red.Location = new System.Drawing.Point(3, 67);
            lblFrames6Red.Name = "lblFrames6Red";
            lblFrames6Red.Size = new System.Drawing.Size(36, 15);
            lblFrames6Red.TabIndex = 4;
            lblFrames6Red.Text = "6 Red";
            // 
            // lblFrames10Red
            // 
            lblFrames10Red.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lblFrames10Red.AutoSize = true;
            tableLayoutPanel2.SetColumnSpan(lblFrames10Red, 2);
            lblFrames10Red.Location = new System.Drawing.Point(3, 97);
            lblFrames10Red.Name = "lblFrames10Red";
            lblFrames10Red.Size = new System.Drawing.Size(42, 15);
            lblFrames10Red.TabIndex = 4;
            lblFrames10Red.Text = "10 Red";
            // 
            // lblFrames15Red
            // 
            lblFrames15Red.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lblFrames15Red.AutoSize = true;
            tableLayoutPanel2.SetColumnSpan(lblFrames15Red, 2);
            lblFrames15Red.Location = new System.Drawing.Point(3, 127);
            lblFrames15Red.Name = "lblFrames15Red";
            lblFrames15Red.Size = new System.Drawing.Size(42, 15);
            lblFrames15Red.TabIndex = 4;
            lblFrames15Red.Text = "15 Red";
            // 
            // grpAddTransaction
            // 
            grpAddTransaction.Controls.Add(tableLayoutPanel3);
            grpAddTransaction.Dock = System.Windows.Forms.DockStyle.Fill;
            grpAddTransaction.Location = new System.Drawing.Point(735, 83);
            grpAddTransaction.Name = "grpAddTransaction";
            grpAddTransaction.Size = new System.Drawing.Size(238, 336);
            grpAddTransaction.TabIndex = 2;
            grpAddTransaction.TabStop = false;
            grpAddTransaction.Text = "New Transaction";
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel3.Controls.Add(label4, 0, 0);
            tableLayoutPanel3.Controls.Add(nudAmount, 1, 0);
            tableLayoutPanel3.Controls.Add(btnWaiveBalance, 0, 5);
            tableLayoutPanel3.Controls.Add(txtDescription, 0, 3);
            tableLayoutPanel3.Controls.Add(label5, 0, 2);
            tableLayoutPanel3.Controls.Add(rbCash, 0, 1);
            tableLayoutPanel3.Controls.Add(rbBank, 1, 1);
            tableLayoutPanel3.Controls.Add(btnPrintToday, 0, 7);
            tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel3.Location = new System.Drawing.Point(3, 19);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 9;
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel3.Size = new System.Drawing.Size(232, 314);
            tableLayoutPanel3.TabIndex = 0;
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(3, 12);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(54, 15);
            label4.TabIndex = 0;
            label4.Text = "Amount:";
            // 
            // nudAmount
            // 
            nudAmount.Anchor = System.Windows.Forms.AnchorStyles.Left;
            nudAmount.Location = new System.Drawing.Point(119, 8);
            nudAmount.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            nudAmount.Name = "nudAmount";
            nudAmount.Size = new System.Drawing.Size(83, 23);
            nudAmount.TabIndex = 3;
            nudAmount.KeyDown += nudAmount_KeyDown;
            // 
            // btnWaiveBalance
            // 
            btnWaiveBalance.AutoSize = true;
            tableLayoutPanel3.SetColumnSpan(btnWaiveBalance, 2);
            btnWaiveBalance.Dock = System.Windows.Forms.DockStyle.Fill;
            btnWaiveBalance.Location = new System.Drawing.Point(3, 197);
            btnWaiveBalance.Name = "btnWaiveBalance";
            btnWaiveBalance.Size = new System.Drawing.Size(226, 34);
            btnWaiveBalance.TabIndex = 2;
            btnWaiveBalance.Text = "Waive Balance";
            btnWaiveBalance.UseVisualStyleBackColor = true;
            // 
            // txtDescription
            // 
            tableLayoutPanel3.SetColumnSpan(txtDescription, 2);
            txtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            txtDescription.Location = new System.Drawing.Point(3, 103);
            txtDescription.Name = "txtDescription";
            txtDescription.Size = new System.Drawing.Size(226, 23);
            txtDescription.TabIndex = 2;
            txtDescription.KeyDown += txtDescription_KeyDown;
            // 
            // label5
            // 
            label5.Anchor = System.Windows.Forms.AnchorStyles.None;
            label5.AutoSize = true;
            tableLayoutPanel3.SetColumnSpan(label5, 2);
            label5.Location = new System.Drawing.Point(82, 82);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(67, 15);
            label5.TabIndex = 1;
            label5.Text = "Description";
            // 
            // rbCash
            // 
            rbCash.Anchor = System.Windows.Forms.AnchorStyles.None;
            rbCash.AutoSize = true;
            rbCash.Checked = true;
            rbCash.Location = new System.Drawing.Point(32, 50);
            rbCash.Name = "rbCash";
            rbCash.Size = new System.Drawing.Size(51, 19);
            rbCash.TabIndex = 4;
            rbCash.TabStop = true;
            rbCash.Text = "Cash";
            rbCash.UseVisualStyleBackColor = true;
            // 
            // rbBank
            // 
            rbBank.Anchor = System.Windows.Forms.AnchorStyles.None;
            rbBank.AutoSize = true;
            rbBank.Location = new System.Drawing.Point(148, 50);
            rbBank.Name = "rbBank";
            rbBank.Size = new System.Drawing.Size(51, 19);
            rbBank.TabIndex = 4;
            rbBank.Text = "Bank";
            rbBank.UseVisualStyleBackColor = true;
            // 
            // btnPrintToday
            // 
            btnPrintToday.AutoSize = true;
            tableLayoutPanel3.SetColumnSpan(btnPrintToday, 2);
            btnPrintToday.Dock = System.Windows.Forms.DockStyle.Fill;
            btnPrintToday.Enabled = false;
            btnPrintToday.Location = new System.Drawing.Point(3, 257);
            btnPrintToday.Name = "btnPrintToday";
            btnPrintToday.Size = new System.Drawing.Size(226, 34);
            btnPrintToday.TabIndex = 3;
            btnPrintToday.Text = "Print Today";
            btnPrintToday.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 4;
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel4, 3);
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel4.Controls.Add(btnAddPayment, 2, 0);
            tableLayoutPanel4.Controls.Add(btnAddCredit, 1, 0);
            tableLayoutPanel4.Controls.Add(btnPrintAllCredits, 0, 0);
            tableLayoutPanel4.Controls.Add(btnExportCredits, 3, 0);
            tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel4.Location = new System.Drawing.Point(3, 425);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel4.Size = new System.Drawing.Size(970, 50);
            tableLayoutPanel4.TabIndex = 3;
            // 
            // btnAddPayment
            // 
            btnAddPayment.AutoSize = true;
            btnAddPayment.Dock = System.Windows.Forms.DockStyle.Left;
            btnAddPayment.Location = new System.Drawing.Point(487, 3);
            btnAddPayment.Name = "btnAddPayment";
            btnAddPayment.Size = new System.Drawing.Size(100, 44);
            btnAddPayment.TabIndex = 1;
            btnAddPayment.Text = "+ Add Payment";
            btnAddPayment.UseVisualStyleBackColor = true;
            // 
            // btnAddCredit
            // 
            btnAddCredit.AutoSize = true;
            btnAddCredit.Dock = System.Windows.Forms.DockStyle.Right;
            btnAddCredit.Location = new System.Drawing.Point(399, 3);
            btnAddCredit.Name = "btnAddCredit";
            btnAddCredit.Size = new System.Drawing.Size(82, 44);
            btnAddCredit.TabIndex = 0;
            btnAddCredit.Text = "- Add Credit";
            btnAddCredit.UseVisualStyleBackColor = true;
            // 
            // btnPrintAllCredits
            // 
            btnPrintAllCredits.AutoSize = true;
            btnPrintAllCredits.Dock = System.Windows.Forms.DockStyle.Left;
            btnPrintAllCredits.Name = "btnPrintAllCredits";
            btnPrintAllCredits.TabIndex = 2;
            btnPrintAllCredits.Text = "Print All Credits";
            btnPrintAllCredits.UseVisualStyleBackColor = true;
            // 
            // btnExportCredits
            // 
            btnExportCredits.AutoSize = true;
            btnExportCredits.Dock = System.Windows.Forms.DockStyle.Right;
            btnExportCredits.Name = "btnExportCredits";
            btnExportCredits.TabIndex = 3;
            btnExportCredits.Text = "Export Credits CSV";
            btnExportCredits.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(148, 32);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(93, 15);
            label1.TabIndex = 4;
            label1.Tag = "SubHeader";
            label1.Text = "Search Member:";
            // 
            // txtSearchMember
            // 
            txtSearchMember.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtSearchMember.Location = new System.Drawing.Point(247, 28);
            txtSearchMember.Name = "txtSearchMember";
            txtSearchMember.Size = new System.Drawing.Size(482, 23);
            txtSearchMember.TabIndex = 0;
            txtSearchMember.Enter += txtSearchMember_Enter;
            txtSearchMember.KeyDown += txtSearchMember_KeyDown;
            // 
            // btnSearch
            // 
            btnSearch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            btnSearch.Location = new System.Drawing.Point(735, 28);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new System.Drawing.Size(75, 23);
            btnSearch.TabIndex = 6;
            btnSearch.Text = "Find";
            btnSearch.UseVisualStyleBackColor = true;
            // 
            // lblFooter
            // 
            lblFooter.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblFooter.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(lblFooter, 3);
            lblFooter.Location = new System.Drawing.Point(469, 501);
            lblFooter.Name = "lblFooter";
            lblFooter.Size = new System.Drawing.Size(38, 15);
            lblFooter.TabIndex = 7;
            lblFooter.Text = "label6";
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.ColumnCount = 3;
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.5F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 89F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.5F));
            tableLayoutPanel5.Controls.Add(tableLayoutPanel1, 1, 1);
            tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel5.Location = new System.Drawing.Point(10, 10);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 3;
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.5F));
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 89F));
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.5F));
            tableLayoutPanel5.Size = new System.Drawing.Size(1104, 591);
            tableLayoutPanel5.TabIndex = 1;
            // 
            // Accounts_CreditManagement
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1124, 611);
            Controls.Add(tableLayoutPanel5);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "Accounts_CreditManagement";
            Padding = new System.Windows.Forms.Padding(10);
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Accounts";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            Load += PlayerCreditForm_Load;
            Shown += Accounts_CreditManagement_Shown;
            KeyDown += Accounts_CreditManagement_KeyDown;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgvTransactionHistory).EndInit();
            grpMemberInfo.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            grpAddTransaction.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudAmount).EndInit();
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            tableLayoutPanel5.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.DataGridView dgvTransactionHistory;
        private System.Windows.Forms.GroupBox grpMemberInfo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.GroupBox grpAddTransaction;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblSelectedMemberName;
        private System.Windows.Forms.Label lblCurrentBalance;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnAddCredit;
        private System.Windows.Forms.Button btnAddPayment;
        private System.Windows.Forms.Button btnPrintAllCredits;
        private System.Windows.Forms.Button btnExportCredits;
        private System.Windows.Forms.Button btnWaiveBalance;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.NumericUpDown nudAmount;
        private System.Windows.Forms.TextBox txtSearchMember;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Label lblFooter;
        private System.Windows.Forms.Label lblFrames6Red;
        private System.Windows.Forms.Label lblFrames10Red;
        private System.Windows.Forms.Label lblFrames15Red;
        private System.Windows.Forms.RadioButton rbCash;
        private System.Windows.Forms.RadioButton rbBank;
        private System.Windows.Forms.Button btnPrintToday;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
    }
}

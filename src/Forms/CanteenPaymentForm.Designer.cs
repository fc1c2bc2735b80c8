namespace Snooker_Manager_POS.Forms
{
    partial class CanteenPaymentForm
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
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            lblHeader = new System.Windows.Forms.Label();
            lblCustomer = new System.Windows.Forms.Label();
            lblTotal = new System.Windows.Forms.Label();
            lblDiscount = new System.Windows.Forms.Label();
            nudDiscount = new System.Windows.Forms.NumericUpDown();
            grpPaymentMethod = new System.Windows.Forms.GroupBox();
            flpPaymentMethod = new System.Windows.Forms.FlowLayoutPanel();
            rbCash = new System.Windows.Forms.RadioButton();
            rbBank = new System.Windows.Forms.RadioButton();
            rbSplit = new System.Windows.Forms.RadioButton();
            rbCredit = new System.Windows.Forms.RadioButton();
            lblCash = new System.Windows.Forms.Label();
            nudCash = new System.Windows.Forms.NumericUpDown();
            lblBank = new System.Windows.Forms.Label();
            nudBank = new System.Windows.Forms.NumericUpDown();
            chkReduceDebt = new System.Windows.Forms.CheckBox();
            btnPay = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            tableLayoutPanel1.SuspendLayout();
            grpPaymentMethod.SuspendLayout();
            flpPaymentMethod.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudDiscount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudCash).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudBank).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(lblHeader, 0, 0);
            tableLayoutPanel1.Controls.Add(lblCustomer, 0, 1);
            tableLayoutPanel1.Controls.Add(lblTotal, 0, 2);
            tableLayoutPanel1.Controls.Add(lblDiscount, 0, 3);
            tableLayoutPanel1.Controls.Add(nudDiscount, 1, 3);
            tableLayoutPanel1.Controls.Add(grpPaymentMethod, 0, 4);
            tableLayoutPanel1.Controls.Add(lblCash, 0, 5);
            tableLayoutPanel1.Controls.Add(nudCash, 1, 5);
            tableLayoutPanel1.Controls.Add(lblBank, 0, 6);
            tableLayoutPanel1.Controls.Add(nudBank, 1, 6);
            tableLayoutPanel1.Controls.Add(chkReduceDebt, 0, 7);
            tableLayoutPanel1.Controls.Add(btnPay, 0, 8);
            tableLayoutPanel1.Controls.Add(btnCancel, 1, 8);
            tableLayoutPanel1.SetColumnSpan(lblHeader, 2);
            tableLayoutPanel1.SetColumnSpan(lblCustomer, 2);
            tableLayoutPanel1.SetColumnSpan(lblTotal, 2);
            tableLayoutPanel1.SetColumnSpan(grpPaymentMethod, 2);
            tableLayoutPanel1.SetColumnSpan(chkReduceDebt, 2);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 9;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            // 
            // lblHeader
            // 
            lblHeader.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblHeader.AutoSize = true;
            lblHeader.Name = "lblHeader";
            lblHeader.Tag = "Header";
            lblHeader.Text = "Canteen Payment";
            // 
            // lblCustomer
            // 
            lblCustomer.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblCustomer.AutoSize = true;
            lblCustomer.Name = "lblCustomer";
            lblCustomer.Text = "Customer:";
            // 
            // lblTotal
            // 
            lblTotal.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblTotal.AutoSize = true;
            lblTotal.Name = "lblTotal";
            lblTotal.Tag = "SubHeader";
            lblTotal.Text = "Total:";
            // 
            // lblDiscount
            // 
            lblDiscount.Anchor = System.Windows.Forms.AnchorStyles.Right;
            lblDiscount.AutoSize = true;
            lblDiscount.Name = "lblDiscount";
            lblDiscount.Text = "Discount:";
            // 
            // nudDiscount
            // 
            nudDiscount.Anchor = System.Windows.Forms.AnchorStyles.Left;
            nudDiscount.DecimalPlaces = 2;
            nudDiscount.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            nudDiscount.Name = "nudDiscount";
            nudDiscount.Size = new System.Drawing.Size(120, 23);
            nudDiscount.TabIndex = 0;
            // 
            // grpPaymentMethod
            // 
            grpPaymentMethod.Controls.Add(flpPaymentMethod);
            grpPaymentMethod.Dock = System.Windows.Forms.DockStyle.Fill;
            grpPaymentMethod.Name = "grpPaymentMethod";
            grpPaymentMethod.TabIndex = 1;
            grpPaymentMethod.TabStop = false;
            grpPaymentMethod.Text = "Payment Method";
            // 
            // flpPaymentMethod
            // 
            flpPaymentMethod.Controls.Add(rbCash);
            flpPaymentMethod.Controls.Add(rbBank);
            flpPaymentMethod.Controls.Add(rbSplit);
            flpPaymentMethod.Controls.Add(rbCredit);
            flpPaymentMethod.Dock = System.Windows.Forms.DockStyle.Fill;
            flpPaymentMethod.Name = "flpPaymentMethod";
            // 
            // rbCash
            // 
            rbCash.AutoSize = true;
            rbCash.Checked = true;
            rbCash.Name = "rbCash";
            rbCash.TabIndex = 0;
            rbCash.Text = "Cash";
            // 
            // rbBank
            // 
            rbBank.AutoSize = true;
            rbBank.Name = "rbBank";
            rbBank.TabIndex = 1;
            rbBank.Text = "Bank";
            // 
            // rbSplit
            // 
            rbSplit.AutoSize = true;
            rbSplit.Name = "rbSplit";
            rbSplit.TabIndex = 2;
            rbSplit.Text = "Split";
            // 
            // rbCredit
            // 
            rbCredit.AutoSize = true;
            rbCredit.Name = "rbCredit";
            rbCredit.TabIndex = 3;
            rbCredit.Text = "Credit";
            // 
            // lblCash
            // 
            lblCash.Anchor = System.Windows.Forms.AnchorStyles.Right;
            lblCash.AutoSize = true;
            lblCash.Name = "lblCash";
            lblCash.Text = "Cash:";
            // 
            // nudCash
            // 
            nudCash.Anchor = System.Windows.Forms.AnchorStyles.Left;
            nudCash.DecimalPlaces = 2;
            nudCash.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            nudCash.Name = "nudCash";
            nudCash.Size = new System.Drawing.Size(120, 23);
            nudCash.TabIndex = 2;
            // 
            // lblBank
            // 
            lblBank.Anchor = System.Windows.Forms.AnchorStyles.Right;
            lblBank.AutoSize = true;
            lblBank.Name = "lblBank";
            lblBank.Text = "Bank:";
            // 
            // nudBank
            // 
            nudBank.Anchor = System.Windows.Forms.AnchorStyles.Left;
            nudBank.DecimalPlaces = 2;
            nudBank.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            nudBank.Name = "nudBank";
            nudBank.Size = new System.Drawing.Size(120, 23);
            nudBank.TabIndex = 3;
            // 
            // chkReduceDebt
            // 
            chkReduceDebt.Anchor = System.Windows.Forms.AnchorStyles.None;
            chkReduceDebt.AutoSize = true;
            chkReduceDebt.Name = "chkReduceDebt";
            chkReduceDebt.TabIndex = 4;
            chkReduceDebt.Text = "Use any overpayment to reduce the member's debt";
            // 
            // btnPay
            // 
            btnPay.Anchor = System.Windows.Forms.AnchorStyles.Right;
            btnPay.Name = "btnPay";
            btnPay.Size = new System.Drawing.Size(100, 30);
            btnPay.TabIndex = 5;
            btnPay.Text = "Pay";
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(100, 30);
            btnCancel.TabIndex = 6;
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // CanteenPaymentForm
            // 
            AcceptButton = btnPay;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(460, 480);
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CanteenPaymentForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Canteen Payment";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            grpPaymentMethod.ResumeLayout(false);
            flpPaymentMethod.ResumeLayout(false);
            flpPaymentMethod.PerformLayout();
            grpPaymentMethod.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudDiscount).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudCash).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudBank).EndInit();
            ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Label lblCustomer;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.Label lblDiscount;
        private System.Windows.Forms.NumericUpDown nudDiscount;
        private System.Windows.Forms.GroupBox grpPaymentMethod;
        private System.Windows.Forms.FlowLayoutPanel flpPaymentMethod;
        private System.Windows.Forms.RadioButton rbCash;
        private System.Windows.Forms.RadioButton rbBank;
        private System.Windows.Forms.RadioButton rbSplit;
        private System.Windows.Forms.RadioButton rbCredit;
        private System.Windows.Forms.Label lblCash;
        private System.Windows.Forms.NumericUpDown nudCash;
        private System.Windows.Forms.Label lblBank;
        private System.Windows.Forms.NumericUpDown nudBank;
        private System.Windows.Forms.CheckBox chkReduceDebt;
        private System.Windows.Forms.Button btnPay;
        private System.Windows.Forms.Button btnCancel;
    }
}

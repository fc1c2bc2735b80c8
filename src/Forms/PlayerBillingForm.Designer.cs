namespace Snooker_Manager_POS.Forms
{
    partial class PlayerBillingForm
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
            lblCanteenCost = new System.Windows.Forms.Label();
            lblTimePlayed = new System.Windows.Forms.Label();
            lblBillingPlayerName = new System.Windows.Forms.Label();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            lblTotalBill = new System.Windows.Forms.Label();
            lblFramesLost = new System.Windows.Forms.Label();
            lblFramesCost = new System.Windows.Forms.Label();
            lblAppliedDiscount = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            grpPaymentMethod = new System.Windows.Forms.GroupBox();
            rbBank = new System.Windows.Forms.RadioButton();
            rbSplit = new System.Windows.Forms.RadioButton();
            rbCash = new System.Windows.Forms.RadioButton();
            grpDiscount = new System.Windows.Forms.GroupBox();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            btnApplyDiscount = new System.Windows.Forms.Button();
            nudDiscount = new System.Windows.Forms.NumericUpDown();
            rbDiscountFlat = new System.Windows.Forms.RadioButton();
            rbDiscountPercent = new System.Windows.Forms.RadioButton();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            rbFramesDiscount = new System.Windows.Forms.RadioButton();
            rbCanteenDiscount = new System.Windows.Forms.RadioButton();
            tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            nudPaymentAmount = new System.Windows.Forms.NumericUpDown();
            label5 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            nudBank = new System.Windows.Forms.NumericUpDown();
            tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            btnFinalizePayment = new System.Windows.Forms.Button();
            btnPrint = new System.Windows.Forms.Button();
            btnBillDetails = new System.Windows.Forms.Button();
            tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            lblExtraCharges = new System.Windows.Forms.Label();
            nudExtraCharges = new System.Windows.Forms.NumericUpDown();
            lblExtraChargesReason = new System.Windows.Forms.Label();
            txtExtraChargesReason = new System.Windows.Forms.TextBox();
            tableLayoutPanel1.SuspendLayout();
            grpPaymentMethod.SuspendLayout();
            grpDiscount.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudDiscount).BeginInit();
            tableLayoutPanel3.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudPaymentAmount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudBank).BeginInit();
            tableLayoutPanel5.SuspendLayout();
            tableLayoutPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudExtraCharges).BeginInit();
            SuspendLayout();
            // 
            // lblCanteenCost
            // 
            lblCanteenCost.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblCanteenCost.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(lblCanteenCost, 2);
            lblCanteenCost.Location = new System.Drawing.Point(191, 140);
            lblCanteenCost.Name = "lblCanteenCost";
            lblCanteenCost.Size = new System.Drawing.Size(195, 15);
            lblCanteenCost.TabIndex = 3;
            lblCanteenCost.Text = "Canteen Cost: [Calculated Amount]";
            // 
            // lblTimePlayed
            // 
            lblTimePlayed.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblTimePlayed.AutoSize = true;
            lblTimePlayed.Location = new System.Drawing.Point(656, 50);
            lblTimePlayed.Name = "lblTimePlayed";
            lblTimePlayed.Size = new System.Drawing.Size(131, 15);
            lblTimePlayed.TabIndex = 1;
            lblTimePlayed.Tag = "SubHeader";
            lblTimePlayed.Text = "Time Played: [Duration]";
            // 
            // lblBillingPlayerName
            // 
            lblBillingPlayerName.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblBillingPlayerName.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(lblBillingPlayerName, 2);
            lblBillingPlayerName.Location = new System.Drawing.Point(219, 50);
            lblBillingPlayerName.Name = "lblBillingPlayerName";
            lblBillingPlayerName.Size = new System.Drawing.Size(139, 15);
            lblBillingPlayerName.TabIndex = 0;
            lblBillingPlayerName.Tag = "SubHeader";
            lblBillingPlayerName.Text = "Billing for: [Player Name]";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333336F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333336F));
            tableLayoutPanel1.Controls.Add(lblBillingPlayerName, 0, 1);
            tableLayoutPanel1.Controls.Add(lblTotalBill, 0, 5);
            tableLayoutPanel1.Controls.Add(lblCanteenCost, 0, 4);
            tableLayoutPanel1.Controls.Add(lblFramesLost, 0, 3);
            tableLayoutPanel1.Controls.Add(lblFramesCost, 1, 3);
            tableLayoutPanel1.Controls.Add(lblTimePlayed, 2, 1);
            tableLayoutPanel1.Controls.Add(lblAppliedDiscount, 0, 7);
            tableLayoutPanel1.Controls.Add(label1, 0, 11);
            tableLayoutPanel1.Controls.Add(label2, 1, 11);
            tableLayoutPanel1.Controls.Add(label3, 2, 11);
            tableLayoutPanel1.Controls.Add(label4, 1, 10);
            tableLayoutPanel1.Controls.Add(grpPaymentMethod, 0, 8);
            tableLayoutPanel1.Controls.Add(grpDiscount, 2, 4);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 2, 3);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel4, 0, 6);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel5, 0, 9);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel6, 2, 9);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 13;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.Size = new System.Drawing.Size(867, 507);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // lblTotalBill
            // 
            lblTotalBill.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblTotalBill.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(lblTotalBill, 2);
            lblTotalBill.Location = new System.Drawing.Point(227, 165);
            lblTotalBill.Name = "lblTotalBill";
            lblTotalBill.Size = new System.Drawing.Size(122, 15);
            lblTotalBill.TabIndex = 4;
            lblTotalBill.Text = "TOTAL BILL: [Amount]";
            // 
            // lblFramesLost
            // 
            lblFramesLost.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblFramesLost.AutoSize = true;
            lblFramesLost.Location = new System.Drawing.Point(103, 110);
            lblFramesLost.Name = "lblFramesLost";
            lblFramesLost.Size = new System.Drawing.Size(82, 15);
            lblFramesLost.TabIndex = 9;
            lblFramesLost.Text = "Frames Lost: 0";
            // 
            // lblFramesCost
            // 
            lblFramesCost.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblFramesCost.AutoSize = true;
            lblFramesCost.Location = new System.Drawing.Point(375, 110);
            lblFramesCost.Name = "lblFramesCost";
            lblFramesCost.Size = new System.Drawing.Size(114, 15);
            lblFramesCost.TabIndex = 10;
            lblFramesCost.Text = "Frames Cost: Rs 0.00";
            // 
            // lblAppliedDiscount
            // 
            lblAppliedDiscount.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblAppliedDiscount.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(lblAppliedDiscount, 2);
            lblAppliedDiscount.Location = new System.Drawing.Point(255, 225);
            lblAppliedDiscount.Name = "lblAppliedDiscount";
            lblAppliedDiscount.Size = new System.Drawing.Size(66, 15);
            lblAppliedDiscount.TabIndex = 3;
            lblAppliedDiscount.Text = "Discount: 0";
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(110, 435);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(67, 15);
            label1.TabIndex = 0;
            label1.Text = "Print Key: P";
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.None;
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(393, 435);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(79, 15);
            label2.TabIndex = 0;
            label2.Text = "Finalize: Enter";
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.None;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(677, 435);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(90, 15);
            label3.TabIndex = 0;
            label3.Text = "Discount Key: D";
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.None;
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(400, 395);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(65, 15);
            label4.TabIndex = 0;
            label4.Text = "Short Keys:";
            // 
            // grpPaymentMethod
            // 
            grpPaymentMethod.Anchor = System.Windows.Forms.AnchorStyles.None;
            tableLayoutPanel1.SetColumnSpan(grpPaymentMethod, 2);
            grpPaymentMethod.Controls.Add(rbBank);
            grpPaymentMethod.Controls.Add(rbSplit);
            grpPaymentMethod.Controls.Add(rbCash);
            grpPaymentMethod.Location = new System.Drawing.Point(140, 246);
            grpPaymentMethod.Name = "grpPaymentMethod";
            grpPaymentMethod.Size = new System.Drawing.Size(297, 54);
            grpPaymentMethod.TabIndex = 12;
            grpPaymentMethod.TabStop = false;
            grpPaymentMethod.Text = "Payment Method";
            // 
            // rbBank
            // 
            rbBank.AutoSize = true;
            rbBank.Location = new System.Drawing.Point(214, 18);
            rbBank.Name = "rbBank";
            rbBank.Size = new System.Drawing.Size(51, 19);
            rbBank.TabIndex = 0;
            rbBank.Text = "Bank";
            rbBank.UseVisualStyleBackColor = true;
            rbBank.CheckedChanged += rbBank_CheckedChanged;
            // 
            // rbSplit
            // 
            rbSplit.AutoSize = true;
            rbSplit.Location = new System.Drawing.Point(124, 18);
            rbSplit.Name = "rbSplit";
            rbSplit.Size = new System.Drawing.Size(48, 19);
            rbSplit.TabIndex = 0;
            rbSplit.Text = "Split";
            rbSplit.UseVisualStyleBackColor = true;
            rbSplit.CheckedChanged += rbSplit_CheckedChanged;
            // 
            // rbCash
            // 
            rbCash.AutoSize = true;
            rbCash.Checked = true;
            rbCash.Location = new System.Drawing.Point(31, 18);
            rbCash.Name = "rbCash";
            rbCash.Size = new System.Drawing.Size(51, 19);
            rbCash.TabIndex = 0;
            rbCash.TabStop = true;
            rbCash.Text = "Cash";
            rbCash.UseVisualStyleBackColor = true;
            rbCash.CheckedChanged += rbCash_CheckedChanged;
            // 
            // grpDiscount
            // 
            grpDiscount.Controls.Add(tableLayoutPanel2);
            grpDiscount.Dock = System.Windows.Forms.DockStyle.Fill;
            grpDiscount.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            grpDiscount.Location = new System.Drawing.Point(580, 136);
            grpDiscount.Name = "grpDiscount";
            tableLayoutPanel1.SetRowSpan(grpDiscount, 5);
            grpDiscount.Size = new System.Drawing.Size(284, 164);
            grpDiscount.TabIndex = 11;
            grpDiscount.TabStop = false;
            grpDiscount.Text = "Discount";
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel2.Controls.Add(btnApplyDiscount, 0, 3);
            tableLayoutPanel2.Controls.Add(nudDiscount, 0, 2);
            tableLayoutPanel2.Controls.Add(rbDiscountFlat, 0, 1);
            tableLayoutPanel2.Controls.Add(rbDiscountPercent, 1, 1);
            tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel2.Location = new System.Drawing.Point(3, 19);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 4;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel2.Size = new System.Drawing.Size(278, 142);
            tableLayoutPanel2.TabIndex = 0;
            // 
            // btnApplyDiscount
            // 
            btnApplyDiscount.Anchor = System.Windows.Forms.AnchorStyles.Top;
            btnApplyDiscount.AutoSize = true;
            tableLayoutPanel2.SetColumnSpan(btnApplyDiscount, 2);
            btnApplyDiscount.Location = new System.Drawing.Point(93, 98);
            btnApplyDiscount.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            btnApplyDiscount.Name = "btnApplyDiscount";
            btnApplyDiscount.Size = new System.Drawing.Size(98, 25);
            btnApplyDiscount.TabIndex = 8;
            btnApplyDiscount.Text = "Apply Discount";
            btnApplyDiscount.UseVisualStyleBackColor = true;
            // 
            // nudDiscount
            // 
            nudDiscount.Anchor = System.Windows.Forms.AnchorStyles.None;
            tableLayoutPanel2.SetColumnSpan(nudDiscount, 2);
            nudDiscount.DecimalPlaces = 2;
            nudDiscount.Location = new System.Drawing.Point(66, 63);
            nudDiscount.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            nudDiscount.Name = "nudDiscount";
            nudDiscount.Size = new System.Drawing.Size(145, 23);
            nudDiscount.TabIndex = 6;
            nudDiscount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            nudDiscount.Enter += nudDiscount_Enter;
            nudDiscount.KeyDown += nudDiscount_KeyDown;
            // 
            // rbDiscountFlat
            // 
            rbDiscountFlat.Anchor = System.Windows.Forms.AnchorStyles.None;
            rbDiscountFlat.AutoSize = true;
            rbDiscountFlat.Checked = true;
            rbDiscountFlat.Location = new System.Drawing.Point(47, 30);
            rbDiscountFlat.Name = "rbDiscountFlat";
            rbDiscountFlat.Size = new System.Drawing.Size(44, 19);
            rbDiscountFlat.TabIndex = 0;
            rbDiscountFlat.TabStop = true;
            rbDiscountFlat.Text = "Flat";
            rbDiscountFlat.UseVisualStyleBackColor = true;
            // 
            // rbDiscountPercent
            // 
            rbDiscountPercent.Anchor = System.Windows.Forms.AnchorStyles.Left;
            rbDiscountPercent.AutoSize = true;
            rbDiscountPercent.Location = new System.Drawing.Point(142, 30);
            rbDiscountPercent.Name = "rbDiscountPercent";
            rbDiscountPercent.Size = new System.Drawing.Size(35, 19);
            rbDiscountPercent.TabIndex = 1;
            rbDiscountPercent.Text = "%";
            rbDiscountPercent.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel3.Controls.Add(rbFramesDiscount, 0, 0);
            tableLayoutPanel3.Controls.Add(rbCanteenDiscount, 1, 0);
            tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel3.Location = new System.Drawing.Point(580, 106);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel3.Size = new System.Drawing.Size(284, 24);
            tableLayoutPanel3.TabIndex = 13;
            // 
            // rbFramesDiscount
            // 
            rbFramesDiscount.Anchor = System.Windows.Forms.AnchorStyles.None;
            rbFramesDiscount.AutoSize = true;
            rbFramesDiscount.Checked = true;
            rbFramesDiscount.Location = new System.Drawing.Point(39, 3);
            rbFramesDiscount.Name = "rbFramesDiscount";
            rbFramesDiscount.Size = new System.Drawing.Size(63, 18);
            rbFramesDiscount.TabIndex = 0;
            rbFramesDiscount.TabStop = true;
            rbFramesDiscount.Text = "Frames";
            rbFramesDiscount.UseVisualStyleBackColor = true;
            // 
            // rbCanteenDiscount
            // 
            rbCanteenDiscount.Anchor = System.Windows.Forms.AnchorStyles.Left;
            rbCanteenDiscount.AutoSize = true;
            rbCanteenDiscount.Location = new System.Drawing.Point(145, 3);
            rbCanteenDiscount.Name = "rbCanteenDiscount";
            rbCanteenDiscount.Size = new System.Drawing.Size(69, 18);
            rbCanteenDiscount.TabIndex = 1;
            rbCanteenDiscount.Text = "Canteen";
            rbCanteenDiscount.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 4;
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel4, 2);
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            tableLayoutPanel4.Controls.Add(nudPaymentAmount, 1, 0);
            tableLayoutPanel4.Controls.Add(label5, 0, 0);
            tableLayoutPanel4.Controls.Add(label6, 2, 0);
            tableLayoutPanel4.Controls.Add(nudBank, 3, 0);
            tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel4.Location = new System.Drawing.Point(3, 186);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel4.Size = new System.Drawing.Size(571, 34);
            tableLayoutPanel4.TabIndex = 14;
            // 
            // nudPaymentAmount
            // 
            nudPaymentAmount.DecimalPlaces = 2;
            nudPaymentAmount.Dock = System.Windows.Forms.DockStyle.Fill;
            nudPaymentAmount.Location = new System.Drawing.Point(88, 3);
            nudPaymentAmount.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            nudPaymentAmount.Minimum = new decimal(new int[] { 50, 0, 0, int.MinValue });
            nudPaymentAmount.Name = "nudPaymentAmount";
            nudPaymentAmount.Size = new System.Drawing.Size(193, 23);
            nudPaymentAmount.TabIndex = 5;
            nudPaymentAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            nudPaymentAmount.Enter += nudPaymentAmount_Enter;
            nudPaymentAmount.KeyDown += nudPaymentAmount_KeyDown;
            // 
            // label5
            // 
            label5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(46, 9);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(36, 15);
            label5.TabIndex = 9;
            label5.Text = "Cash:";
            // 
            // label6
            // 
            label6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(330, 9);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(36, 15);
            label6.TabIndex = 9;
            label6.Text = "Bank:";
            // 
            // nudBank
            // 
            nudBank.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            nudBank.DecimalPlaces = 2;
            nudBank.Enabled = false;
            nudBank.Location = new System.Drawing.Point(372, 5);
            nudBank.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            nudBank.Minimum = new decimal(new int[] { 50, 0, 0, int.MinValue });
            nudBank.Name = "nudBank";
            nudBank.Size = new System.Drawing.Size(196, 23);
            nudBank.TabIndex = 5;
            nudBank.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            nudBank.Enter += nudBank_Enter;
            nudBank.KeyDown += nudBank_KeyDown;
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.ColumnCount = 3;
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel5, 2);
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333332F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333332F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.333332F));
            tableLayoutPanel5.Controls.Add(btnFinalizePayment, 1, 0);
            tableLayoutPanel5.Controls.Add(btnPrint, 2, 0);
            tableLayoutPanel5.Controls.Add(btnBillDetails, 0, 0);
            tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel5.Location = new System.Drawing.Point(3, 306);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 1;
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel5.Size = new System.Drawing.Size(571, 74);
            tableLayoutPanel5.TabIndex = 15;
            // 
            // btnFinalizePayment
            // 
            btnFinalizePayment.Anchor = System.Windows.Forms.AnchorStyles.None;
            btnFinalizePayment.AutoSize = true;
            btnFinalizePayment.Location = new System.Drawing.Point(208, 17);
            btnFinalizePayment.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            btnFinalizePayment.Name = "btnFinalizePayment";
            btnFinalizePayment.Size = new System.Drawing.Size(160, 40);
            btnFinalizePayment.TabIndex = 7;
            btnFinalizePayment.Text = "Finalize";
            btnFinalizePayment.UseVisualStyleBackColor = true;
            btnFinalizePayment.Click += BtnFinalizePayment_Click;
            // 
            // btnPrint
            // 
            btnPrint.Anchor = System.Windows.Forms.AnchorStyles.None;
            btnPrint.AutoSize = true;
            btnPrint.Location = new System.Drawing.Point(399, 17);
            btnPrint.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            btnPrint.Name = "btnPrint";
            btnPrint.Size = new System.Drawing.Size(160, 40);
            btnPrint.TabIndex = 8;
            btnPrint.Text = "Print";
            btnPrint.UseVisualStyleBackColor = true;
            btnPrint.Click += btnPrint_Click;
            // 
            // btnBillDetails
            // 
            btnBillDetails.Anchor = System.Windows.Forms.AnchorStyles.None;
            btnBillDetails.AutoSize = true;
            btnBillDetails.Location = new System.Drawing.Point(18, 17);
            btnBillDetails.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            btnBillDetails.Name = "btnBillDetails";
            btnBillDetails.Size = new System.Drawing.Size(160, 40);
            btnBillDetails.TabIndex = 9;
            btnBillDetails.Text = "Bill Details";
            btnBillDetails.UseVisualStyleBackColor = true;
            btnBillDetails.Click += btnBillDetails_Click;
            // 
            // tableLayoutPanel6
            // 
            tableLayoutPanel6.ColumnCount = 2;
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel6.Controls.Add(lblExtraCharges, 0, 0);
            tableLayoutPanel6.Controls.Add(nudExtraCharges, 0, 1);
            tableLayoutPanel6.Controls.Add(lblExtraChargesReason, 1, 0);
            tableLayoutPanel6.Controls.Add(txtExtraChargesReason, 1, 1);
            tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel6.Location = new System.Drawing.Point(580, 306);
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            tableLayoutPanel6.RowCount = 2;
            tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel6.Size = new System.Drawing.Size(284, 74);
            tableLayoutPanel6.TabIndex = 16;
            // 
            // lblExtraCharges
            // 
            lblExtraCharges.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lblExtraCharges.AutoSize = true;
            lblExtraCharges.Location = new System.Drawing.Point(3, 11);
            lblExtraCharges.Name = "lblExtraCharges";
            lblExtraCharges.Size = new System.Drawing.Size(82, 15);
            lblExtraCharges.TabIndex = 1;
            lblExtraCharges.Tag = "SubHeader";
            lblExtraCharges.Text = "Extra Charges:";
            // 
            // nudExtraCharges
            // 
            nudExtraCharges.Cursor = System.Windows.Forms.Cursors.IBeam;
            nudExtraCharges.DecimalPlaces = 2;
            nudExtraCharges.Dock = System.Windows.Forms.DockStyle.Fill;
            nudExtraCharges.Location = new System.Drawing.Point(3, 40);
            nudExtraCharges.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            nudExtraCharges.Minimum = new decimal(new int[] { 50, 0, 0, int.MinValue });
            nudExtraCharges.Name = "nudExtraCharges";
            nudExtraCharges.Size = new System.Drawing.Size(136, 23);
            nudExtraCharges.TabIndex = 5;
            nudExtraCharges.ValueChanged += NudExtraCharges_ValueChanged;
            // 
            // lblExtraChargesReason
            // 
            lblExtraChargesReason.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lblExtraChargesReason.AutoSize = true;
            lblExtraChargesReason.Location = new System.Drawing.Point(145, 11);
            lblExtraChargesReason.Name = "lblExtraChargesReason";
            lblExtraChargesReason.Size = new System.Drawing.Size(48, 15);
            lblExtraChargesReason.TabIndex = 1;
            lblExtraChargesReason.Tag = "SubHeader";
            lblExtraChargesReason.Text = "Reason:";
            // 
            // txtExtraChargesReason
            // 
            txtExtraChargesReason.Dock = System.Windows.Forms.DockStyle.Fill;
            txtExtraChargesReason.Location = new System.Drawing.Point(145, 40);
            txtExtraChargesReason.Name = "txtExtraChargesReason";
            txtExtraChargesReason.Size = new System.Drawing.Size(136, 23);
            txtExtraChargesReason.TabIndex = 6;
            // 
            // PlayerBillingForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(887, 527);
            Controls.Add(tableLayoutPanel1);
            Name = "PlayerBillingForm";
            Padding = new System.Windows.Forms.Padding(10);
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Player Bill";
            Load += PlayerBillingForm_Load;
            Shown += PlayerBillingForm_Shown;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            grpPaymentMethod.ResumeLayout(false);
            grpPaymentMethod.PerformLayout();
            grpDiscount.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudDiscount).EndInit();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudPaymentAmount).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudBank).EndInit();
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            tableLayoutPanel6.ResumeLayout(false);
            tableLayoutPanel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudExtraCharges).EndInit();
            ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblCanteenCost;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblBillingPlayerName;
        private System.Windows.Forms.Label lblTimePlayed;
        private System.Windows.Forms.Label lblTotalBill;
        private System.Windows.Forms.NumericUpDown nudPaymentAmount;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Label lblFramesLost;
        private System.Windows.Forms.Label lblFramesCost;
        private System.Windows.Forms.GroupBox grpDiscount;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button btnApplyDiscount;
        private System.Windows.Forms.NumericUpDown nudDiscount;
        private System.Windows.Forms.RadioButton rbDiscountPercent;
        private System.Windows.Forms.RadioButton rbDiscountFlat;
        private System.Windows.Forms.Button btnFinalizePayment;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblAppliedDiscount;
        private System.Windows.Forms.RadioButton rbFramesDiscount;
        private System.Windows.Forms.RadioButton rbCanteenDiscount;
        private System.Windows.Forms.GroupBox grpPaymentMethod;
        private System.Windows.Forms.RadioButton rbBank;
        private System.Windows.Forms.RadioButton rbSplit;
        private System.Windows.Forms.RadioButton rbCash;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudBank;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.Button btnBillDetails;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.Label lblExtraCharges;
        private System.Windows.Forms.NumericUpDown nudExtraCharges;
        private System.Windows.Forms.Label lblExtraChargesReason;
        private System.Windows.Forms.TextBox txtExtraChargesReason;
    }
}

namespace Snooker_Manager_POS.Forms
{
    partial class EndOfDayForm
    {
        private System.ComponentModel.IContainer? components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EndOfDayForm));
            lblStartTime = new Label();
            lblEndTime = new Label();
            lblTotalFramesSales = new Label();
            lblTotalCanteenSales = new Label();
            lblTotalDiscount = new Label();
            lblTotalCashIn = new Label();
            lblTotalCashOut = new Label();
            lblBankBalance = new Label();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            label6 = new Label();
            label7 = new Label();
            lblCashInHand = new Label();
            label9 = new Label();
            lblBankIn = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel5 = new TableLayoutPanel();
            tableLayoutPanel4 = new TableLayoutPanel();
            tableLayoutPanel3 = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            tableLayoutPanel8 = new TableLayoutPanel();
            tableLayoutPanel9 = new TableLayoutPanel();
            label8 = new Label();
            lblTotalSales = new Label();
            tableLayoutPanel6 = new TableLayoutPanel();
            lblBankOut = new Label();
            label10 = new Label();
            tableLayoutPanel7 = new TableLayoutPanel();
            tableLayoutPanel10 = new TableLayoutPanel();
            label11 = new Label();
            lblCreditIssued = new Label();
            tableLayoutPanel11 = new TableLayoutPanel();
            label13 = new Label();
            lblPaymentsReceived = new Label();
            btnExport = new Button();
            btnBackup = new Button();
            btnViewCreditDetails = new Button();
            btnEndShift = new Button();
            btnPrint = new Button();
            btnCloseDay = new Button();
            tableLayoutPanel12 = new TableLayoutPanel();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            tableLayoutPanel8.SuspendLayout();
            tableLayoutPanel9.SuspendLayout();
            tableLayoutPanel6.SuspendLayout();
            tableLayoutPanel7.SuspendLayout();
            tableLayoutPanel10.SuspendLayout();
            tableLayoutPanel11.SuspendLayout();
            tableLayoutPanel12.SuspendLayout();
            SuspendLayout();
            // 
            // lblStartTime
            // 
            lblStartTime.Anchor = AnchorStyles.Left;
            lblStartTime.AutoSize = true;
            lblStartTime.Location = new Point(195, 16);
            lblStartTime.Margin = new Padding(4, 0, 4, 0);
            lblStartTime.Name = "lblStartTime";
            lblStartTime.Size = new Size(16, 15);
            lblStartTime.TabIndex = 0;
            lblStartTime.Text = "st";
            // 
            // lblEndTime
            // 
            lblEndTime.Anchor = AnchorStyles.Left;
            lblEndTime.AutoSize = true;
            lblEndTime.Location = new Point(195, 16);
            lblEndTime.Margin = new Padding(4, 0, 4, 0);
            lblEndTime.Name = "lblEndTime";
            lblEndTime.Size = new Size(17, 15);
            lblEndTime.TabIndex = 1;
            lblEndTime.Text = "et";
            // 
            // lblTotalFramesSales
            // 
            lblTotalFramesSales.Anchor = AnchorStyles.Left;
            lblTotalFramesSales.AutoSize = true;
            lblTotalFramesSales.Location = new Point(195, 15);
            lblTotalFramesSales.Margin = new Padding(4, 0, 4, 0);
            lblTotalFramesSales.Name = "lblTotalFramesSales";
            lblTotalFramesSales.Size = new Size(16, 15);
            lblTotalFramesSales.TabIndex = 2;
            lblTotalFramesSales.Text = "fs";
            // 
            // lblTotalCanteenSales
            // 
            lblTotalCanteenSales.Anchor = AnchorStyles.Left;
            lblTotalCanteenSales.AutoSize = true;
            lblTotalCanteenSales.Location = new Point(195, 15);
            lblTotalCanteenSales.Margin = new Padding(4, 0, 4, 0);
            lblTotalCanteenSales.Name = "lblTotalCanteenSales";
            lblTotalCanteenSales.Size = new Size(18, 15);
            lblTotalCanteenSales.TabIndex = 3;
            lblTotalCanteenSales.Text = "cs";
            // 
            // lblTotalDiscount
            // 
            lblTotalDiscount.Anchor = AnchorStyles.Left;
            lblTotalDiscount.AutoSize = true;
            lblTotalDiscount.Location = new Point(195, 29);
            lblTotalDiscount.Margin = new Padding(4, 0, 4, 0);
            lblTotalDiscount.Name = "lblTotalDiscount";
            lblTotalDiscount.Size = new Size(14, 15);
            lblTotalDiscount.TabIndex = 4;
            lblTotalDiscount.Tag = "SubHeader";
            lblTotalDiscount.Text = "d";
            // 
            // lblTotalCashIn
            // 
            lblTotalCashIn.Anchor = AnchorStyles.Left;
            lblTotalCashIn.AutoSize = true;
            lblTotalCashIn.Location = new Point(195, 16);
            lblTotalCashIn.Margin = new Padding(4, 0, 4, 0);
            lblTotalCashIn.Name = "lblTotalCashIn";
            lblTotalCashIn.Size = new Size(16, 15);
            lblTotalCashIn.TabIndex = 5;
            lblTotalCashIn.Text = "ci";
            // 
            // lblTotalCashOut
            // 
            lblTotalCashOut.Anchor = AnchorStyles.Left;
            lblTotalCashOut.AutoSize = true;
            lblTotalCashOut.Location = new Point(195, 63);
            lblTotalCashOut.Margin = new Padding(4, 0, 4, 0);
            lblTotalCashOut.Name = "lblTotalCashOut";
            lblTotalCashOut.Size = new Size(20, 15);
            lblTotalCashOut.TabIndex = 6;
            lblTotalCashOut.Text = "co";
            // 
            // lblBankBalance
            // 
            lblBankBalance.Anchor = AnchorStyles.None;
            lblBankBalance.AutoSize = true;
            lblBankBalance.Location = new Point(592, 425);
            lblBankBalance.Margin = new Padding(4, 0, 4, 0);
            lblBankBalance.Name = "lblBankBalance";
            lblBankBalance.Size = new Size(75, 15);
            lblBankBalance.TabIndex = 7;
            lblBankBalance.Tag = "Header";
            lblBankBalance.Text = "Cash In Bank";
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.None;
            label1.AutoSize = true;
            label1.Location = new Point(64, 16);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(63, 15);
            label1.TabIndex = 8;
            label1.Tag = "SubHeader";
            label1.Text = "Start Time:";
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.None;
            label2.AutoSize = true;
            label2.Location = new Point(66, 16);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(59, 15);
            label2.TabIndex = 9;
            label2.Tag = "SubHeader";
            label2.Text = "End Time:";
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.None;
            label3.AutoSize = true;
            label3.Location = new Point(57, 15);
            label3.Margin = new Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new Size(77, 15);
            label3.TabIndex = 10;
            label3.Tag = "SubHeader";
            label3.Text = "Frames Sales:";
            // 
            // label4
            // 
            label4.Anchor = AnchorStyles.None;
            label4.AutoSize = true;
            label4.Location = new Point(54, 15);
            label4.Margin = new Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new Size(83, 15);
            label4.TabIndex = 11;
            label4.Tag = "SubHeader";
            label4.Text = "Canteen Sales:";
            // 
            // label5
            // 
            label5.Anchor = AnchorStyles.None;
            label5.AutoSize = true;
            label5.Location = new Point(53, 29);
            label5.Margin = new Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new Size(85, 15);
            label5.TabIndex = 12;
            label5.Tag = "SubHeader";
            label5.Text = "Total Discount:";
            // 
            // label6
            // 
            label6.Anchor = AnchorStyles.None;
            label6.AutoSize = true;
            label6.Location = new Point(57, 16);
            label6.Margin = new Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.Size = new Size(77, 15);
            label6.TabIndex = 13;
            label6.Tag = "SubHeader";
            label6.Text = "Total Cash In:";
            // 
            // label7
            // 
            label7.Anchor = AnchorStyles.None;
            label7.AutoSize = true;
            label7.Location = new Point(52, 63);
            label7.Margin = new Padding(4, 0, 4, 0);
            label7.Name = "label7";
            label7.Size = new Size(87, 15);
            label7.TabIndex = 14;
            label7.Tag = "SubHeader";
            label7.Text = "Total Cash Out:";
            // 
            // lblCashInHand
            // 
            lblCashInHand.Anchor = AnchorStyles.None;
            lblCashInHand.AutoSize = true;
            lblCashInHand.Location = new Point(203, 425);
            lblCashInHand.Margin = new Padding(4, 0, 4, 0);
            lblCashInHand.Name = "lblCashInHand";
            lblCashInHand.Size = new Size(78, 15);
            lblCashInHand.TabIndex = 15;
            lblCashInHand.Tag = "Header";
            lblCashInHand.Text = "Cash In Hand";
            // 
            // label9
            // 
            label9.Anchor = AnchorStyles.None;
            label9.AutoSize = true;
            label9.Location = new Point(71, 16);
            label9.Margin = new Padding(4, 0, 4, 0);
            label9.Name = "label9";
            label9.Size = new Size(49, 15);
            label9.TabIndex = 13;
            label9.Tag = "SubHeader";
            label9.Text = "Bank In:";
            // 
            // lblBankIn
            // 
            lblBankIn.Anchor = AnchorStyles.Left;
            lblBankIn.AutoSize = true;
            lblBankIn.Location = new Point(195, 16);
            lblBankIn.Margin = new Padding(4, 0, 4, 0);
            lblBankIn.Name = "lblBankIn";
            lblBankIn.Size = new Size(17, 15);
            lblBankIn.TabIndex = 5;
            lblBankIn.Text = "bi";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 5.546151F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 44.45385F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 44.45385F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 5.546151F));
            tableLayoutPanel1.Controls.Add(tableLayoutPanel5, 2, 2);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel4, 1, 2);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 2, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 1, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel8, 1, 3);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel9, 2, 3);
            tableLayoutPanel1.Controls.Add(lblCashInHand, 1, 7);
            tableLayoutPanel1.Controls.Add(lblBankBalance, 2, 7);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel6, 1, 5);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel7, 2, 5);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel10, 1, 4);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel11, 2, 4);
            tableLayoutPanel1.Dock = DockStyle.Top;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 8;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 5.511022F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 11.638955F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 11.163896F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 17.339668F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 15.43943F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 21.615202F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 4.513064F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 12.826603F));
            tableLayoutPanel1.Size = new Size(875, 465);
            tableLayoutPanel1.TabIndex = 17;
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.ColumnCount = 2;
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel5.Controls.Add(lblTotalCanteenSales, 1, 0);
            tableLayoutPanel5.Controls.Add(label4, 0, 0);
            tableLayoutPanel5.Dock = DockStyle.Fill;
            tableLayoutPanel5.Location = new Point(439, 82);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 1;
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel5.Size = new Size(382, 45);
            tableLayoutPanel5.TabIndex = 1;
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 2;
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.Controls.Add(lblTotalFramesSales, 1, 0);
            tableLayoutPanel4.Controls.Add(label3, 0, 0);
            tableLayoutPanel4.Dock = DockStyle.Fill;
            tableLayoutPanel4.Location = new Point(51, 82);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.Size = new Size(382, 45);
            tableLayoutPanel4.TabIndex = 1;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.Controls.Add(lblEndTime, 1, 0);
            tableLayoutPanel3.Controls.Add(label2, 0, 0);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new Point(439, 28);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.Size = new Size(382, 48);
            tableLayoutPanel3.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.Controls.Add(lblStartTime, 1, 0);
            tableLayoutPanel2.Controls.Add(label1, 0, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(51, 28);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.Size = new Size(382, 48);
            tableLayoutPanel2.TabIndex = 0;
            // 
            // tableLayoutPanel8
            // 
            tableLayoutPanel8.ColumnCount = 2;
            tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel8.Controls.Add(label5, 0, 0);
            tableLayoutPanel8.Controls.Add(lblTotalDiscount, 1, 0);
            tableLayoutPanel8.Dock = DockStyle.Fill;
            tableLayoutPanel8.Location = new Point(51, 133);
            tableLayoutPanel8.Name = "tableLayoutPanel8";
            tableLayoutPanel8.RowCount = 1;
            tableLayoutPanel8.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel8.Size = new Size(382, 74);
            tableLayoutPanel8.TabIndex = 1;
            // 
            // tableLayoutPanel9
            // 
            tableLayoutPanel9.ColumnCount = 2;
            tableLayoutPanel9.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel9.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel9.Controls.Add(label8, 0, 0);
            tableLayoutPanel9.Controls.Add(lblTotalSales, 1, 0);
            tableLayoutPanel9.Dock = DockStyle.Fill;
            tableLayoutPanel9.Location = new Point(439, 133);
            tableLayoutPanel9.Name = "tableLayoutPanel9";
            tableLayoutPanel9.RowCount = 1;
            tableLayoutPanel9.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel9.Size = new Size(382, 74);
            tableLayoutPanel9.TabIndex = 1;
            // 
            // label8
            // 
            label8.Anchor = AnchorStyles.None;
            label8.AutoSize = true;
            label8.Location = new Point(66, 29);
            label8.Margin = new Padding(4, 0, 4, 0);
            label8.Name = "label8";
            label8.Size = new Size(59, 15);
            label8.TabIndex = 12;
            label8.Tag = "SubHeader";
            label8.Text = "Total Sale:";
            // 
            // lblTotalSales
            // 
            lblTotalSales.Anchor = AnchorStyles.Left;
            lblTotalSales.AutoSize = true;
            lblTotalSales.Location = new Point(195, 29);
            lblTotalSales.Margin = new Padding(4, 0, 4, 0);
            lblTotalSales.Name = "lblTotalSales";
            lblTotalSales.Size = new Size(16, 15);
            lblTotalSales.TabIndex = 4;
            lblTotalSales.Tag = "SubHeader";
            lblTotalSales.Text = "ts";
            // 
            // tableLayoutPanel6
            // 
            tableLayoutPanel6.ColumnCount = 2;
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel6.Controls.Add(lblBankOut, 1, 1);
            tableLayoutPanel6.Controls.Add(label10, 0, 1);
            tableLayoutPanel6.Controls.Add(label9, 0, 0);
            tableLayoutPanel6.Controls.Add(lblBankIn, 1, 0);
            tableLayoutPanel6.Dock = DockStyle.Fill;
            tableLayoutPanel6.Location = new Point(51, 284);
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            tableLayoutPanel6.RowCount = 2;
            tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel6.Size = new Size(382, 94);
            tableLayoutPanel6.TabIndex = 13;
            // 
            // lblBankOut
            // 
            lblBankOut.Anchor = AnchorStyles.Left;
            lblBankOut.AutoSize = true;
            lblBankOut.Location = new Point(195, 63);
            lblBankOut.Margin = new Padding(4, 0, 4, 0);
            lblBankOut.Name = "lblBankOut";
            lblBankOut.Size = new Size(21, 15);
            lblBankOut.TabIndex = 5;
            lblBankOut.Text = "bo";
            // 
            // label10
            // 
            label10.Anchor = AnchorStyles.None;
            label10.AutoSize = true;
            label10.Location = new Point(66, 63);
            label10.Margin = new Padding(4, 0, 4, 0);
            label10.Name = "label10";
            label10.Size = new Size(59, 15);
            label10.TabIndex = 13;
            label10.Tag = "SubHeader";
            label10.Text = "Bank Out:";
            // 
            // tableLayoutPanel7
            // 
            tableLayoutPanel7.ColumnCount = 2;
            tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel7.Controls.Add(lblTotalCashIn, 1, 0);
            tableLayoutPanel7.Controls.Add(label6, 0, 0);
            tableLayoutPanel7.Controls.Add(lblTotalCashOut, 1, 1);
            tableLayoutPanel7.Controls.Add(label7, 0, 1);
            tableLayoutPanel7.Dock = DockStyle.Fill;
            tableLayoutPanel7.Location = new Point(439, 284);
            tableLayoutPanel7.Name = "tableLayoutPanel7";
            tableLayoutPanel7.RowCount = 2;
            tableLayoutPanel7.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel7.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel7.Size = new Size(382, 94);
            tableLayoutPanel7.TabIndex = 13;
            // 
            // tableLayoutPanel10
            // 
            tableLayoutPanel10.ColumnCount = 2;
            tableLayoutPanel10.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel10.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel10.Controls.Add(label11, 0, 0);
            tableLayoutPanel10.Controls.Add(lblCreditIssued, 1, 0);
            tableLayoutPanel10.Dock = DockStyle.Fill;
            tableLayoutPanel10.Location = new Point(51, 213);
            tableLayoutPanel10.Name = "tableLayoutPanel10";
            tableLayoutPanel10.RowCount = 1;
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel10.Size = new Size(382, 65);
            tableLayoutPanel10.TabIndex = 1;
            // 
            // label11
            // 
            label11.Anchor = AnchorStyles.None;
            label11.AutoSize = true;
            label11.Location = new Point(39, 25);
            label11.Margin = new Padding(4, 0, 4, 0);
            label11.Name = "label11";
            label11.Size = new Size(112, 15);
            label11.TabIndex = 12;
            label11.Tag = "SubHeader";
            label11.Text = "Credit Issued Today:";
            // 
            // lblCreditIssued
            // 
            lblCreditIssued.Anchor = AnchorStyles.Left;
            lblCreditIssued.AutoSize = true;
            lblCreditIssued.Location = new Point(195, 25);
            lblCreditIssued.Margin = new Padding(4, 0, 4, 0);
            lblCreditIssued.Name = "lblCreditIssued";
            lblCreditIssued.Size = new Size(20, 15);
            lblCreditIssued.TabIndex = 4;
            lblCreditIssued.Tag = "SubHeader";
            lblCreditIssued.Text = "cit";
            // 
            // tableLayoutPanel11
            // 
            tableLayoutPanel11.ColumnCount = 2;
            tableLayoutPanel11.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel11.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel11.Controls.Add(label13, 0, 0);
            tableLayoutPanel11.Controls.Add(lblPaymentsReceived, 1, 0);
            tableLayoutPanel11.Dock = DockStyle.Fill;
            tableLayoutPanel11.Location = new Point(439, 213);
            tableLayoutPanel11.Name = "tableLayoutPanel11";
            tableLayoutPanel11.RowCount = 1;
            tableLayoutPanel11.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel11.Size = new Size(382, 65);
            tableLayoutPanel11.TabIndex = 1;
            // 
            // label13
            // 
            label13.Anchor = AnchorStyles.None;
            label13.AutoSize = true;
            label13.Location = new Point(5, 25);
            label13.Margin = new Padding(4, 0, 4, 0);
            label13.Name = "label13";
            label13.Size = new Size(181, 15);
            label13.TabIndex = 12;
            label13.Tag = "SubHeader";
            label13.Text = "Credit Payments Received Today:";
            // 
            // lblPaymentsReceived
            // 
            lblPaymentsReceived.Anchor = AnchorStyles.Left;
            lblPaymentsReceived.Location = new Point(194, 21);
            lblPaymentsReceived.Name = "lblPaymentsReceived";
            lblPaymentsReceived.Size = new Size(100, 23);
            lblPaymentsReceived.TabIndex = 13;
            lblPaymentsReceived.Text = "cprt";
            // 
            // btnExport
            // 
            btnExport.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            btnExport.BackColor = Color.SteelBlue;
            btnExport.FlatAppearance.BorderSize = 0;
            btnExport.FlatStyle = FlatStyle.Flat;
            btnExport.ForeColor = Color.White;
            btnExport.Location = new Point(51, 5);
            btnExport.Name = "btnExport";
            btnExport.Size = new Size(383, 40);
            btnExport.TabIndex = 18;
            btnExport.Text = "Export CSV";
            btnExport.UseVisualStyleBackColor = false;
            // 
            // btnBackup
            // 
            btnBackup.BackColor = Color.SeaGreen;
            btnBackup.Dock = DockStyle.Bottom;
            btnBackup.FlatAppearance.BorderSize = 0;
            btnBackup.FlatStyle = FlatStyle.Flat;
            btnBackup.ForeColor = Color.White;
            btnBackup.Location = new Point(0, 571);
            btnBackup.Name = "btnBackup";
            btnBackup.Size = new Size(875, 35);
            btnBackup.TabIndex = 22;
            btnBackup.Text = "Backup Now";
            btnBackup.UseVisualStyleBackColor = false;
            // 
            // btnViewCreditDetails
            // 
            btnViewCreditDetails.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            btnViewCreditDetails.BackColor = Color.SteelBlue;
            btnViewCreditDetails.FlatAppearance.BorderSize = 0;
            btnViewCreditDetails.FlatStyle = FlatStyle.Flat;
            btnViewCreditDetails.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnViewCreditDetails.ForeColor = Color.White;
            btnViewCreditDetails.Location = new Point(440, 3);
            btnViewCreditDetails.Margin = new Padding(3, 3, 3, 10);
            btnViewCreditDetails.Name = "btnViewCreditDetails";
            btnViewCreditDetails.Size = new Size(383, 37);
            btnViewCreditDetails.TabIndex = 23;
            btnViewCreditDetails.Text = "View Credit Details";
            btnViewCreditDetails.UseVisualStyleBackColor = false;
            // 
            // btnEndShift
            // 
            btnEndShift.BackColor = Color.IndianRed;
            btnEndShift.Dock = DockStyle.Bottom;
            btnEndShift.FlatAppearance.BorderSize = 0;
            btnEndShift.FlatStyle = FlatStyle.Flat;
            btnEndShift.ForeColor = Color.White;
            btnEndShift.Location = new Point(0, 606);
            btnEndShift.Name = "btnEndShift";
            btnEndShift.Size = new Size(875, 35);
            btnEndShift.TabIndex = 19;
            btnEndShift.Text = "End Shift";
            btnEndShift.UseVisualStyleBackColor = false;
            // 
            // btnCloseDay
            // 
            btnCloseDay.BackColor = Color.DarkSlateGray;
            btnCloseDay.Dock = DockStyle.Bottom;
            btnCloseDay.FlatAppearance.BorderSize = 0;
            btnCloseDay.FlatStyle = FlatStyle.Flat;
            btnCloseDay.ForeColor = Color.White;
            btnCloseDay.Location = new Point(0, 641);
            btnCloseDay.Name = "btnCloseDay";
            btnCloseDay.Size = new Size(875, 35);
            btnCloseDay.TabIndex = 26;
            btnCloseDay.Text = "Close Day";
            btnCloseDay.UseVisualStyleBackColor = false;
            // 
            // btnPrint
            // 
            btnPrint.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            btnPrint.BackColor = Color.Black;
            tableLayoutPanel12.SetColumnSpan(btnPrint, 2);
            btnPrint.FlatAppearance.BorderSize = 0;
            btnPrint.FlatStyle = FlatStyle.Flat;
            btnPrint.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnPrint.ForeColor = Color.White;
            btnPrint.Location = new Point(51, 53);
            btnPrint.Margin = new Padding(3, 3, 3, 10);
            btnPrint.Name = "btnPrint";
            btnPrint.Size = new Size(772, 37);
            btnPrint.TabIndex = 24;
            btnPrint.Text = "Print";
            btnPrint.UseVisualStyleBackColor = false;
            btnPrint.Visible = false;
            // 
            // tableLayoutPanel12
            // 
            tableLayoutPanel12.ColumnCount = 4;
            tableLayoutPanel12.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 5.5F));
            tableLayoutPanel12.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 44.5F));
            tableLayoutPanel12.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 44.5F));
            tableLayoutPanel12.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 5.5F));
            tableLayoutPanel12.Controls.Add(btnViewCreditDetails, 2, 0);
            tableLayoutPanel12.Controls.Add(btnPrint, 1, 1);
            tableLayoutPanel12.Controls.Add(btnExport, 1, 0);
            tableLayoutPanel12.Dock = DockStyle.Bottom;
            tableLayoutPanel12.Location = new Point(0, 471);
            tableLayoutPanel12.Name = "tableLayoutPanel12";
            tableLayoutPanel12.RowCount = 2;
            tableLayoutPanel12.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel12.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel12.Size = new Size(875, 100);
            tableLayoutPanel12.TabIndex = 25;
            // 
            // EndOfDayForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(875, 676);
            Controls.Add(tableLayoutPanel12);
            Controls.Add(btnBackup);
            Controls.Add(btnEndShift);
            Controls.Add(btnCloseDay);
            Controls.Add(tableLayoutPanel1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 3, 4, 3);
            Name = "EndOfDayForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "End of Day Report";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            tableLayoutPanel8.ResumeLayout(false);
            tableLayoutPanel8.PerformLayout();
            tableLayoutPanel9.ResumeLayout(false);
            tableLayoutPanel9.PerformLayout();
            tableLayoutPanel6.ResumeLayout(false);
            tableLayoutPanel6.PerformLayout();
            tableLayoutPanel7.ResumeLayout(false);
            tableLayoutPanel7.PerformLayout();
            tableLayoutPanel10.ResumeLayout(false);
            tableLayoutPanel10.PerformLayout();
            tableLayoutPanel11.ResumeLayout(false);
            tableLayoutPanel11.PerformLayout();
            tableLayoutPanel12.ResumeLayout(false);
            ResumeLayout(false);
        }

        private Label lblStartTime;
        private Label lblEndTime;
        private Label lblTotalFramesSales;
        private Label lblTotalCanteenSales;
        private Label lblTotalDiscount;
        private Label lblTotalCashIn;
        private Label lblTotalCashOut;
        private Label lblBankBalance;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label lblCashInHand;
        private Label label9;
        private Label lblBankIn;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel4;
        private TableLayoutPanel tableLayoutPanel5;
        private TableLayoutPanel tableLayoutPanel6;
        private Label lblBankOut;
        private Label label10;
        private TableLayoutPanel tableLayoutPanel7;
        private TableLayoutPanel tableLayoutPanel8;
        private TableLayoutPanel tableLayoutPanel9;
        private Label label8;
        private Label lblTotalSales;
        private Button btnExport;
        private Button btnBackup;
        private Button btnViewCreditDetails;
        private Button btnEndShift;
        private Label lblPaymentsReceived;
        private TableLayoutPanel tableLayoutPanel10;
        private Label label11;
        private Label lblCreditIssued;
        private TableLayoutPanel tableLayoutPanel11;
        private Label label13;
        private Button btnPrint;
        private Button btnCloseDay;
        private TableLayoutPanel tableLayoutPanel12;
    }
}

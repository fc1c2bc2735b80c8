namespace Snooker_Manager_POS.Forms
{
    partial class ReportsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportsForm));
            btnGenerateReport = new Button();
            btnExportCsv = new Button();
            label2 = new Label();
            dtpEndDate = new DateTimePicker();
            dtpStartDate = new DateTimePicker();
            label1 = new Label();
            lblCanteenRevenue = new Label();
            lblMatchRevenue = new Label();
            lblTotalSales = new Label();
            label5 = new Label();
            label4 = new Label();
            label3 = new Label();
            dgvReports = new DataGridView();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            cmbReportCategory = new ComboBox();
            cmbExpenseCategory = new ComboBox();
            pnlPlayerSearch = new FlowLayoutPanel();
            lblPlayerName = new Label();
            txtPlayerName = new TextBox();
            tableLayoutPanel3 = new TableLayoutPanel();
            lblTotalStockSum = new Label();
            lblStock = new Label();
            lblMatchHistoryCount = new Label();
            label8 = new Label();
            label6 = new Label();
            lblExpenses = new Label();
            label9 = new Label();
            label10 = new Label();
            label11 = new Label();
            lblCashIn = new Label();
            lblCashOut = new Label();
            lblBankOut = new Label();
            lblBankIn = new Label();
            label12 = new Label();
            label13 = new Label();
            lblCreditsReceived = new Label();
            lblCreditsIssued = new Label();
            label7 = new Label();
            lblProfit = new Label();
            label14 = new Label();
            lblDiscounts = new Label();
            label15 = new Label();
            lblNetIncome = new Label();
            ((System.ComponentModel.ISupportInitialize)dgvReports).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            pnlPlayerSearch.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            SuspendLayout();
            // 
            // btnGenerateReport
            // 
            btnGenerateReport.Anchor = AnchorStyles.None;
            btnGenerateReport.AutoSize = true;
            btnGenerateReport.Location = new Point(606, 12);
            btnGenerateReport.Name = "btnGenerateReport";
            tableLayoutPanel2.SetRowSpan(btnGenerateReport, 2);
            btnGenerateReport.Size = new Size(134, 40);
            btnGenerateReport.TabIndex = 4;
            btnGenerateReport.Text = "Generate Report";
            btnGenerateReport.UseVisualStyleBackColor = true;
            btnGenerateReport.Click += BtnGenerateReport_Click;
            // 
            // btnExportCsv
            // 
            btnExportCsv.Anchor = AnchorStyles.None;
            btnExportCsv.AutoSize = true;
            btnExportCsv.Location = new Point(606, 77);
            btnExportCsv.Name = "btnExportCsv";
            tableLayoutPanel2.SetRowSpan(btnExportCsv, 2);
            btnExportCsv.Size = new Size(134, 40);
            btnExportCsv.TabIndex = 8;
            btnExportCsv.Text = "Export as CSV";
            btnExportCsv.UseVisualStyleBackColor = true;
            btnExportCsv.Click += BtnExportCsv_Click;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.None;
            label2.AutoSize = true;
            label2.Location = new Point(453, 8);
            label2.Name = "label2";
            label2.Size = new Size(54, 15);
            label2.TabIndex = 3;
            label2.Tag = "SubHeader";
            label2.Text = "End Date";
            // 
            // dtpEndDate
            // 
            dtpEndDate.CustomFormat = "";
            dtpEndDate.Dock = DockStyle.Fill;
            dtpEndDate.Location = new Point(387, 35);
            dtpEndDate.Name = "dtpEndDate";
            dtpEndDate.Size = new Size(186, 23);
            dtpEndDate.TabIndex = 2;
            // 
            // dtpStartDate
            // 
            dtpStartDate.Dock = DockStyle.Fill;
            dtpStartDate.Location = new Point(195, 35);
            dtpStartDate.Name = "dtpStartDate";
            dtpStartDate.Size = new Size(186, 23);
            dtpStartDate.TabIndex = 1;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.None;
            label1.AutoSize = true;
            label1.Location = new Point(259, 8);
            label1.Name = "label1";
            label1.Size = new Size(58, 15);
            label1.TabIndex = 0;
            label1.Tag = "SubHeader";
            label1.Text = "Start Date";
            // 
            // lblCanteenRevenue
            // 
            lblCanteenRevenue.Anchor = AnchorStyles.Left;
            lblCanteenRevenue.AutoSize = true;
            lblCanteenRevenue.Location = new Point(330, 0);
            lblCanteenRevenue.Name = "lblCanteenRevenue";
            lblCanteenRevenue.Size = new Size(43, 13);
            lblCanteenRevenue.TabIndex = 6;
            lblCanteenRevenue.Text = "Rs 0.00";
            // 
            // lblMatchRevenue
            // 
            lblMatchRevenue.Anchor = AnchorStyles.Left;
            lblMatchRevenue.AutoSize = true;
            lblMatchRevenue.Location = new Point(112, 13);
            lblMatchRevenue.Name = "lblMatchRevenue";
            lblMatchRevenue.Size = new Size(43, 13);
            lblMatchRevenue.TabIndex = 5;
            lblMatchRevenue.Text = "Rs 0.00";
            // 
            // lblTotalSales
            // 
            lblTotalSales.Anchor = AnchorStyles.Left;
            lblTotalSales.AutoSize = true;
            lblTotalSales.Location = new Point(112, 0);
            lblTotalSales.Name = "lblTotalSales";
            lblTotalSales.Size = new Size(43, 13);
            lblTotalSales.TabIndex = 4;
            lblTotalSales.Text = "Rs 0.00";
            // 
            // label5
            // 
            label5.Anchor = AnchorStyles.Right;
            label5.AutoSize = true;
            label5.Location = new Point(506, 13);
            label5.Name = "label5";
            label5.Size = new Size(36, 13);
            label5.TabIndex = 3;
            label5.Tag = "SubHeader";
            label5.Text = "Cash:";
            // 
            // label4
            // 
            label4.Anchor = AnchorStyles.Right;
            label4.AutoSize = true;
            label4.Location = new Point(14, 13);
            label4.Name = "label4";
            label4.Size = new Size(92, 13);
            label4.TabIndex = 2;
            label4.Tag = "SubHeader";
            label4.Text = "Match Revenue:";
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Location = new Point(5, 0);
            label3.Name = "label3";
            label3.Size = new Size(101, 13);
            label3.TabIndex = 1;
            label3.Tag = "SubHeader";
            label3.Text = "Total Sales(Gross):";
            // 
            // dgvReports
            // 
            dgvReports.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            tableLayoutPanel1.SetColumnSpan(dgvReports, 2);
            dgvReports.Dock = DockStyle.Fill;
            dgvReports.Location = new Point(51, 198);
            dgvReports.Name = "dgvReports";
            dgvReports.Size = new Size(770, 249);
            dgvReports.TabIndex = 2;
            dgvReports.CellContentClick += dgvReports_CellContentClick;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 5.5F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 44.5F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 44.5F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 5.5F));
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 1, 1);
            tableLayoutPanel1.Controls.Add(dgvReports, 1, 2);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 1, 3);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(20, 20);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 6;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 5.5F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 175F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 69F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 5.5F));
            tableLayoutPanel1.Size = new Size(873, 566);
            tableLayoutPanel1.TabIndex = 4;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 4;
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel2, 2);
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tableLayoutPanel2.Controls.Add(label1, 1, 0);
            tableLayoutPanel2.Controls.Add(label2, 2, 0);
            tableLayoutPanel2.Controls.Add(dtpStartDate, 1, 1);
            tableLayoutPanel2.Controls.Add(dtpEndDate, 2, 1);
            tableLayoutPanel2.Controls.Add(cmbReportCategory, 0, 1);
            tableLayoutPanel2.Controls.Add(cmbExpenseCategory, 0, 2);
            tableLayoutPanel2.Controls.Add(btnGenerateReport, 3, 0);
            tableLayoutPanel2.Controls.Add(btnExportCsv, 3, 2);
            tableLayoutPanel2.Controls.Add(pnlPlayerSearch, 1, 2);
            tableLayoutPanel2.Dock = DockStyle.Bottom;
            tableLayoutPanel2.Location = new Point(51, 61);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 4;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tableLayoutPanel2.Size = new Size(770, 131);
            tableLayoutPanel2.TabIndex = 0;
            // 
            // cmbReportCategory
            // 
            cmbReportCategory.Anchor = AnchorStyles.None;
            cmbReportCategory.FormattingEnabled = true;
            cmbReportCategory.Location = new Point(35, 36);
            cmbReportCategory.Name = "cmbReportCategory";
            cmbReportCategory.Size = new Size(121, 23);
            cmbReportCategory.TabIndex = 5;
            cmbReportCategory.SelectedIndexChanged += CmbReportCategory_SelectedIndexChanged;
            cmbReportCategory.KeyDown += cmbReportCategory_KeyDown;
            // 
            // cmbExpenseCategory
            // 
            cmbExpenseCategory.Anchor = AnchorStyles.None;
            cmbExpenseCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbExpenseCategory.FormattingEnabled = true;
            cmbExpenseCategory.Location = new Point(35, 68);
            cmbExpenseCategory.Name = "cmbExpenseCategory";
            cmbExpenseCategory.Size = new Size(121, 23);
            cmbExpenseCategory.TabIndex = 7;
            cmbExpenseCategory.Visible = false;
            cmbExpenseCategory.SelectedIndexChanged += CmbExpenseCategory_SelectedIndexChanged;
            // 
            // pnlPlayerSearch
            // 
            tableLayoutPanel2.SetColumnSpan(pnlPlayerSearch, 2);
            pnlPlayerSearch.Controls.Add(lblPlayerName);
            pnlPlayerSearch.Controls.Add(txtPlayerName);
            pnlPlayerSearch.Dock = DockStyle.Fill;
            pnlPlayerSearch.Location = new Point(195, 67);
            pnlPlayerSearch.Name = "pnlPlayerSearch";
            tableLayoutPanel2.SetRowSpan(pnlPlayerSearch, 2);
            pnlPlayerSearch.Size = new Size(378, 61);
            pnlPlayerSearch.TabIndex = 6;
            // 
            // lblPlayerName
            // 
            lblPlayerName.Anchor = AnchorStyles.Left;
            lblPlayerName.AutoSize = true;
            lblPlayerName.Location = new Point(3, 0);
            lblPlayerName.Name = "lblPlayerName";
            lblPlayerName.Size = new Size(42, 15);
            lblPlayerName.TabIndex = 0;
            lblPlayerName.Text = "Player:";
            // 
            // txtPlayerName
            // 
            txtPlayerName.Anchor = AnchorStyles.Right;
            txtPlayerName.Location = new Point(3, 18);
            txtPlayerName.Name = "txtPlayerName";
            txtPlayerName.PlaceholderText = "Search Player...";
            txtPlayerName.Size = new Size(348, 23);
            txtPlayerName.TabIndex = 1;
            txtPlayerName.TextAlign = HorizontalAlignment.Center;
            txtPlayerName.KeyDown += txtPlayerName_KeyDown;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 7;
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel3, 2);
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.28531F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.285305F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.285305F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.285305F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.285305F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.285305F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14.288161F));
            tableLayoutPanel3.Controls.Add(lblCanteenRevenue, 3, 0);
            tableLayoutPanel3.Controls.Add(label3, 0, 0);
            tableLayoutPanel3.Controls.Add(lblMatchRevenue, 1, 1);
            tableLayoutPanel3.Controls.Add(lblTotalSales, 1, 0);
            tableLayoutPanel3.Controls.Add(label4, 0, 1);
            tableLayoutPanel3.Controls.Add(lblTotalStockSum, 2, 1);
            tableLayoutPanel3.Controls.Add(lblStock, 3, 1);
            tableLayoutPanel3.Controls.Add(lblMatchHistoryCount, 1, 2);
            tableLayoutPanel3.Controls.Add(label8, 0, 2);
            tableLayoutPanel3.Controls.Add(label6, 0, 3);
            tableLayoutPanel3.Controls.Add(lblExpenses, 1, 3);
            tableLayoutPanel3.Controls.Add(label5, 4, 1);
            tableLayoutPanel3.Controls.Add(label9, 4, 2);
            tableLayoutPanel3.Controls.Add(label10, 5, 0);
            tableLayoutPanel3.Controls.Add(label11, 6, 0);
            tableLayoutPanel3.Controls.Add(lblCashIn, 5, 1);
            tableLayoutPanel3.Controls.Add(lblCashOut, 6, 1);
            tableLayoutPanel3.Controls.Add(lblBankOut, 6, 2);
            tableLayoutPanel3.Controls.Add(lblBankIn, 5, 2);
            tableLayoutPanel3.Controls.Add(label12, 2, 0);
            tableLayoutPanel3.Controls.Add(label13, 4, 3);
            tableLayoutPanel3.Controls.Add(lblCreditsReceived, 5, 3);
            tableLayoutPanel3.Controls.Add(lblCreditsIssued, 6, 3);
            tableLayoutPanel3.Controls.Add(label7, 2, 3);
            tableLayoutPanel3.Controls.Add(lblProfit, 3, 3);
            tableLayoutPanel3.Controls.Add(label14, 2, 2);
            tableLayoutPanel3.Controls.Add(lblDiscounts, 3, 2);
            tableLayoutPanel3.Controls.Add(label15, 1, 4);
            tableLayoutPanel3.Controls.Add(lblNetIncome, 2, 4);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new Point(51, 453);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 5;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel3.Size = new Size(770, 68);
            tableLayoutPanel3.TabIndex = 0;
            // 
            // lblTotalStockSum
            // 
            lblTotalStockSum.Anchor = AnchorStyles.Right;
            lblTotalStockSum.AutoSize = true;
            lblTotalStockSum.Location = new Point(285, 13);
            lblTotalStockSum.Name = "lblTotalStockSum";
            lblTotalStockSum.Size = new Size(39, 13);
            lblTotalStockSum.TabIndex = 3;
            lblTotalStockSum.Tag = "SubHeader";
            lblTotalStockSum.Text = "Stock:";
            // 
            // lblStock
            // 
            lblStock.Anchor = AnchorStyles.Left;
            lblStock.AutoSize = true;
            lblStock.Location = new Point(330, 13);
            lblStock.Name = "lblStock";
            lblStock.Size = new Size(43, 13);
            lblStock.TabIndex = 6;
            lblStock.Text = "Rs 0.00";
            // 
            // lblMatchHistoryCount
            // 
            lblMatchHistoryCount.Anchor = AnchorStyles.Left;
            lblMatchHistoryCount.AutoSize = true;
            lblMatchHistoryCount.Location = new Point(112, 26);
            lblMatchHistoryCount.Name = "lblMatchHistoryCount";
            lblMatchHistoryCount.Size = new Size(13, 13);
            lblMatchHistoryCount.TabIndex = 2;
            lblMatchHistoryCount.Text = "0";
            // 
            // label8
            // 
            label8.Anchor = AnchorStyles.Right;
            label8.AutoSize = true;
            label8.Location = new Point(30, 26);
            label8.Name = "label8";
            label8.Size = new Size(76, 13);
            label8.TabIndex = 2;
            label8.Tag = "SubHeader";
            label8.Text = "Total Frames:";
            // 
            // label6
            // 
            label6.Anchor = AnchorStyles.Right;
            label6.AutoSize = true;
            label6.Location = new Point(20, 39);
            label6.Name = "label6";
            label6.Size = new Size(86, 13);
            label6.TabIndex = 3;
            label6.Tag = "SubHeader";
            label6.Text = "Total Expenses:";
            // 
            // lblExpenses
            // 
            lblExpenses.Anchor = AnchorStyles.Left;
            lblExpenses.AutoSize = true;
            lblExpenses.Location = new Point(112, 39);
            lblExpenses.Name = "lblExpenses";
            lblExpenses.Size = new Size(43, 13);
            lblExpenses.TabIndex = 6;
            lblExpenses.Text = "Rs 0.00";
            // 
            // label9
            // 
            label9.Anchor = AnchorStyles.Right;
            label9.AutoSize = true;
            label9.Location = new Point(506, 26);
            label9.Name = "label9";
            label9.Size = new Size(36, 13);
            label9.TabIndex = 3;
            label9.Tag = "SubHeader";
            label9.Text = "Bank:";
            // 
            // label10
            // 
            label10.Anchor = AnchorStyles.None;
            label10.AutoSize = true;
            label10.Location = new Point(591, 0);
            label10.Name = "label10";
            label10.Size = new Size(17, 13);
            label10.TabIndex = 3;
            label10.Tag = "SubHeader";
            label10.Text = "In";
            // 
            // label11
            // 
            label11.Anchor = AnchorStyles.None;
            label11.AutoSize = true;
            label11.Location = new Point(698, 0);
            label11.Name = "label11";
            label11.Size = new Size(27, 13);
            label11.TabIndex = 3;
            label11.Tag = "SubHeader";
            label11.Text = "Out";
            // 
            // lblCashIn
            // 
            lblCashIn.Anchor = AnchorStyles.None;
            lblCashIn.AutoSize = true;
            lblCashIn.Location = new Point(578, 13);
            lblCashIn.Name = "lblCashIn";
            lblCashIn.Size = new Size(43, 13);
            lblCashIn.TabIndex = 6;
            lblCashIn.Text = "Rs 0.00";
            // 
            // lblCashOut
            // 
            lblCashOut.Anchor = AnchorStyles.None;
            lblCashOut.AutoSize = true;
            lblCashOut.Location = new Point(690, 13);
            lblCashOut.Name = "lblCashOut";
            lblCashOut.Size = new Size(43, 13);
            lblCashOut.TabIndex = 6;
            lblCashOut.Text = "Rs 0.00";
            // 
            // lblBankOut
            // 
            lblBankOut.Anchor = AnchorStyles.None;
            lblBankOut.AutoSize = true;
            lblBankOut.Location = new Point(690, 26);
            lblBankOut.Name = "lblBankOut";
            lblBankOut.Size = new Size(43, 13);
            lblBankOut.TabIndex = 6;
            lblBankOut.Text = "Rs 0.00";
            // 
            // lblBankIn
            // 
            lblBankIn.Anchor = AnchorStyles.None;
            lblBankIn.AutoSize = true;
            lblBankIn.Location = new Point(578, 26);
            lblBankIn.Name = "lblBankIn";
            lblBankIn.Size = new Size(43, 13);
            lblBankIn.TabIndex = 6;
            lblBankIn.Text = "Rs 0.00";
            // 
            // label12
            // 
            label12.Anchor = AnchorStyles.Right;
            label12.AutoSize = true;
            label12.Location = new Point(222, 0);
            label12.Name = "label12";
            label12.Size = new Size(102, 13);
            label12.TabIndex = 3;
            label12.Tag = "SubHeader";
            label12.Text = "Canteen Revenue:";
            // 
            // label13
            // 
            label13.Anchor = AnchorStyles.Right;
            label13.AutoSize = true;
            label13.Location = new Point(495, 39);
            label13.Name = "label13";
            label13.Size = new Size(47, 13);
            label13.TabIndex = 3;
            label13.Tag = "SubHeader";
            label13.Text = "Credits:";
            // 
            // lblCreditsReceived
            // 
            lblCreditsReceived.Anchor = AnchorStyles.None;
            lblCreditsReceived.AutoSize = true;
            lblCreditsReceived.Location = new Point(578, 39);
            lblCreditsReceived.Name = "lblCreditsReceived";
            lblCreditsReceived.Size = new Size(43, 13);
            lblCreditsReceived.TabIndex = 6;
            lblCreditsReceived.Text = "Rs 0.00";
            // 
            // lblCreditsIssued
            // 
            lblCreditsIssued.Anchor = AnchorStyles.None;
            lblCreditsIssued.AutoSize = true;
            lblCreditsIssued.Location = new Point(690, 39);
            lblCreditsIssued.Name = "lblCreditsIssued";
            lblCreditsIssued.Size = new Size(43, 13);
            lblCreditsIssued.TabIndex = 6;
            lblCreditsIssued.Text = "Rs 0.00";
            // 
            // label7
            // 
            label7.Anchor = AnchorStyles.Right;
            label7.AutoSize = true;
            label7.Location = new Point(238, 39);
            label7.Name = "label7";
            label7.Size = new Size(86, 13);
            label7.TabIndex = 2;
            label7.Tag = "SubHeader";
            label7.Text = "Canteen Profit:";
            // 
            // lblProfit
            // 
            lblProfit.Anchor = AnchorStyles.Left;
            lblProfit.AutoSize = true;
            lblProfit.Location = new Point(330, 39);
            lblProfit.Name = "lblProfit";
            lblProfit.Size = new Size(43, 13);
            lblProfit.TabIndex = 5;
            lblProfit.Text = "Rs 0.00";
            // 
            // label14
            // 
            label14.Anchor = AnchorStyles.Right;
            label14.AutoSize = true;
            label14.Location = new Point(262, 26);
            label14.Name = "label14";
            label14.Size = new Size(62, 13);
            label14.TabIndex = 2;
            label14.Tag = "SubHeader";
            label14.Text = "Discounts:";
            // 
            // lblDiscounts
            // 
            lblDiscounts.Anchor = AnchorStyles.Left;
            lblDiscounts.AutoSize = true;
            lblDiscounts.Location = new Point(330, 26);
            lblDiscounts.Name = "lblDiscounts";
            lblDiscounts.Size = new Size(43, 13);
            lblDiscounts.TabIndex = 5;
            lblDiscounts.Text = "Rs 0.00";
            // 
            // label15
            // 
            label15.Anchor = AnchorStyles.Right;
            label15.AutoSize = true;
            label15.Location = new Point(143, 52);
            label15.Name = "label15";
            label15.Size = new Size(72, 15);
            label15.TabIndex = 2;
            label15.Tag = "SubHeader";
            label15.Text = "Net Income:";
            // 
            // lblNetIncome
            // 
            lblNetIncome.Anchor = AnchorStyles.Left;
            lblNetIncome.AutoSize = true;
            lblNetIncome.Location = new Point(221, 52);
            lblNetIncome.Name = "lblNetIncome";
            lblNetIncome.Size = new Size(43, 15);
            lblNetIncome.TabIndex = 5;
            lblNetIncome.Text = "Rs 0.00";
            // 
            // ReportsForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(913, 606);
            Controls.Add(tableLayoutPanel1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "ReportsForm";
            Padding = new Padding(20);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Reports";
            WindowState = FormWindowState.Maximized;
            ((System.ComponentModel.ISupportInitialize)dgvReports).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            pnlPlayerSearch.ResumeLayout(false);
            pnlPlayerSearch.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private Button btnGenerateReport;
        private Button btnExportCsv;
        private Label label2;
        private DateTimePicker dtpEndDate;
        private DateTimePicker dtpStartDate;
        private Label label1;
        private Label lblCanteenRevenue;
        private Label lblMatchRevenue;
        private Label lblTotalSales;
        private Label label5;
        private Label label4;
        private Label label3;
        private DataGridView dgvReports;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private Label lblTotalStockSum;
        private Label label7;
        private Label lblProfit;
        private ComboBox cmbReportCategory;
        private ComboBox cmbExpenseCategory;
        private Label lblMatchHistoryCount;
        private Label label8;
        private Label lblStock;
        private FlowLayoutPanel pnlPlayerSearch;
        private Label lblPlayerName;
        private TextBox txtPlayerName;
        private Label label6;
        private Label lblExpenses;
        private Label label9;
        private Label label10;
        private Label label11;
        private Label lblCashIn;
        private Label lblCashOut;
        private Label lblBankOut;
        private Label lblBankIn;
        private Label label12;
        private Label label13;
        private Label lblCreditsReceived;
        private Label lblCreditsIssued;
        private Label label14;
        private Label lblDiscounts;
        private Label label15;
        private Label lblNetIncome;
    }
}

namespace Snooker_Manager_POS.Forms
{
    partial class CanteenSalesForm
    {
        private System.ComponentModel.IContainer components = null!;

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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanteenSalesForm));
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            label2 = new System.Windows.Forms.Label();
            tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            label4 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            lblFooter = new System.Windows.Forms.Label();
            tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            btnHoldBill = new System.Windows.Forms.Button();
            btnFinalizeSale = new System.Windows.Forms.Button();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            availableItemsPanel = new System.Windows.Forms.FlowLayoutPanel();
            panelDetails = new System.Windows.Forms.Panel();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            lblTotal = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            lstHeldBills = new System.Windows.Forms.ListBox();
            dgvCart = new System.Windows.Forms.DataGridView();
            tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            lblHeaderDetails = new System.Windows.Forms.Label();
            lblHeaderSales = new System.Windows.Forms.Label();
            lblHeaderItems = new System.Windows.Forms.Label();
            tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            label1 = new System.Windows.Forms.Label();
            txtCustomerName = new System.Windows.Forms.TextBox();
            lblPlayerName = new System.Windows.Forms.Label();
            txtItemSearch = new System.Windows.Forms.TextBox();
            cartItemBindingSource = new System.Windows.Forms.BindingSource(components);
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel8.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            panelDetails.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvCart).BeginInit();
            tableLayoutPanel6.SuspendLayout();
            tableLayoutPanel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cartItemBindingSource).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333332F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 83.333336F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333332F));
            tableLayoutPanel1.Controls.Add(label2, 1, 4);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel8, 1, 5);
            tableLayoutPanel1.Controls.Add(lblFooter, 1, 7);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel5, 1, 3);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 1, 2);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel6, 1, 1);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(30, 10);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(30, 10, 30, 10);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 8;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            tableLayoutPanel1.Size = new System.Drawing.Size(993, 519);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.None;
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(466, 381);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(58, 15);
            label2.TabIndex = 2;
            label2.Text = "Shortkeys";
            // 
            // tableLayoutPanel8
            // 
            tableLayoutPanel8.ColumnCount = 2;
            tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel8.Controls.Add(label4, 0, 0);
            tableLayoutPanel8.Controls.Add(label5, 1, 0);
            tableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel8.Location = new System.Drawing.Point(85, 407);
            tableLayoutPanel8.Name = "tableLayoutPanel8";
            tableLayoutPanel8.RowCount = 1;
            tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel8.Size = new System.Drawing.Size(821, 20);
            tableLayoutPanel8.TabIndex = 3;
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.None;
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(156, 2);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(97, 15);
            label4.TabIndex = 2;
            label4.Text = "Press H: Hold Bill";
            // 
            // label5
            // 
            label5.Anchor = System.Windows.Forms.AnchorStyles.None;
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(559, 2);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(112, 15);
            label5.TabIndex = 2;
            label5.Text = "Press F: Finalize Sale";
            // 
            // lblFooter
            // 
            lblFooter.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblFooter.AutoSize = true;
            lblFooter.Location = new System.Drawing.Point(459, 492);
            lblFooter.Name = "lblFooter";
            lblFooter.Size = new System.Drawing.Size(73, 15);
            lblFooter.TabIndex = 2;
            lblFooter.Text = "555-0100";
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.ColumnCount = 6;
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.833334F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.833334F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.833334F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.833334F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            tableLayoutPanel5.Controls.Add(btnHoldBill, 2, 0);
            tableLayoutPanel5.Controls.Add(btnFinalizeSale, 3, 0);
            tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel5.Location = new System.Drawing.Point(85, 316);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 1;
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel5.Size = new System.Drawing.Size(821, 54);
            tableLayoutPanel5.TabIndex = 1;
            // 
            // btnHoldBill
            // 
            btnHoldBill.Dock = System.Windows.Forms.DockStyle.Fill;
            btnHoldBill.Location = new System.Drawing.Point(242, 3);
            btnHoldBill.Name = "btnHoldBill";
            btnHoldBill.Size = new System.Drawing.Size(165, 48);
            btnHoldBill.TabIndex = 1;
            btnHoldBill.Text = "Hold Bill";
            btnHoldBill.UseVisualStyleBackColor = true;
            btnHoldBill.Click += BtnHoldBill_Click;
            // 
            // btnFinalizeSale
            // 
            btnFinalizeSale.Dock = System.Windows.Forms.DockStyle.Fill;
            btnFinalizeSale.Location = new System.Drawing.Point(413, 3);
            btnFinalizeSale.Name = "btnFinalizeSale";
            btnFinalizeSale.Size = new System.Drawing.Size(165, 48);
            btnFinalizeSale.TabIndex = 0;
            btnFinalizeSale.Text = "Finalize Sale";
            btnFinalizeSale.UseVisualStyleBackColor = true;
            btnFinalizeSale.Click += BtnFinalizeSale_Click;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 3;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel2.Controls.Add(availableItemsPanel, 0, 0);
            tableLayoutPanel2.Controls.Add(panelDetails, 2, 0);
            tableLayoutPanel2.Controls.Add(dgvCart, 1, 0);
            tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel2.Location = new System.Drawing.Point(85, 140);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.Size = new System.Drawing.Size(821, 170);
            tableLayoutPanel2.TabIndex = 0;
            // 
            // availableItemsPanel
            // 
            availableItemsPanel.AutoScroll = true;
            availableItemsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            availableItemsPanel.Location = new System.Drawing.Point(3, 3);
            availableItemsPanel.Name = "availableItemsPanel";
            availableItemsPanel.Size = new System.Drawing.Size(199, 164);
            availableItemsPanel.TabIndex = 0;
            // 
            // panelDetails
            // 
            panelDetails.Controls.Add(tableLayoutPanel3);
            panelDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            panelDetails.Location = new System.Drawing.Point(618, 3);
            panelDetails.Name = "panelDetails";
            panelDetails.Size = new System.Drawing.Size(200, 164);
            panelDetails.TabIndex = 1;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 1;
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel3.Controls.Add(tableLayoutPanel4, 0, 1);
            tableLayoutPanel3.Controls.Add(lstHeldBills, 0, 0);
            tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 2;
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 95F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel3.Size = new System.Drawing.Size(200, 164);
            tableLayoutPanel3.TabIndex = 0;
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 2;
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel4.Controls.Add(lblTotal, 1, 0);
            tableLayoutPanel4.Controls.Add(label3, 0, 0);
            tableLayoutPanel4.Location = new System.Drawing.Point(3, 127);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel4.Size = new System.Drawing.Size(194, 34);
            tableLayoutPanel4.TabIndex = 1;
            // 
            // lblTotal
            // 
            lblTotal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lblTotal.AutoSize = true;
            lblTotal.Location = new System.Drawing.Point(112, 9);
            lblTotal.Margin = new System.Windows.Forms.Padding(15, 0, 3, 0);
            lblTotal.Name = "lblTotal";
            lblTotal.Size = new System.Drawing.Size(38, 15);
            lblTotal.TabIndex = 0;
            lblTotal.Text = "label4";
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(62, 9);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(32, 15);
            label3.TabIndex = 1;
            label3.Text = "Total";
            // 
            // lstHeldBills
            // 
            lstHeldBills.Dock = System.Windows.Forms.DockStyle.Fill;
            lstHeldBills.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lstHeldBills.FormattingEnabled = true;
            lstHeldBills.Location = new System.Drawing.Point(3, 3);
            lstHeldBills.Name = "lstHeldBills";
            lstHeldBills.Size = new System.Drawing.Size(194, 118);
            lstHeldBills.TabIndex = 2;
            lstHeldBills.SelectedIndexChanged += LstHeldBills_SelectedIndexChanged;
            // 
            // dgvCart
            // 
            dgvCart.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvCart.Dock = System.Windows.Forms.DockStyle.Fill;
            dgvCart.Location = new System.Drawing.Point(208, 3);
            dgvCart.Name = "dgvCart";
            dgvCart.Size = new System.Drawing.Size(404, 164);
            dgvCart.TabIndex = 1;
            dgvCart.CellContentClick += DgvCart_CellContentClick;
            dgvCart.KeyDown += DgvCart_KeyDownHandler;
            // 
            // tableLayoutPanel6
            // 
            tableLayoutPanel6.ColumnCount = 3;
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel6.Controls.Add(lblHeaderDetails, 2, 0);
            tableLayoutPanel6.Controls.Add(lblHeaderSales, 1, 0);
            tableLayoutPanel6.Controls.Add(lblHeaderItems, 0, 0);
            tableLayoutPanel6.Controls.Add(tableLayoutPanel7, 1, 1);
            tableLayoutPanel6.Controls.Add(lblPlayerName, 2, 1);
            tableLayoutPanel6.Controls.Add(txtItemSearch, 0, 1);
            tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel6.Location = new System.Drawing.Point(85, 40);
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            tableLayoutPanel6.RowCount = 2;
            tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel6.Size = new System.Drawing.Size(821, 94);
            tableLayoutPanel6.TabIndex = 2;
            // 
            // lblHeaderDetails
            // 
            lblHeaderDetails.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblHeaderDetails.AutoSize = true;
            lblHeaderDetails.Location = new System.Drawing.Point(697, 19);
            lblHeaderDetails.Name = "lblHeaderDetails";
            lblHeaderDetails.Size = new System.Drawing.Size(42, 15);
            lblHeaderDetails.TabIndex = 2;
            lblHeaderDetails.Tag = "Header";
            lblHeaderDetails.Text = "Details";
            // 
            // lblHeaderSales
            // 
            lblHeaderSales.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblHeaderSales.AutoSize = true;
            lblHeaderSales.Location = new System.Drawing.Point(396, 19);
            lblHeaderSales.Name = "lblHeaderSales";
            lblHeaderSales.Size = new System.Drawing.Size(28, 15);
            lblHeaderSales.TabIndex = 1;
            lblHeaderSales.Tag = "Header";
            lblHeaderSales.Text = "Sale";
            // 
            // lblHeaderItems
            // 
            lblHeaderItems.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblHeaderItems.AutoSize = true;
            lblHeaderItems.Location = new System.Drawing.Point(84, 19);
            lblHeaderItems.Name = "lblHeaderItems";
            lblHeaderItems.Size = new System.Drawing.Size(36, 15);
            lblHeaderItems.TabIndex = 0;
            lblHeaderItems.Tag = "Header";
            lblHeaderItems.Text = "Items";
            // 
            // tableLayoutPanel7
            // 
            tableLayoutPanel7.ColumnCount = 2;
            tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22.792608F));
            tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 77.20739F));
            tableLayoutPanel7.Controls.Add(label1, 0, 0);
            tableLayoutPanel7.Controls.Add(txtCustomerName, 1, 0);
            tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel7.Location = new System.Drawing.Point(208, 57);
            tableLayoutPanel7.Name = "tableLayoutPanel7";
            tableLayoutPanel7.RowCount = 1;
            tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel7.Size = new System.Drawing.Size(404, 34);
            tableLayoutPanel7.TabIndex = 3;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(27, 2);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(62, 30);
            label1.TabIndex = 2;
            label1.Text = "Customer Name";
            // 
            // txtCustomerName
            // 
            txtCustomerName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            txtCustomerName.Dock = System.Windows.Forms.DockStyle.Fill;
            txtCustomerName.Location = new System.Drawing.Point(95, 3);
            txtCustomerName.Name = "txtCustomerName";
            txtCustomerName.Size = new System.Drawing.Size(306, 23);
            txtCustomerName.TabIndex = 0;
            txtCustomerName.Enter += txtCustomerName_Enter;
            txtCustomerName.KeyDown += TxtCustomerName_KeyDown;
            // 
            // lblPlayerName
            // 
            lblPlayerName.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblPlayerName.AutoSize = true;
            lblPlayerName.Location = new System.Drawing.Point(704, 66);
            lblPlayerName.Name = "lblPlayerName";
            lblPlayerName.Size = new System.Drawing.Size(28, 15);
            lblPlayerName.TabIndex = 1;
            lblPlayerName.Tag = "SubHeader";
            lblPlayerName.Text = "Sale";
            // 
            // txtItemSearch
            // 
            txtItemSearch.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtItemSearch.Location = new System.Drawing.Point(3, 62);
            txtItemSearch.Name = "txtItemSearch";
            txtItemSearch.PlaceholderText = "Search...";
            txtItemSearch.Size = new System.Drawing.Size(199, 23);
            txtItemSearch.TabIndex = 4;
            txtItemSearch.TextChanged += txtItemSearch_TextChanged;
            // 
            // CanteenSalesForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1053, 539);
            Controls.Add(tableLayoutPanel1);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MinimizeBox = false;
            Name = "CanteenSalesForm";
            Padding = new System.Windows.Forms.Padding(30, 10, 30, 10);
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Canteen Sales";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel8.ResumeLayout(false);
            tableLayoutPanel8.PerformLayout();
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            panelDetails.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgvCart).EndInit();
            tableLayoutPanel6.ResumeLayout(false);
            tableLayoutPanel6.PerformLayout();
            tableLayoutPanel7.ResumeLayout(false);
            tableLayoutPanel7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)cartItemBindingSource).EndInit();
            ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.FlowLayoutPanel availableItemsPanel;
        private System.Windows.Forms.DataGridView dgvCart;
        private System.Windows.Forms.Panel panelDetails;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.TextBox txtCustomerName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblHeaderItems;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblHeaderDetails;
        private System.Windows.Forms.Label lblHeaderSales;
        private System.Windows.Forms.Button btnFinalizeSale;
        private System.Windows.Forms.Button btnHoldBill;
        private System.Windows.Forms.ListBox lstHeldBills;
        private System.Windows.Forms.Label lblFooter;
        private System.Windows.Forms.BindingSource cartItemBindingSource;
        private System.Windows.Forms.Label lblPlayerName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtItemSearch;
    }
}

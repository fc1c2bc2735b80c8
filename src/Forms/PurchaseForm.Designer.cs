namespace Snooker_Manager_POS.Forms;

partial class PurchaseForm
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PurchaseForm));
        tableLayoutPanel1 = new TableLayoutPanel();
        dgvCanteenItems = new DataGridView();
        gbPurchaseDetails = new GroupBox();
        tableLayoutPanel2 = new TableLayoutPanel();
        nudQuantity = new NumericUpDown();
        label3 = new Label();
        label2 = new Label();
        nudPurchasePrice = new NumericUpDown();
        lblSelectedItem = new Label();
        lblCostMethod = new Label();
        cmbCostMethod = new ComboBox();
        btnRecordPurchase = new Button();
        lblFooter = new Label();
        toolTip1 = new ToolTip();
        tableLayoutPanel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dgvCanteenItems).BeginInit();
        gbPurchaseDetails.SuspendLayout();
        tableLayoutPanel2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)nudQuantity).BeginInit();
        ((System.ComponentModel.ISupportInitialize)nudPurchasePrice).BeginInit();
        SuspendLayout();
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 2;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        tableLayoutPanel1.Controls.Add(dgvCanteenItems, 0, 0);
        tableLayoutPanel1.Controls.Add(gbPurchaseDetails, 1, 0);
        tableLayoutPanel1.Controls.Add(lblFooter, 0, 1);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Location = new Point(10, 10);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 2;
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
        tableLayoutPanel1.Size = new Size(780, 430);
        tableLayoutPanel1.TabIndex = 0;
        // 
        // dgvCanteenItems
        // 
        dgvCanteenItems.AllowUserToAddRows = false;
        dgvCanteenItems.AllowUserToDeleteRows = false;
        dgvCanteenItems.AllowUserToResizeRows = false;
        dgvCanteenItems.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        dgvCanteenItems.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgvCanteenItems.Dock = DockStyle.Fill;
        dgvCanteenItems.Location = new Point(3, 3);
        dgvCanteenItems.Name = "dgvCanteenItems";
        dgvCanteenItems.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgvCanteenItems.Size = new Size(384, 398);
        dgvCanteenItems.TabIndex = 0;
        // 
        // gbPurchaseDetails
        // 
        gbPurchaseDetails.Controls.Add(tableLayoutPanel2);
        gbPurchaseDetails.Dock = DockStyle.Fill;
        gbPurchaseDetails.Location = new Point(393, 3);
        gbPurchaseDetails.Name = "gbPurchaseDetails";
        gbPurchaseDetails.Size = new Size(384, 398);
        gbPurchaseDetails.TabIndex = 1;
        gbPurchaseDetails.TabStop = false;
        gbPurchaseDetails.Text = "Purchase Details";
        // 
        // tableLayoutPanel2
        // 
        tableLayoutPanel2.ColumnCount = 2;
        tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        tableLayoutPanel2.Controls.Add(nudQuantity, 1, 4);
        tableLayoutPanel2.Controls.Add(label3, 0, 4);
        tableLayoutPanel2.Controls.Add(label2, 0, 2);
        tableLayoutPanel2.Controls.Add(nudPurchasePrice, 1, 2);
        tableLayoutPanel2.Controls.Add(lblCostMethod, 0, 3);
        tableLayoutPanel2.Controls.Add(cmbCostMethod, 1, 3);
        tableLayoutPanel2.Controls.Add(lblSelectedItem, 0, 1);
        tableLayoutPanel2.Controls.Add(btnRecordPurchase, 0, 5);
        tableLayoutPanel2.Dock = DockStyle.Fill;
        tableLayoutPanel2.Location = new Point(3, 19);
        tableLayoutPanel2.Name = "tableLayoutPanel2";
        tableLayoutPanel2.RowCount = 7;
        tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
        tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
        tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        tableLayoutPanel2.Size = new Size(378, 376);
        tableLayoutPanel2.TabIndex = 0;
        // 
        // nudQuantity
        // 
        nudQuantity.Location = new Point(192, 221);
        nudQuantity.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
        nudQuantity.Name = "nudQuantity";
        nudQuantity.Size = new Size(120, 23);
        nudQuantity.TabIndex = 1;
        nudQuantity.KeyDown += nudQuantity_KeyDown;
        // 
        // label3
        // 
        label3.Anchor = AnchorStyles.Right;
        label3.AutoSize = true;
        label3.Location = new Point(130, 225);
        label3.Name = "label3";
        label3.Size = new Size(56, 15);
        label3.TabIndex = 0;
        label3.Text = "Quantity:";
        // 
        // label2
        // 
        label2.Anchor = AnchorStyles.Right;
        label2.AutoSize = true;
        label2.Location = new Point(72, 165);
        label2.Name = "label2";
        label2.Size = new Size(114, 15);
        label2.TabIndex = 0;
        label2.Text = "New Purchase Price:";
        // 
        // nudPurchasePrice
        // 
        nudPurchasePrice.Anchor = AnchorStyles.Left;
        nudPurchasePrice.DecimalPlaces = 2;
        nudPurchasePrice.Location = new Point(192, 161);
        nudPurchasePrice.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
        nudPurchasePrice.Name = "nudPurchasePrice";
        nudPurchasePrice.Size = new Size(120, 23);
        nudPurchasePrice.TabIndex = 1;
        // 
        // lblCostMethod
        // 
        lblCostMethod.Anchor = AnchorStyles.Right;
        lblCostMethod.AutoSize = true;
        lblCostMethod.Location = new Point(118, 195);
        lblCostMethod.Name = "lblCostMethod";
        lblCostMethod.Size = new Size(68, 15);
        lblCostMethod.TabIndex = 0;
        lblCostMethod.Text = "Cost Method:";
        // 
        // cmbCostMethod
        // 
        cmbCostMethod.Anchor = AnchorStyles.Left;
        cmbCostMethod.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbCostMethod.FormattingEnabled = true;
        cmbCostMethod.Items.AddRange(new object[] { "Weighted Average Cost", "Last Purchase Cost", "Manual Override" });
        cmbCostMethod.Location = new Point(192, 191);
        cmbCostMethod.Name = "cmbCostMethod";
        cmbCostMethod.Size = new Size(166, 23);
        cmbCostMethod.TabIndex = 3;
        // 
        // btnRecordPurchase
        // 
        btnRecordPurchase.Anchor = AnchorStyles.None;
        btnRecordPurchase.AutoSize = true;
        tableLayoutPanel2.SetColumnSpan(btnRecordPurchase, 2);
        btnRecordPurchase.Location = new Point(122, 256);
        btnRecordPurchase.Name = "btnRecordPurchase";
        btnRecordPurchase.Size = new Size(134, 43);
        btnRecordPurchase.TabIndex = 2;
        btnRecordPurchase.Text = "Record Purchase";
        btnRecordPurchase.UseVisualStyleBackColor = true;
        // 
        // toolTip1
        // 
        toolTip1.SetToolTip(cmbCostMethod, "Choose how this new purchase price affects inventory cost.");
        toolTip1.SetToolTip(lblCostMethod, "Choose how this new purchase price affects inventory cost.");
        // 
        // lblSelectedItem
        // 
        lblSelectedItem.Anchor = AnchorStyles.None;
        lblSelectedItem.AutoSize = true;
        tableLayoutPanel2.SetColumnSpan(lblSelectedItem, 2);
        lblSelectedItem.Location = new Point(170, 120);
        lblSelectedItem.Name = "lblSelectedItem";
        lblSelectedItem.Size = new Size(38, 15);
        lblSelectedItem.TabIndex = 0;
        lblSelectedItem.Tag = "Header";
        lblSelectedItem.Text = "label1";
        // 
        // lblFooter
        // 
        lblFooter.Anchor = AnchorStyles.None;
        lblFooter.AutoSize = true;
        tableLayoutPanel1.SetColumnSpan(lblFooter, 2);
        lblFooter.Location = new Point(371, 409);
        lblFooter.Name = "lblFooter";
        lblFooter.Size = new Size(38, 15);
        lblFooter.TabIndex = 0;
        lblFooter.Text = "label1";
        // 
        // PurchaseForm
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(800, 450);
        Controls.Add(tableLayoutPanel1);
        Icon = (Icon)resources.GetObject("$this.Icon");
        Name = "PurchaseForm";
        Padding = new Padding(10);
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Record Purchase";
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)dgvCanteenItems).EndInit();
        gbPurchaseDetails.ResumeLayout(false);
        tableLayoutPanel2.ResumeLayout(false);
        tableLayoutPanel2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)nudQuantity).EndInit();
        ((System.ComponentModel.ISupportInitialize)nudPurchasePrice).EndInit();
        ResumeLayout(false);
    }

    private TableLayoutPanel tableLayoutPanel1;
    private DataGridView dgvCanteenItems;
    private GroupBox gbPurchaseDetails;
    private TableLayoutPanel tableLayoutPanel2;
    private Label lblSelectedItem;
    private Label label3;
    public Label label2;
    private Label lblCostMethod;
    private ComboBox cmbCostMethod;
    private NumericUpDown nudQuantity;
    private NumericUpDown nudPurchasePrice;
    private Button btnRecordPurchase;
    private Label lblFooter;
    private ToolTip toolTip1;
}

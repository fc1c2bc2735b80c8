namespace Snooker_Manager_POS.Forms;

partial class AddCanteenItemForm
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
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCanteenItemForm));
        dgvCart = new DataGridView();
        tableLayoutPanel1 = new TableLayoutPanel();
        availableItemsPanel = new FlowLayoutPanel();
        addToBillButton = new Button();
        removeSelectedItemButton = new Button();
        lblBillingPlayerName = new Label();
        label1 = new Label();
        lblFooter = new Label();
        txtItemsFilter = new TextBox();
        ((System.ComponentModel.ISupportInitialize) dgvCart).BeginInit();
        tableLayoutPanel1.SuspendLayout();
        SuspendLayout();
        // 
        // dgvCart
        // 
        dgvCart.AllowUserToAddRows = false;
        dgvCart.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgvCart.Dock = DockStyle.Fill;
        dgvCart.Location = new Point(442, 101);
        dgvCart.Name = "dgvCart";
        dgvCart.Size = new Size(367, 288);
        dgvCart.TabIndex = 1;
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 6;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 5.5F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 44.5F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 44.5F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 5.5F));
        tableLayoutPanel1.Controls.Add(dgvCart, 3, 3);
        tableLayoutPanel1.Controls.Add(availableItemsPanel, 1, 3);
        tableLayoutPanel1.Controls.Add(addToBillButton, 1, 5);
        tableLayoutPanel1.Controls.Add(removeSelectedItemButton, 3, 5);
        tableLayoutPanel1.Controls.Add(lblBillingPlayerName, 1, 4);
        tableLayoutPanel1.Controls.Add(label1, 1, 0);
        tableLayoutPanel1.Controls.Add(lblFooter, 1, 6);
        tableLayoutPanel1.Controls.Add(txtItemsFilter, 1, 2);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.ForeColor = SystemColors.Control;
        tableLayoutPanel1.Location = new Point(0, 0);
        tableLayoutPanel1.Margin = new Padding(30, 3, 30, 3);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 9;
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 5.5F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 89F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 5.5F));
        tableLayoutPanel1.Size = new Size(879, 561);
        tableLayoutPanel1.TabIndex = 0;
        // 
        // availableItemsPanel
        // 
        availableItemsPanel.AutoScroll = true;
        availableItemsPanel.BackColor = Color.Transparent;
        availableItemsPanel.Dock = DockStyle.Fill;
        availableItemsPanel.Location = new Point(49, 101);
        availableItemsPanel.Name = "availableItemsPanel";
        availableItemsPanel.Size = new Size(367, 288);
        availableItemsPanel.TabIndex = 0;
        // 
        // addToBillButton
        // 
        addToBillButton.Anchor = AnchorStyles.Right;
        addToBillButton.AutoSize = true;
        addToBillButton.Location = new Point(161, 425);
        addToBillButton.Margin = new Padding(3, 3, 10, 3);
        addToBillButton.MinimumSize = new Size(160, 40);
        addToBillButton.Name = "addToBillButton";
        addToBillButton.Size = new Size(248, 40);
        addToBillButton.TabIndex = 2;
        addToBillButton.Text = "Add to Match Bill";
        addToBillButton.UseVisualStyleBackColor = true;
        // 
        // removeSelectedItemButton
        // 
        removeSelectedItemButton.Anchor = AnchorStyles.Left;
        removeSelectedItemButton.AutoSize = true;
        removeSelectedItemButton.Location = new Point(449, 425);
        removeSelectedItemButton.Margin = new Padding(10, 3, 3, 3);
        removeSelectedItemButton.MinimumSize = new Size(160, 40);
        removeSelectedItemButton.Name = "removeSelectedItemButton";
        removeSelectedItemButton.Size = new Size(248, 40);
        removeSelectedItemButton.TabIndex = 3;
        removeSelectedItemButton.Text = "Remove Selected Item";
        removeSelectedItemButton.UseVisualStyleBackColor = true;
        // 
        // lblBillingPlayerName
        // 
        lblBillingPlayerName.Anchor = AnchorStyles.None;
        lblBillingPlayerName.AutoSize = true;
        tableLayoutPanel1.SetColumnSpan(lblBillingPlayerName, 3);
        lblBillingPlayerName.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
        lblBillingPlayerName.Location = new Point(375, 396);
        lblBillingPlayerName.Name = "lblBillingPlayerName";
        lblBillingPlayerName.Size = new Size(108, 21);
        lblBillingPlayerName.TabIndex = 9;
        lblBillingPlayerName.Tag = "Header";
        lblBillingPlayerName.Text = "Player Name";
        // 
        // label1
        // 
        label1.Anchor = AnchorStyles.None;
        label1.AutoSize = true;
        tableLayoutPanel1.SetColumnSpan(label1, 3);
        label1.ForeColor = SystemColors.MenuHighlight;
        label1.Location = new Point(384, 21);
        label1.Name = "label1";
        tableLayoutPanel1.SetRowSpan(label1, 2);
        label1.Size = new Size(90, 15);
        label1.TabIndex = 4;
        label1.Tag = "SubHeader";
        label1.Text = "Available Items:";
        // 
        // lblFooter
        // 
        lblFooter.Anchor = AnchorStyles.None;
        lblFooter.AutoSize = true;
        tableLayoutPanel1.SetColumnSpan(lblFooter, 3);
        lblFooter.ForeColor = SystemColors.Highlight;
        lblFooter.Location = new Point(410, 479);
        lblFooter.Name = "lblFooter";
        lblFooter.Size = new Size(38, 15);
        lblFooter.TabIndex = 8;
        lblFooter.Text = "label3";
        // 
        // txtItemsFilter
        // 
        txtItemsFilter.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        txtItemsFilter.Location = new Point(49, 66);
        txtItemsFilter.Name = "txtItemsFilter";
        txtItemsFilter.Size = new Size(367, 23);
        txtItemsFilter.TabIndex = 10;
        txtItemsFilter.TextChanged += txtItemsFilter_TextChanged;
        txtItemsFilter.Enter += txtItemsFilter_Enter;
        // 
        // AddCanteenItemForm
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(879, 561);
        Controls.Add(tableLayoutPanel1);
        Icon = (Icon) resources.GetObject("$this.Icon");
        Name = "AddCanteenItemForm";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Add Canteen Item";
        WindowState = FormWindowState.Maximized;
        KeyDown += AddCanteenItemForm_KeyDown;
        ((System.ComponentModel.ISupportInitialize) dgvCart).EndInit();
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ResumeLayout(false);
    }

    private TableLayoutPanel tableLayoutPanel1;
    private Button addToBillButton;
    private Button removeSelectedItemButton;
    private Label label1;
    private FlowLayoutPanel availableItemsPanel;
    private Label lblFooter;
    private Label lblBillingPlayerName;
    private DataGridView dgvCart;
    private TextBox txtItemsFilter;
}

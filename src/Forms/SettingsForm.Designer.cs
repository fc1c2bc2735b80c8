using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Forms
{
    partial class SettingsForm
    {
        private void InitializeEventHandlers()
        {
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.btnSaveAll.Click += new System.EventHandler(this.BtnSaveAll_Click);
            this.btnCancel.Click += (s, e) => this.Close();
            this.tabControlSettings.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.TabControlSettings_DrawItem);
            this.tabControlSettings.SelectedIndexChanged += new System.EventHandler(this.TabControlSettings_SelectedIndexChanged);
            this.dgvTables.SelectionChanged += new System.EventHandler(this.DgvTables_SelectionChanged);
            this.btnAddTable.Click += new System.EventHandler(this.BtnAddTable_Click);
            this.btnClearTableForm.Click += new System.EventHandler(this.BtnClearTableForm_Click);
            this.btnRemoveTable.Click += new System.EventHandler(this.BtnRemoveTable_Click);
            this.txtTableName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTableName_KeyDown);
            this.txtMemberName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMemberName_KeyDown);
            this.txtMemberPhone.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMemberPhone_KeyDown);
            this.btnAddMember.Click += new System.EventHandler(this.BtnAddMember_Click);
            this.btnRemoveMember.Click += new System.EventHandler(this.BtnRemoveMember_Click);
            this.nud6RedFramesOwned.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nud6RedFramesOwned.Select(0, nud6RedFramesOwned.Text.Length); });
            this.nud10RedFramesOwned.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nud10RedFramesOwned.Select(0, nud10RedFramesOwned.Text.Length); });
            this.nud15RedFramesOwned.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nud15RedFramesOwned.Select(0, nud15RedFramesOwned.Text.Length); });
            this.txtCanteenItemName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCanteenItemName_KeyDown);
            this.nudSalePrice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudSalePrice_KeyDown);
            this.nudPurchasePrice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudPurchasePrice_KeyDown);
            this.nud6RedFramesOwned.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nud6RedFramesOwned.Select(0, nud6RedFramesOwned.Text.Length); });
            this.nud10RedFramesOwned.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nud10RedFramesOwned.Select(0, nud10RedFramesOwned.Text.Length); });
            this.nud15RedFramesOwned.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nud15RedFramesOwned.Select(0, nud15RedFramesOwned.Text.Length); });
            // Add highlight-on-focus for all Timed Billing NumericUpDowns
            this.nudPerFrameRate6Red.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nudPerFrameRate6Red.Select(0, nudPerFrameRate6Red.Text.Length); });
            this.nudPerFrameRate10Red.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nudPerFrameRate10Red.Select(0, nudPerFrameRate10Red.Text.Length); });
            this.nudPerFrameRate15Red.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nudPerFrameRate15Red.Select(0, nudPerFrameRate15Red.Text.Length); });
            this.nudPerMinuteRate.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nudPerMinuteRate.Select(0, nudPerMinuteRate.Text.Length); });
            this.nudSpecialTablePerFrameRate6Red.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nudSpecialTablePerFrameRate6Red.Select(0, nudSpecialTablePerFrameRate6Red.Text.Length); });
            this.nudSpecialTablePerFrameRate10Red.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nudSpecialTablePerFrameRate10Red.Select(0, nudSpecialTablePerFrameRate10Red.Text.Length); });
            this.nudSpecialTablePerFrameRate15Red.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nudSpecialTablePerFrameRate15Red.Select(0, nudSpecialTablePerFrameRate15Red.Text.Length); });
            this.nudSpecialTablePerMinuteRate.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nudSpecialTablePerMinuteRate.Select(0, nudSpecialTablePerMinuteRate.Text.Length); });
            this.nudBilliardPerGameRate.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nudBilliardPerGameRate.Select(0, nudBilliardPerGameRate.Text.Length); });
            this.nudBilliardPerMinuteRate.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nudBilliardPerMinuteRate.Select(0, nudBilliardPerMinuteRate.Text.Length); });
            this.nudSpecialBilliardPerGameRate.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nudSpecialBilliardPerGameRate.Select(0, nudSpecialBilliardPerGameRate.Text.Length); });
            this.nudSpecialBilliardPerMinuteRate.Enter += new System.EventHandler(delegate (object? sender, EventArgs e) { nudSpecialBilliardPerMinuteRate.Select(0, nudSpecialBilliardPerMinuteRate.Text.Length); });
            // Enter-key chain: 6R → 10R → 15R → Per Min → Billiard Per Game → Billiard Per Min → Special 6R → ... → Special Billiard Per Min → Save
            this.chkEnablePrinting.CheckedChanged += new System.EventHandler(this.chkEnablePrinting_CheckedChanged);
            this.nudPerFrameRate6Red.KeyUp += new KeyEventHandler(delegate (object? s, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) nudPerFrameRate10Red.Focus(); });
            this.nudPerFrameRate10Red.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) nudPerFrameRate15Red.Focus(); });
            this.nudPerFrameRate15Red.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) nudPerMinuteRate.Focus(); });
            this.nudPerMinuteRate.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) nudBilliardPerGameRate.Focus(); });
            this.nudBilliardPerGameRate.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) nudBilliardPerMinuteRate.Focus(); });
            this.nudBilliardPerMinuteRate.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) nudSpecialTablePerFrameRate6Red.Focus(); });
            this.nudSpecialTablePerFrameRate6Red.KeyUp += new KeyEventHandler(delegate (object? s, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) nudSpecialTablePerFrameRate10Red.Focus(); });
            this.nudSpecialTablePerFrameRate10Red.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) nudSpecialTablePerFrameRate15Red.Focus(); });
            this.nudSpecialTablePerFrameRate15Red.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) nudSpecialTablePerMinuteRate.Focus(); });
            this.nudSpecialTablePerMinuteRate.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) nudSpecialBilliardPerGameRate.Focus(); });
            this.nudSpecialBilliardPerGameRate.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) nudSpecialBilliardPerMinuteRate.Focus(); });
            this.nudSpecialBilliardPerMinuteRate.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) { if (nudSpecialTablePerFrameRate6Red.Enabled) nudSpecialTablePerFrameRate6Red.Focus(); else btnSaveAll.PerformClick(); } });
            // Enter-key chain: Printers → Currency → Billing Mode → Theme → Overselling → Rounding → Save
            this.cmbPrinters.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) txtCurrencySymbol.Focus(); });
            this.txtCurrencySymbol.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) cmbDefaultBillingMode.Focus(); });
            this.cmbDefaultBillingMode.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) cmbDefaultTheme.Focus(); });
            this.cmbDefaultTheme.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) chkAllowOverselling.Focus(); });
            this.chkAllowOverselling.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) chkIsRoundingEnabled.Focus(); });
            this.chkIsRoundingEnabled.KeyUp += new KeyEventHandler(delegate (object? sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) btnSaveAll.PerformClick(); });
            this.chkReservations.CheckedChanged += new System.EventHandler(this.ChkReservations_CheckedChanged);
        }

        private void TabControlSettings_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (tabControlSettings.SelectedTab == tabPageSpecialTable)
            {
                nudPerFrameRate6Red.Focus();
                nudPerFrameRate6Red.Select(0, nudPerFrameRate6Red.Text.Length);
            }
            else if (tabControlSettings.SelectedTab == tabPageCanteenItems)
            {
                ClearCanteenForm();
                txtCanteenItemName.Focus();
            }
            else if (tabControlSettings.SelectedTab == tabPageMembers)
                ClearMembersForm();
        }

        // --- MODERN UI: Custom TabControl Drawing ---
        private void TabControlSettings_DrawItem(object? sender, DrawItemEventArgs e)
        {
            var tabControl = sender as TabControl;
            if (tabControl == null) return;

            var g = e.Graphics;
            var tabBounds = tabControl.GetTabRect(e.Index);
            var tab = tabControl.TabPages[e.Index];

            Color headerBgColor, textColor;
            Color indicatorColor = AppTheme.AccentColor;

            if (e.State == DrawItemState.Selected)
            {
                headerBgColor = AppTheme.PrimaryColor;
                textColor = AppTheme.AccentColor;
            }
            else
            {
                headerBgColor = AppTheme.SecondaryColor;
                textColor = AppTheme.TextColor;
            }

            using (var backBrush = new SolidBrush(headerBgColor))
            {
                g.FillRectangle(backBrush, tabBounds);
            }

            var format = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };

            using (format)
            using (var textBrush = new SolidBrush(textColor))
            {
                g.DrawString(tab.Text, e.Font, textBrush, tabBounds, format);
            }

            if (e.State == DrawItemState.Selected)
            {
                using (var pen = new Pen(indicatorColor, 2))
                {
                    g.DrawLine(pen, tabBounds.Left, tabBounds.Bottom - 1, tabBounds.Right, tabBounds.Bottom - 1);
                }
            }
        }

        private void SettingsForm_Load(object? sender, EventArgs e)
        {
            string footerText = $"Developed by Contoso Ltd. Contact: {AppServices.Default.Configuration.GetClubConfiguration().ContactInfo}";

            lblFooter.Text = footerText;

            _clubConfig = new ClubConfiguration();
            string? isProStr = AppServices.Default.Configuration.GetConfigValue("IsPro");
            _clubConfig.IsPro = !string.IsNullOrEmpty(isProStr) && Convert.ToBoolean(isProStr);

            if (!_clubConfig.IsPro)
            {
                btnUpgradeToPro.Visible = true;
                ProFeatures(proActivated: false);
            }
            else
            {
                btnUpgradeToPro.Visible = false;
                ProFeatures(proActivated: true);
            }

            for (int i = 1; i <= this.footerLabelCount; i++)
            {
                if (this.Controls.Find($"lblFooter{i}", true).FirstOrDefault() is Label lbl)
                    lbl.Text = footerText;
            }

            ThemeManager.ApplyThemeToForm(this);

            // Populate static data for staff roles
            cmbRole.DataSource = Enum.GetValues(typeof(UserRole)).Cast<UserRole>().ToList();

            // Hide tabs the current user's role shouldn't touch:
            //   Tables + Billing → admin-only
            //   Users            → admin-only
            if (AuthManager.CurrentUser?.Role != UserRole.Admin)
            {
                tabControlSettings.TabPages.Remove(tabPageBilling);
                tabControlSettings.TabPages.Remove(tabPageTables);
                tabControlSettings.TabPages.Remove(tabPageUsers);
            }
            if (AuthManager.CurrentUser?.Role != UserRole.Admin)
                tabControlSettings.TabPages.Remove(tabPageUsers);

            BuildShiftManagementGroup();
            BuildCrossGameMoveGroup();

            // Canteen auto-cashbook entry — Admin only
            chkCanteenAutoCashbookEntry.Visible = AuthManager.CurrentUser?.Role == UserRole.Admin;

            ClearCanteenForm();

            LoadDataIntoUI();

            // Lock Timed Mode Billing Rule while any session is active
            bool hasActiveSessions = AppServices.Default.Tables.GetAll().Any(t => t.ActiveSessions?.Any() == true);
            if (hasActiveSessions)
            {
                grpTimedBillingRule.Enabled = false;
                grpTimedBillingRule.Text = "Timed Mode Billing Rule  ⚠ Cannot change while sessions are active";
            }
        }

        /// <summary>Injects the Shift Management GroupBox into the Timed Mode Billing tab.</summary>
        private void BuildShiftManagementGroup()
        {
            if (chkShiftsEnabled is not null) return;

            var grp = new GroupBox
            {
                Text = "Shift Management",
                Dock = DockStyle.Top,
                Padding = new Padding(6, 8, 6, 6),
                Height = 90,
                Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0)
            };

            chkShiftsEnabled = new CheckBox
            {
                Text = "Enable Shifts (login/logout cash count, End Shift on EOD)",
                AutoSize = true,
                Location = new Point(12, 25)
            };

            chkCashReconciliationEnabled = new CheckBox
            {
                Text = "Require Cash Reconciliation when ending shift",
                AutoSize = true,
                Location = new Point(30, 55)
            };
            chkShiftsEnabled.CheckedChanged += (s, e) =>
            {
                chkCashReconciliationEnabled.Enabled = chkShiftsEnabled.Checked;
                if (!chkShiftsEnabled.Checked) chkCashReconciliationEnabled.Checked = false;
            };

            grp.Controls.Add(chkShiftsEnabled);
            grp.Controls.Add(chkCashReconciliationEnabled);
            tabPageTimedBilling.Controls.Add(grp);
        }

        /// <summary>Injects the Cross-Game Move GroupBox into the Timed Mode Billing tab (Pro section).</summary>
        private void BuildCrossGameMoveGroup()
        {
            if (chkCrossGameMoveAskMode is not null) return;

            var grp = new GroupBox
            {
                Text = "Cross-Game Move (Pro)",
                Dock = DockStyle.Top,
                Padding = new Padding(6, 8, 6, 6),
                Height = 65,
                Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0)
            };

            chkCrossGameMoveAskMode = new CheckBox
            {
                Text = "Ask for billing mode when moving a player across game categories",
                AutoSize = true,
                Location = new Point(12, 28)
            };
            grp.Controls.Add(chkCrossGameMoveAskMode);
            tabPageTimedBilling.Controls.Add(grp);
        }

        private void ProFeatures(bool proActivated)
        {
            // Special Table Smart Rates
            nudSpecialTablePerFrameRate6Red.Enabled = proActivated;
            nudSpecialTablePerFrameRate10Red.Enabled = proActivated;
            nudSpecialTablePerFrameRate15Red.Enabled = proActivated;
            nudSpecialTablePerMinuteRate.Enabled = proActivated;

            // Special Table Billiard Rates
            nudSpecialBilliardPerGameRate.Enabled = proActivated;
            nudSpecialBilliardPerMinuteRate.Enabled = proActivated;

            // Theme
            cmbDefaultTheme.Enabled = proActivated;
            lblDefaultTheme.Text = proActivated ? "Default Theme" : "Theme (Pro Feature)";

            chkIsSpecialTable.Enabled = proActivated;
            chkIsSpecialTable.Text = proActivated ? "Special Table" : "Special Table (Pro Feature)";
            label33.Text = proActivated ? "Special Table Prices" : "Special Table Prices (Pro Feature)";

            if (chkCrossGameMoveAskMode is not null)
            {
                chkCrossGameMoveAskMode.Enabled = proActivated;
                chkCrossGameMoveAskMode.Text = proActivated
                    ? "Ask for billing mode when moving a player across game categories"
                    : "Ask for billing mode when moving a player across game categories (Pro)";
            }
        }
            /// <summary>
        /// Creates the screen's controls: a tab each for tables, members, canteen items, rates,
        /// timed billing, general settings, reservation rules and users, above the Save and Cancel
        /// bar. The grids' columns are built by the refresh methods, but for the users grid's.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            userBindingSource = new BindingSource(components);
            canteenItemBindingSource = new BindingSource(components);
            tabControlSettings = new TabControl();
            tabPageTables = new TabPage();
            tabPageMembers = new TabPage();
            tabPageCanteenItems = new TabPage();
            tabPageSpecialTable = new TabPage();
            tabPageTimedBilling = new TabPage();
            tabPageBilling = new TabPage();
            tabPageReservations = new TabPage();
            tabPageUsers = new TabPage();
            tableLayoutPanel1 = new TableLayoutPanel();
            btnUpgradeToPro = new Button();
            lblFooter = new Label();
            btnSaveAll = new Button();
            btnCancel = new Button();
            // Tables
            tableLayoutPanel2 = new TableLayoutPanel();
            tableLayoutPanel3 = new TableLayoutPanel();
            label3 = new Label();
            txtTableName = new TextBox();
            lblGameCategory = new Label();
            cmbGameCategory = new ComboBox();
            chkIsSpecialTable = new CheckBox();
            tableLayoutPanel5 = new TableLayoutPanel();
            btnAddTable = new Button();
            btnRemoveTable = new Button();
            btnClearTableForm = new Button();
            dgvTables = new DataGridView();
            // Members
            tableLayoutPanel6 = new TableLayoutPanel();
            tableLayoutPanel7 = new TableLayoutPanel();
            label6 = new Label();
            txtMemberName = new TextBox();
            label7 = new Label();
            txtMemberPhone = new TextBox();
            label34 = new Label();
            nud6RedFramesOwned = new NumericUpDown();
            label35 = new Label();
            nud10RedFramesOwned = new NumericUpDown();
            label36 = new Label();
            nud15RedFramesOwned = new NumericUpDown();
            tableLayoutPanel9 = new TableLayoutPanel();
            btnAddMember = new Button();
            btnUpdateMember = new Button();
            btnRemoveMember = new Button();
            dgvMembers = new DataGridView();
            // Canteen items
            tableLayoutPanel10 = new TableLayoutPanel();
            tableLayoutPanel12 = new TableLayoutPanel();
            label8 = new Label();
            txtCanteenItemName = new TextBox();
            label9 = new Label();
            nudSalePrice = new NumericUpDown();
            label10 = new Label();
            nudPurchasePrice = new NumericUpDown();
            label29 = new Label();
            nudLowStock = new NumericUpDown();
            chkCanteenAutoCashbookEntry = new CheckBox();
            tableLayoutPanel13 = new TableLayoutPanel();
            btnAddCanteenItem = new Button();
            btnRemoveCanteenItem = new Button();
            btnClearCanteenItem = new Button();
            btnRecordPurchases = new Button();
            dgvCanteenItems = new DataGridView();
            // Rates
            tableLayoutPanel22 = new TableLayoutPanel();
            label27 = new Label();
            label33 = new Label();
            label30 = new Label();
            nudPerFrameRate6Red = new NumericUpDown();
            nudSpecialTablePerFrameRate6Red = new NumericUpDown();
            label31 = new Label();
            nudPerFrameRate10Red = new NumericUpDown();
            nudSpecialTablePerFrameRate10Red = new NumericUpDown();
            label32 = new Label();
            nudPerFrameRate15Red = new NumericUpDown();
            nudSpecialTablePerFrameRate15Red = new NumericUpDown();
            label17 = new Label();
            nudPerMinuteRate = new NumericUpDown();
            nudSpecialTablePerMinuteRate = new NumericUpDown();
            lblBilliardPerGame = new Label();
            nudBilliardPerGameRate = new NumericUpDown();
            nudSpecialBilliardPerGameRate = new NumericUpDown();
            lblBilliardPerMinute = new Label();
            nudBilliardPerMinuteRate = new NumericUpDown();
            nudSpecialBilliardPerMinuteRate = new NumericUpDown();
            // Timed billing
            grpTimedBillingRule = new GroupBox();
            flowLayoutPanelTimedBilling = new FlowLayoutPanel();
            _rbEachPlayerFullTime = new RadioButton();
            _rbOnePlayerPays = new RadioButton();
            _rbSplitBill = new RadioButton();
            lblTimedBillingDescription = new Label();
            // General
            tableLayoutPanel14 = new TableLayoutPanel();
            chkEnablePrinting = new CheckBox();
            label14 = new Label();
            cmbPrinters = new ComboBox();
            chkAutoPrint = new CheckBox();
            label15 = new Label();
            txtCurrencySymbol = new TextBox();
            label16 = new Label();
            cmbDefaultBillingMode = new ComboBox();
            lblDefaultTheme = new Label();
            cmbDefaultTheme = new ComboBox();
            chkAllowOverselling = new CheckBox();
            chkIsRoundingEnabled = new CheckBox();
            chkReservations = new CheckBox();
            grpCreditPrintSettings = new GroupBox();
            rbCreditReportDirectPrint = new RadioButton();
            rbCreditReportConfirmPrint = new RadioButton();
            lblCreditPrintThreshold = new Label();
            nudCreditReportThreshold = new NumericUpDown();
            lblCreditPrintThresholdHelp = new Label();
            tableLayoutPanel11 = new TableLayoutPanel();
            btnClubSettings = new Button();
            btnBackup = new Button();
            btnRestore = new Button();
            // Reservations
            tableLayoutPanelReservations = new TableLayoutPanel();
            lblReservationsDescription = new Label();
            grpReservationGap = new GroupBox();
            chkReservationGapEnabled = new CheckBox();
            lblReservationGapMinutes = new Label();
            nudReservationGapMinutes = new NumericUpDown();
            grpReservationBasisAndHold = new GroupBox();
            lblReservationDefaultChargeBasis = new Label();
            cmbReservationDefaultChargeBasis = new ComboBox();
            lblReservationHoldMinutes = new Label();
            nudReservationHoldMinutes = new NumericUpDown();
            grpReservationOvertime = new GroupBox();
            lblReservationOvertimePolicy = new Label();
            cmbReservationOvertimePolicy = new ComboBox();
            lblReservationOvertimeGraceMinutes = new Label();
            nudReservationOvertimeGraceMinutes = new NumericUpDown();
            lblReservationOvertimeRate = new Label();
            nudReservationOvertimeRate = new NumericUpDown();
            grpReservationEarlyEnd = new GroupBox();
            lblReservationFixedEarlyEndPolicy = new Label();
            cmbReservationFixedEarlyEndPolicy = new ComboBox();
            grpReservationDeposit = new GroupBox();
            lblReservationDepositMode = new Label();
            cmbReservationDepositMode = new ComboBox();
            lblReservationDepositAmount = new Label();
            nudReservationDepositAmount = new NumericUpDown();
            lblReservationNoShowPolicy = new Label();
            cmbReservationNoShowPolicy = new ComboBox();
            grpReservationAutomation = new GroupBox();
            lblReservationAutomationLevel = new Label();
            cmbReservationAutomationLevel = new ComboBox();
            // Users
            tableLayoutPanel15 = new TableLayoutPanel();
            tableLayoutPanel16 = new TableLayoutPanel();
            label26 = new Label();
            txtUsername = new TextBox();
            label24 = new Label();
            txtPassword = new TextBox();
            label25 = new Label();
            cmbRole = new ComboBox();
            tableLayoutPanel18 = new TableLayoutPanel();
            btnAddUser = new Button();
            btnUpdateUser = new Button();
            btnDeleteUser = new Button();
            dgvUsers = new DataGridView();
            id = new DataGridViewTextBoxColumn();
            username = new DataGridViewTextBoxColumn();
            role = new DataGridViewTextBoxColumn();
            passwordHash = new DataGridViewTextBoxColumn();
            var numbers = new[]
            {
                nud6RedFramesOwned, nud10RedFramesOwned, nud15RedFramesOwned, nudSalePrice, nudPurchasePrice, nudLowStock,
                nudPerFrameRate6Red, nudSpecialTablePerFrameRate6Red, nudPerFrameRate10Red, nudSpecialTablePerFrameRate10Red,
                nudPerFrameRate15Red, nudSpecialTablePerFrameRate15Red, nudPerMinuteRate, nudSpecialTablePerMinuteRate,
                nudBilliardPerGameRate, nudSpecialBilliardPerGameRate, nudBilliardPerMinuteRate, nudSpecialBilliardPerMinuteRate,
                nudCreditReportThreshold, nudReservationGapMinutes, nudReservationHoldMinutes, nudReservationOvertimeGraceMinutes,
                nudReservationOvertimeRate, nudReservationDepositAmount
            };
            foreach (var nud in numbers) ((System.ComponentModel.ISupportInitialize)nud).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dgvTables).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dgvMembers).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dgvCanteenItems).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dgvUsers).BeginInit();
            ((System.ComponentModel.ISupportInitialize)userBindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)canteenItemBindingSource).BeginInit();
            tabControlSettings.SuspendLayout();
            SuspendLayout();
            // 
            // tabControlSettings
            // 
            tabControlSettings.Controls.Add(tabPageTables);
            tabControlSettings.Controls.Add(tabPageMembers);
            tabControlSettings.Controls.Add(tabPageCanteenItems);
            tabControlSettings.Controls.Add(tabPageSpecialTable);
            tabControlSettings.Controls.Add(tabPageTimedBilling);
            tabControlSettings.Controls.Add(tabPageBilling);
            tabControlSettings.Controls.Add(tabPageReservations);
            tabControlSettings.Controls.Add(tabPageUsers);
            tabControlSettings.Dock = DockStyle.Fill;
            tabControlSettings.Name = "tabControlSettings";
            tabPageTables.Controls.Add(tableLayoutPanel2);
            tabPageTables.Name = "tabPageTables";
            tabPageTables.Padding = new Padding(8);
            tabPageTables.Text = "Tables";
            tabPageMembers.Controls.Add(tableLayoutPanel6);
            tabPageMembers.Name = "tabPageMembers";
            tabPageMembers.Padding = new Padding(8);
            tabPageMembers.Text = "Members";
            tabPageCanteenItems.Controls.Add(tableLayoutPanel10);
            tabPageCanteenItems.Name = "tabPageCanteenItems";
            tabPageCanteenItems.Padding = new Padding(8);
            tabPageCanteenItems.Text = "Canteen Items";
            tabPageSpecialTable.Controls.Add(tableLayoutPanel22);
            tabPageSpecialTable.Name = "tabPageSpecialTable";
            tabPageSpecialTable.Padding = new Padding(8);
            tabPageSpecialTable.Text = "Rates";
            tabPageTimedBilling.Controls.Add(grpTimedBillingRule);
            tabPageTimedBilling.Name = "tabPageTimedBilling";
            tabPageTimedBilling.Padding = new Padding(8);
            tabPageTimedBilling.Text = "Timed Billing";
            tabPageBilling.Controls.Add(tableLayoutPanel14);
            tabPageBilling.Name = "tabPageBilling";
            tabPageBilling.Padding = new Padding(8);
            tabPageBilling.Text = "General";
            tabPageReservations.Controls.Add(tableLayoutPanelReservations);
            tabPageReservations.Name = "tabPageReservations";
            tabPageReservations.Padding = new Padding(8);
            tabPageReservations.Text = "Reservations";
            tabPageUsers.Controls.Add(tableLayoutPanel15);
            tabPageUsers.Name = "tabPageUsers";
            tabPageUsers.Padding = new Padding(8);
            tabPageUsers.Text = "Users";
            // 
            // tableLayoutPanel1: the bar under the tabs
            // 
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayoutPanel1.Controls.Add(btnUpgradeToPro, 0, 0);
            tableLayoutPanel1.Controls.Add(lblFooter, 1, 0);
            tableLayoutPanel1.Controls.Add(btnSaveAll, 2, 0);
            tableLayoutPanel1.Controls.Add(btnCancel, 3, 0);
            tableLayoutPanel1.Dock = DockStyle.Bottom;
            tableLayoutPanel1.Height = 56;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            btnUpgradeToPro.Anchor = AnchorStyles.Left;
            btnUpgradeToPro.Name = "btnUpgradeToPro";
            btnUpgradeToPro.Tag = "Accent";
            btnUpgradeToPro.Text = "Upgrade";
            btnUpgradeToPro.Click += new System.EventHandler(btnUpgradeToPro_Click);
            lblFooter.Dock = DockStyle.Fill;
            lblFooter.Name = "lblFooter";
            lblFooter.TextAlign = ContentAlignment.MiddleCenter;
            btnSaveAll.Anchor = AnchorStyles.Right;
            btnSaveAll.Name = "btnSaveAll";
            btnSaveAll.Tag = "Accent";
            btnSaveAll.Text = "Save";
            btnCancel.Anchor = AnchorStyles.Right;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            // 
            // Tables tab
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55F));
            tableLayoutPanel2.Controls.Add(tableLayoutPanel3, 0, 0);
            tableLayoutPanel2.Controls.Add(dgvTables, 1, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65F));
            tableLayoutPanel3.Controls.Add(label3, 0, 0);
            tableLayoutPanel3.Controls.Add(txtTableName, 1, 0);
            tableLayoutPanel3.Controls.Add(lblGameCategory, 0, 1);
            tableLayoutPanel3.Controls.Add(cmbGameCategory, 1, 1);
            tableLayoutPanel3.Controls.Add(chkIsSpecialTable, 1, 2);
            tableLayoutPanel3.Controls.Add(tableLayoutPanel5, 0, 3);
            tableLayoutPanel3.SetColumnSpan(tableLayoutPanel5, 2);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 5;
            for (int row = 0; row < 3; row++) tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 44F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            label3.Anchor = AnchorStyles.Left;
            label3.AutoSize = true;
            label3.Text = "Table Name:";
            txtTableName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtTableName.Name = "txtTableName";
            lblGameCategory.Anchor = AnchorStyles.Left;
            lblGameCategory.AutoSize = true;
            lblGameCategory.Text = "Game:";
            cmbGameCategory.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            cmbGameCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            // In TableGameCategory's order: the selected index is the category.
            cmbGameCategory.Items.AddRange(new object[] { "Snooker", "Billiards" });
            cmbGameCategory.Name = "cmbGameCategory";
            chkIsSpecialTable.Anchor = AnchorStyles.Left;
            chkIsSpecialTable.AutoSize = true;
            chkIsSpecialTable.Name = "chkIsSpecialTable";
            chkIsSpecialTable.Text = "Special Table";
            tableLayoutPanel5.AutoSize = true;
            tableLayoutPanel5.ColumnCount = 3;
            tableLayoutPanel5.Controls.Add(btnAddTable, 0, 0);
            tableLayoutPanel5.Controls.Add(btnRemoveTable, 1, 0);
            tableLayoutPanel5.Controls.Add(btnClearTableForm, 2, 0);
            tableLayoutPanel5.Dock = DockStyle.Fill;
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 1;
            btnAddTable.Name = "btnAddTable";
            btnAddTable.Tag = "Accent";
            btnAddTable.Text = "Add Table";
            btnRemoveTable.Name = "btnRemoveTable";
            btnRemoveTable.Text = "Remove Table";
            btnClearTableForm.Name = "btnClearTableForm";
            btnClearTableForm.Text = "Clear";
            dgvTables.AllowUserToAddRows = false;
            dgvTables.AllowUserToDeleteRows = false;
            dgvTables.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvTables.Dock = DockStyle.Fill;
            dgvTables.MultiSelect = false;
            dgvTables.Name = "dgvTables";
            dgvTables.ReadOnly = true;
            dgvTables.RowHeadersVisible = false;
            dgvTables.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // 
            // Members tab
            // 
            tableLayoutPanel6.ColumnCount = 2;
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45F));
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55F));
            tableLayoutPanel6.Controls.Add(tableLayoutPanel7, 0, 0);
            tableLayoutPanel6.Controls.Add(dgvMembers, 1, 0);
            tableLayoutPanel6.Dock = DockStyle.Fill;
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            tableLayoutPanel6.RowCount = 1;
            tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel7.ColumnCount = 2;
            tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            tableLayoutPanel7.Controls.Add(label6, 0, 0);
            tableLayoutPanel7.Controls.Add(txtMemberName, 1, 0);
            tableLayoutPanel7.Controls.Add(label7, 0, 1);
            tableLayoutPanel7.Controls.Add(txtMemberPhone, 1, 1);
            tableLayoutPanel7.Controls.Add(label34, 0, 2);
            tableLayoutPanel7.Controls.Add(nud6RedFramesOwned, 1, 2);
            tableLayoutPanel7.Controls.Add(label35, 0, 3);
            tableLayoutPanel7.Controls.Add(nud10RedFramesOwned, 1, 3);
            tableLayoutPanel7.Controls.Add(label36, 0, 4);
            tableLayoutPanel7.Controls.Add(nud15RedFramesOwned, 1, 4);
            tableLayoutPanel7.Controls.Add(tableLayoutPanel9, 0, 5);
            tableLayoutPanel7.SetColumnSpan(tableLayoutPanel9, 2);
            tableLayoutPanel7.Dock = DockStyle.Fill;
            tableLayoutPanel7.Name = "tableLayoutPanel7";
            tableLayoutPanel7.RowCount = 7;
            for (int row = 0; row < 5; row++) tableLayoutPanel7.RowStyles.Add(new RowStyle(SizeType.Absolute, 44F));
            tableLayoutPanel7.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel7.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            label6.Anchor = AnchorStyles.Left;
            label6.AutoSize = true;
            label6.Text = "Name:";
            txtMemberName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtMemberName.Name = "txtMemberName";
            label7.Anchor = AnchorStyles.Left;
            label7.AutoSize = true;
            label7.Text = "Phone:";
            txtMemberPhone.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtMemberPhone.Name = "txtMemberPhone";
            label34.Anchor = AnchorStyles.Left;
            label34.AutoSize = true;
            label34.Text = "6-Red Frames Owned:";
            nud6RedFramesOwned.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            nud6RedFramesOwned.Maximum = 100000;
            nud6RedFramesOwned.Name = "nud6RedFramesOwned";
            label35.Anchor = AnchorStyles.Left;
            label35.AutoSize = true;
            label35.Text = "10-Red Frames Owned:";
            nud10RedFramesOwned.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            nud10RedFramesOwned.Maximum = 100000;
            nud10RedFramesOwned.Name = "nud10RedFramesOwned";
            label36.Anchor = AnchorStyles.Left;
            label36.AutoSize = true;
            label36.Text = "15-Red Frames Owned:";
            nud15RedFramesOwned.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            nud15RedFramesOwned.Maximum = 100000;
            nud15RedFramesOwned.Name = "nud15RedFramesOwned";
            tableLayoutPanel9.AutoSize = true;
            tableLayoutPanel9.ColumnCount = 3;
            tableLayoutPanel9.Controls.Add(btnAddMember, 0, 0);
            tableLayoutPanel9.Controls.Add(btnUpdateMember, 1, 0);
            tableLayoutPanel9.Controls.Add(btnRemoveMember, 2, 0);
            tableLayoutPanel9.Dock = DockStyle.Fill;
            tableLayoutPanel9.Name = "tableLayoutPanel9";
            tableLayoutPanel9.RowCount = 1;
            btnAddMember.Name = "btnAddMember";
            btnAddMember.Tag = "Accent";
            btnAddMember.Text = "Add Member";
            btnUpdateMember.Name = "btnUpdateMember";
            btnUpdateMember.Text = "Update";
            btnUpdateMember.Click += new System.EventHandler(btnUpdateMember_Click);
            btnRemoveMember.Name = "btnRemoveMember";
            btnRemoveMember.Text = "Remove";
            dgvMembers.AllowUserToAddRows = false;
            dgvMembers.AllowUserToDeleteRows = false;
            dgvMembers.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvMembers.Dock = DockStyle.Fill;
            dgvMembers.MultiSelect = false;
            dgvMembers.Name = "dgvMembers";
            dgvMembers.ReadOnly = true;
            dgvMembers.RowHeadersVisible = false;
            dgvMembers.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvMembers.SelectionChanged += new System.EventHandler(dgvMembers_SelectionChanged);
            // 
            // Canteen items tab
            // 
            tableLayoutPanel10.ColumnCount = 2;
            tableLayoutPanel10.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45F));
            tableLayoutPanel10.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55F));
            tableLayoutPanel10.Controls.Add(tableLayoutPanel12, 0, 0);
            tableLayoutPanel10.Controls.Add(dgvCanteenItems, 1, 0);
            tableLayoutPanel10.Dock = DockStyle.Fill;
            tableLayoutPanel10.Name = "tableLayoutPanel10";
            tableLayoutPanel10.RowCount = 1;
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel12.ColumnCount = 2;
            tableLayoutPanel12.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            tableLayoutPanel12.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            tableLayoutPanel12.Controls.Add(label8, 0, 0);
            tableLayoutPanel12.Controls.Add(txtCanteenItemName, 1, 0);
            tableLayoutPanel12.Controls.Add(label9, 0, 1);
            tableLayoutPanel12.Controls.Add(nudSalePrice, 1, 1);
            tableLayoutPanel12.Controls.Add(label10, 0, 2);
            tableLayoutPanel12.Controls.Add(nudPurchasePrice, 1, 2);
            tableLayoutPanel12.Controls.Add(label29, 0, 3);
            tableLayoutPanel12.Controls.Add(nudLowStock, 1, 3);
            tableLayoutPanel12.Controls.Add(chkCanteenAutoCashbookEntry, 0, 4);
            tableLayoutPanel12.SetColumnSpan(chkCanteenAutoCashbookEntry, 2);
            tableLayoutPanel12.Controls.Add(tableLayoutPanel13, 0, 5);
            tableLayoutPanel12.SetColumnSpan(tableLayoutPanel13, 2);
            tableLayoutPanel12.Dock = DockStyle.Fill;
            tableLayoutPanel12.Name = "tableLayoutPanel12";
            tableLayoutPanel12.RowCount = 7;
            for (int row = 0; row < 5; row++) tableLayoutPanel12.RowStyles.Add(new RowStyle(SizeType.Absolute, 44F));
            tableLayoutPanel12.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel12.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            label8.Anchor = AnchorStyles.Left;
            label8.AutoSize = true;
            label8.Text = "Item Name:";
            txtCanteenItemName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtCanteenItemName.Name = "txtCanteenItemName";
            label9.Anchor = AnchorStyles.Left;
            label9.AutoSize = true;
            label9.Text = "Sale Price:";
            nudSalePrice.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            nudSalePrice.DecimalPlaces = 2;
            nudSalePrice.Maximum = 1000000;
            nudSalePrice.Name = "nudSalePrice";
            label10.Anchor = AnchorStyles.Left;
            label10.AutoSize = true;
            label10.Text = "Purchase Price:";
            nudPurchasePrice.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            nudPurchasePrice.DecimalPlaces = 2;
            nudPurchasePrice.Maximum = 1000000;
            nudPurchasePrice.Name = "nudPurchasePrice";
            label29.Anchor = AnchorStyles.Left;
            label29.AutoSize = true;
            label29.Text = "Low Stock Alert:";
            nudLowStock.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            nudLowStock.Maximum = 100000;
            nudLowStock.Name = "nudLowStock";
            chkCanteenAutoCashbookEntry.Anchor = AnchorStyles.Left;
            chkCanteenAutoCashbookEntry.AutoSize = true;
            chkCanteenAutoCashbookEntry.Name = "chkCanteenAutoCashbookEntry";
            chkCanteenAutoCashbookEntry.Text = "Record stock purchases in the cashbook";
            tableLayoutPanel13.AutoSize = true;
            tableLayoutPanel13.ColumnCount = 2;
            tableLayoutPanel13.Controls.Add(btnAddCanteenItem, 0, 0);
            tableLayoutPanel13.Controls.Add(btnRemoveCanteenItem, 1, 0);
            tableLayoutPanel13.Controls.Add(btnClearCanteenItem, 0, 1);
            tableLayoutPanel13.Controls.Add(btnRecordPurchases, 1, 1);
            tableLayoutPanel13.Dock = DockStyle.Fill;
            tableLayoutPanel13.Name = "tableLayoutPanel13";
            tableLayoutPanel13.RowCount = 2;
            btnAddCanteenItem.Name = "btnAddCanteenItem";
            btnAddCanteenItem.Tag = "Accent";
            btnAddCanteenItem.Text = "+";
            btnAddCanteenItem.Click += new System.EventHandler(BtnAddCanteenItem_Click);
            btnAddCanteenItem.KeyDown += new KeyEventHandler(btnAddCanteenItem_KeyDown);
            btnRemoveCanteenItem.Name = "btnRemoveCanteenItem";
            btnRemoveCanteenItem.Text = "-";
            btnRemoveCanteenItem.Click += new System.EventHandler(BtnRemoveCanteenItem_Click);
            btnClearCanteenItem.Name = "btnClearCanteenItem";
            btnClearCanteenItem.Text = "Clear";
            btnClearCanteenItem.Click += new System.EventHandler(btnClearCanteenItem_Click);
            btnRecordPurchases.Name = "btnRecordPurchases";
            btnRecordPurchases.Text = "Record Purchases";
            btnRecordPurchases.Click += new System.EventHandler(BtnRecordPurchases_Click);
            dgvCanteenItems.AllowUserToAddRows = false;
            dgvCanteenItems.AllowUserToDeleteRows = false;
            dgvCanteenItems.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvCanteenItems.Dock = DockStyle.Fill;
            dgvCanteenItems.MultiSelect = false;
            dgvCanteenItems.Name = "dgvCanteenItems";
            dgvCanteenItems.ReadOnly = true;
            dgvCanteenItems.RowHeadersVisible = false;
            dgvCanteenItems.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // 
            // Rates tab: a row per rate, normal tables beside special tables
            // 
            tableLayoutPanel22.ColumnCount = 3;
            tableLayoutPanel22.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            tableLayoutPanel22.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            tableLayoutPanel22.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            tableLayoutPanel22.Controls.Add(label27, 1, 0);
            tableLayoutPanel22.Controls.Add(label33, 2, 0);
            tableLayoutPanel22.Controls.Add(label30, 0, 1);
            tableLayoutPanel22.Controls.Add(nudPerFrameRate6Red, 1, 1);
            tableLayoutPanel22.Controls.Add(nudSpecialTablePerFrameRate6Red, 2, 1);
            tableLayoutPanel22.Controls.Add(label31, 0, 2);
            tableLayoutPanel22.Controls.Add(nudPerFrameRate10Red, 1, 2);
            tableLayoutPanel22.Controls.Add(nudSpecialTablePerFrameRate10Red, 2, 2);
            tableLayoutPanel22.Controls.Add(label32, 0, 3);
            tableLayoutPanel22.Controls.Add(nudPerFrameRate15Red, 1, 3);
            tableLayoutPanel22.Controls.Add(nudSpecialTablePerFrameRate15Red, 2, 3);
            tableLayoutPanel22.Controls.Add(label17, 0, 4);
            tableLayoutPanel22.Controls.Add(nudPerMinuteRate, 1, 4);
            tableLayoutPanel22.Controls.Add(nudSpecialTablePerMinuteRate, 2, 4);
            tableLayoutPanel22.Controls.Add(lblBilliardPerGame, 0, 5);
            tableLayoutPanel22.Controls.Add(nudBilliardPerGameRate, 1, 5);
            tableLayoutPanel22.Controls.Add(nudSpecialBilliardPerGameRate, 2, 5);
            tableLayoutPanel22.Controls.Add(lblBilliardPerMinute, 0, 6);
            tableLayoutPanel22.Controls.Add(nudBilliardPerMinuteRate, 1, 6);
            tableLayoutPanel22.Controls.Add(nudSpecialBilliardPerMinuteRate, 2, 6);
            tableLayoutPanel22.Dock = DockStyle.Fill;
            tableLayoutPanel22.Name = "tableLayoutPanel22";
            tableLayoutPanel22.RowCount = 8;
            for (int row = 0; row < 7; row++) tableLayoutPanel22.RowStyles.Add(new RowStyle(SizeType.Absolute, 48F));
            tableLayoutPanel22.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            label27.Anchor = AnchorStyles.Left;
            label27.AutoSize = true;
            label27.Tag = "SubHeader";
            label27.Text = "Normal Table Prices";
            label33.Anchor = AnchorStyles.Left;
            label33.AutoSize = true;
            label33.Tag = "SubHeader";
            label33.Text = "Special Table Prices";
            label30.Anchor = AnchorStyles.Left;
            label30.AutoSize = true;
            label30.Text = "Snooker 6-Red, per frame:";
            label31.Anchor = AnchorStyles.Left;
            label31.AutoSize = true;
            label31.Text = "Snooker 10-Red, per frame:";
            label32.Anchor = AnchorStyles.Left;
            label32.AutoSize = true;
            label32.Text = "Snooker 15-Red, per frame:";
            label17.Anchor = AnchorStyles.Left;
            label17.AutoSize = true;
            label17.Text = "Snooker, per minute:";
            lblBilliardPerGame.Anchor = AnchorStyles.Left;
            lblBilliardPerGame.AutoSize = true;
            lblBilliardPerGame.Text = "Billiards, per game:";
            lblBilliardPerMinute.Anchor = AnchorStyles.Left;
            lblBilliardPerMinute.AutoSize = true;
            lblBilliardPerMinute.Text = "Billiards, per minute:";
            nudPerFrameRate6Red.Name = "nudPerFrameRate6Red";
            nudSpecialTablePerFrameRate6Red.Name = "nudSpecialTablePerFrameRate6Red";
            nudPerFrameRate10Red.Name = "nudPerFrameRate10Red";
            nudSpecialTablePerFrameRate10Red.Name = "nudSpecialTablePerFrameRate10Red";
            nudPerFrameRate15Red.Name = "nudPerFrameRate15Red";
            nudSpecialTablePerFrameRate15Red.Name = "nudSpecialTablePerFrameRate15Red";
            nudPerMinuteRate.Name = "nudPerMinuteRate";
            nudSpecialTablePerMinuteRate.Name = "nudSpecialTablePerMinuteRate";
            nudBilliardPerGameRate.Name = "nudBilliardPerGameRate";
            nudSpecialBilliardPerGameRate.Name = "nudSpecialBilliardPerGameRate";
            nudBilliardPerMinuteRate.Name = "nudBilliardPerMinuteRate";
            nudSpecialBilliardPerMinuteRate.Name = "nudSpecialBilliardPerMinuteRate";
            foreach (var rate in numbers.Skip(6).Take(12))
            {
                rate.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                rate.DecimalPlaces = 2;
                rate.Maximum = 1000000;
            }
            // 
            // Timed billing tab
            // 
            grpTimedBillingRule.Controls.Add(flowLayoutPanelTimedBilling);
            grpTimedBillingRule.Dock = DockStyle.Top;
            grpTimedBillingRule.Height = 180;
            grpTimedBillingRule.Name = "grpTimedBillingRule";
            grpTimedBillingRule.Padding = new Padding(8);
            grpTimedBillingRule.Text = "Timed Mode Billing Rule";
            flowLayoutPanelTimedBilling.Controls.Add(_rbEachPlayerFullTime);
            flowLayoutPanelTimedBilling.Controls.Add(_rbOnePlayerPays);
            flowLayoutPanelTimedBilling.Controls.Add(_rbSplitBill);
            flowLayoutPanelTimedBilling.Controls.Add(lblTimedBillingDescription);
            flowLayoutPanelTimedBilling.Dock = DockStyle.Fill;
            flowLayoutPanelTimedBilling.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanelTimedBilling.Name = "flowLayoutPanelTimedBilling";
            _rbEachPlayerFullTime.AutoSize = true;
            _rbEachPlayerFullTime.Name = "_rbEachPlayerFullTime";
            _rbEachPlayerFullTime.Text = "Each player pays the full time";
            _rbOnePlayerPays.AutoSize = true;
            _rbOnePlayerPays.Name = "_rbOnePlayerPays";
            _rbOnePlayerPays.Text = "One player pays for the table";
            _rbSplitBill.AutoSize = true;
            _rbSplitBill.Name = "_rbSplitBill";
            _rbSplitBill.Text = "Split the bill equally";
            lblTimedBillingDescription.AutoSize = true;
            lblTimedBillingDescription.Name = "lblTimedBillingDescription";
            lblTimedBillingDescription.Text = "How a per-minute table's time is charged to its players. Point at a rule for an example.";
            // 
            // General tab
            // 
            tableLayoutPanel14.AutoScroll = true;
            tableLayoutPanel14.ColumnCount = 2;
            tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            tableLayoutPanel14.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65F));
            tableLayoutPanel14.Controls.Add(chkEnablePrinting, 1, 0);
            tableLayoutPanel14.Controls.Add(label14, 0, 1);
            tableLayoutPanel14.Controls.Add(cmbPrinters, 1, 1);
            tableLayoutPanel14.Controls.Add(chkAutoPrint, 1, 2);
            tableLayoutPanel14.Controls.Add(label15, 0, 3);
            tableLayoutPanel14.Controls.Add(txtCurrencySymbol, 1, 3);
            tableLayoutPanel14.Controls.Add(label16, 0, 4);
            tableLayoutPanel14.Controls.Add(cmbDefaultBillingMode, 1, 4);
            tableLayoutPanel14.Controls.Add(lblDefaultTheme, 0, 5);
            tableLayoutPanel14.Controls.Add(cmbDefaultTheme, 1, 5);
            tableLayoutPanel14.Controls.Add(chkAllowOverselling, 1, 6);
            tableLayoutPanel14.Controls.Add(chkIsRoundingEnabled, 1, 7);
            tableLayoutPanel14.Controls.Add(chkReservations, 1, 8);
            tableLayoutPanel14.Controls.Add(grpCreditPrintSettings, 0, 9);
            tableLayoutPanel14.SetColumnSpan(grpCreditPrintSettings, 2);
            tableLayoutPanel14.Controls.Add(tableLayoutPanel11, 0, 10);
            tableLayoutPanel14.SetColumnSpan(tableLayoutPanel11, 2);
            tableLayoutPanel14.Dock = DockStyle.Fill;
            tableLayoutPanel14.Name = "tableLayoutPanel14";
            tableLayoutPanel14.RowCount = 12;
            for (int row = 0; row < 9; row++) tableLayoutPanel14.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            tableLayoutPanel14.RowStyles.Add(new RowStyle(SizeType.Absolute, 120F));
            tableLayoutPanel14.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel14.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            chkEnablePrinting.Anchor = AnchorStyles.Left;
            chkEnablePrinting.AutoSize = true;
            chkEnablePrinting.Name = "chkEnablePrinting";
            chkEnablePrinting.Text = "Enable printing";
            label14.Anchor = AnchorStyles.Left;
            label14.AutoSize = true;
            label14.Text = "Printer:";
            cmbPrinters.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            cmbPrinters.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPrinters.Name = "cmbPrinters";
            chkAutoPrint.Anchor = AnchorStyles.Left;
            chkAutoPrint.AutoSize = true;
            chkAutoPrint.Name = "chkAutoPrint";
            chkAutoPrint.Text = "Print the receipt automatically after payment";
            chkAutoPrint.CheckedChanged += new System.EventHandler(chkAutoPrint_CheckedChanged);
            label15.Anchor = AnchorStyles.Left;
            label15.AutoSize = true;
            label15.Text = "Currency Symbol:";
            txtCurrencySymbol.Anchor = AnchorStyles.Left;
            txtCurrencySymbol.Name = "txtCurrencySymbol";
            txtCurrencySymbol.Width = 120;
            label16.Anchor = AnchorStyles.Left;
            label16.AutoSize = true;
            label16.Text = "Default Billing Mode:";
            cmbDefaultBillingMode.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            cmbDefaultBillingMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDefaultBillingMode.Items.AddRange(new object[] { "PerFrame", "PerMinute" });
            cmbDefaultBillingMode.Name = "cmbDefaultBillingMode";
            lblDefaultTheme.Anchor = AnchorStyles.Left;
            lblDefaultTheme.AutoSize = true;
            lblDefaultTheme.Text = "Default Theme";
            cmbDefaultTheme.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            cmbDefaultTheme.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDefaultTheme.Items.AddRange(new object[] { "Light", "Dark" });
            cmbDefaultTheme.Name = "cmbDefaultTheme";
            chkAllowOverselling.Anchor = AnchorStyles.Left;
            chkAllowOverselling.AutoSize = true;
            chkAllowOverselling.Name = "chkAllowOverselling";
            chkAllowOverselling.Text = "Allow selling canteen items beyond the stock";
            chkIsRoundingEnabled.Anchor = AnchorStyles.Left;
            chkIsRoundingEnabled.AutoSize = true;
            chkIsRoundingEnabled.Name = "chkIsRoundingEnabled";
            chkIsRoundingEnabled.Text = "Round game charges to the nearest 10";
            chkReservations.Anchor = AnchorStyles.Left;
            chkReservations.AutoSize = true;
            chkReservations.Name = "chkReservations";
            chkReservations.Text = "Reservations";
            grpCreditPrintSettings.Controls.Add(rbCreditReportDirectPrint);
            grpCreditPrintSettings.Controls.Add(rbCreditReportConfirmPrint);
            grpCreditPrintSettings.Controls.Add(lblCreditPrintThreshold);
            grpCreditPrintSettings.Controls.Add(nudCreditReportThreshold);
            grpCreditPrintSettings.Controls.Add(lblCreditPrintThresholdHelp);
            grpCreditPrintSettings.Dock = DockStyle.Fill;
            grpCreditPrintSettings.Name = "grpCreditPrintSettings";
            grpCreditPrintSettings.Text = "Credit Report Printing";
            rbCreditReportDirectPrint.AutoSize = true;
            rbCreditReportDirectPrint.Location = new Point(12, 28);
            rbCreditReportDirectPrint.Name = "rbCreditReportDirectPrint";
            rbCreditReportDirectPrint.Text = "Print directly";
            rbCreditReportConfirmPrint.AutoSize = true;
            rbCreditReportConfirmPrint.Location = new Point(220, 28);
            rbCreditReportConfirmPrint.Name = "rbCreditReportConfirmPrint";
            rbCreditReportConfirmPrint.Text = "Ask before printing";
            lblCreditPrintThreshold.AutoSize = true;
            lblCreditPrintThreshold.Location = new Point(12, 66);
            lblCreditPrintThreshold.Text = "Large list threshold:";
            nudCreditReportThreshold.Location = new Point(220, 62);
            nudCreditReportThreshold.Maximum = 500;
            nudCreditReportThreshold.Minimum = 50;
            nudCreditReportThreshold.Name = "nudCreditReportThreshold";
            nudCreditReportThreshold.Value = 100;
            lblCreditPrintThresholdHelp.AutoSize = true;
            lblCreditPrintThresholdHelp.Location = new Point(360, 66);
            lblCreditPrintThresholdHelp.Text = "members (50 to 500)";
            tableLayoutPanel11.AutoSize = true;
            tableLayoutPanel11.ColumnCount = 3;
            tableLayoutPanel11.Controls.Add(btnClubSettings, 0, 0);
            tableLayoutPanel11.Controls.Add(btnBackup, 1, 0);
            tableLayoutPanel11.Controls.Add(btnRestore, 2, 0);
            tableLayoutPanel11.Dock = DockStyle.Fill;
            tableLayoutPanel11.Name = "tableLayoutPanel11";
            tableLayoutPanel11.RowCount = 1;
            btnClubSettings.Name = "btnClubSettings";
            btnClubSettings.Text = "Club Details";
            btnClubSettings.Click += new System.EventHandler(BtnClubSettings_Click);
            btnBackup.Name = "btnBackup";
            btnBackup.Text = "Backup Now";
            btnBackup.Click += new System.EventHandler(btnBackup_Click);
            btnRestore.Name = "btnRestore";
            btnRestore.Text = "Restore";
            btnRestore.Click += new System.EventHandler(btnRestore_Click);
            // 
            // Reservations tab: a group per rule
            // 
            tableLayoutPanelReservations.AutoScroll = true;
            tableLayoutPanelReservations.ColumnCount = 2;
            tableLayoutPanelReservations.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanelReservations.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanelReservations.Controls.Add(lblReservationsDescription, 0, 0);
            tableLayoutPanelReservations.SetColumnSpan(lblReservationsDescription, 2);
            tableLayoutPanelReservations.Controls.Add(grpReservationGap, 0, 1);
            tableLayoutPanelReservations.Controls.Add(grpReservationBasisAndHold, 1, 1);
            tableLayoutPanelReservations.Controls.Add(grpReservationOvertime, 0, 2);
            tableLayoutPanelReservations.Controls.Add(grpReservationEarlyEnd, 1, 2);
            tableLayoutPanelReservations.Controls.Add(grpReservationDeposit, 0, 3);
            tableLayoutPanelReservations.Controls.Add(grpReservationAutomation, 1, 3);
            tableLayoutPanelReservations.Dock = DockStyle.Fill;
            tableLayoutPanelReservations.Name = "tableLayoutPanelReservations";
            tableLayoutPanelReservations.RowCount = 4;
            tableLayoutPanelReservations.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            for (int row = 0; row < 3; row++) tableLayoutPanelReservations.RowStyles.Add(new RowStyle(SizeType.Absolute, 150F));
            lblReservationsDescription.Dock = DockStyle.Fill;
            lblReservationsDescription.Name = "lblReservationsDescription";
            lblReservationsDescription.Text = "Rules for table bookings: gaps, charges, overtime, deposits and what happens automatically.";
            lblReservationsDescription.TextAlign = ContentAlignment.MiddleLeft;
            foreach (var group in new[] { grpReservationGap, grpReservationBasisAndHold, grpReservationOvertime, grpReservationEarlyEnd, grpReservationDeposit, grpReservationAutomation })
                group.Dock = DockStyle.Fill;
            grpReservationGap.Controls.Add(chkReservationGapEnabled);
            grpReservationGap.Controls.Add(lblReservationGapMinutes);
            grpReservationGap.Controls.Add(nudReservationGapMinutes);
            grpReservationGap.Name = "grpReservationGap";
            grpReservationGap.Text = "Gap Between Bookings";
            chkReservationGapEnabled.AutoSize = true;
            chkReservationGapEnabled.Location = new Point(12, 28);
            chkReservationGapEnabled.Name = "chkReservationGapEnabled";
            chkReservationGapEnabled.Text = "Keep a gap between bookings";
            chkReservationGapEnabled.CheckedChanged += new System.EventHandler(chkReservationGapEnabled_CheckedChanged);
            lblReservationGapMinutes.AutoSize = true;
            lblReservationGapMinutes.Location = new Point(12, 66);
            lblReservationGapMinutes.Text = "Gap (minutes):";
            nudReservationGapMinutes.Location = new Point(240, 62);
            nudReservationGapMinutes.Maximum = 240;
            nudReservationGapMinutes.Name = "nudReservationGapMinutes";
            grpReservationBasisAndHold.Controls.Add(lblReservationDefaultChargeBasis);
            grpReservationBasisAndHold.Controls.Add(cmbReservationDefaultChargeBasis);
            grpReservationBasisAndHold.Controls.Add(lblReservationHoldMinutes);
            grpReservationBasisAndHold.Controls.Add(nudReservationHoldMinutes);
            grpReservationBasisAndHold.Name = "grpReservationBasisAndHold";
            grpReservationBasisAndHold.Text = "Charge and Hold";
            lblReservationDefaultChargeBasis.AutoSize = true;
            lblReservationDefaultChargeBasis.Location = new Point(12, 32);
            lblReservationDefaultChargeBasis.Text = "Default charge:";
            cmbReservationDefaultChargeBasis.Location = new Point(240, 28);
            cmbReservationDefaultChargeBasis.Name = "cmbReservationDefaultChargeBasis";
            cmbReservationDefaultChargeBasis.Width = 220;
            lblReservationHoldMinutes.AutoSize = true;
            lblReservationHoldMinutes.Location = new Point(12, 70);
            lblReservationHoldMinutes.Text = "Hold the table (minutes):";
            nudReservationHoldMinutes.Location = new Point(240, 66);
            nudReservationHoldMinutes.Maximum = 240;
            nudReservationHoldMinutes.Name = "nudReservationHoldMinutes";
            grpReservationOvertime.Controls.Add(lblReservationOvertimePolicy);
            grpReservationOvertime.Controls.Add(cmbReservationOvertimePolicy);
            grpReservationOvertime.Controls.Add(lblReservationOvertimeGraceMinutes);
            grpReservationOvertime.Controls.Add(nudReservationOvertimeGraceMinutes);
            grpReservationOvertime.Controls.Add(lblReservationOvertimeRate);
            grpReservationOvertime.Controls.Add(nudReservationOvertimeRate);
            grpReservationOvertime.Name = "grpReservationOvertime";
            grpReservationOvertime.Text = "Overtime";
            lblReservationOvertimePolicy.AutoSize = true;
            lblReservationOvertimePolicy.Location = new Point(12, 32);
            lblReservationOvertimePolicy.Text = "Past the booking:";
            cmbReservationOvertimePolicy.Location = new Point(240, 28);
            cmbReservationOvertimePolicy.Name = "cmbReservationOvertimePolicy";
            cmbReservationOvertimePolicy.Width = 220;
            lblReservationOvertimeGraceMinutes.AutoSize = true;
            lblReservationOvertimeGraceMinutes.Location = new Point(12, 70);
            lblReservationOvertimeGraceMinutes.Text = "Grace (minutes):";
            nudReservationOvertimeGraceMinutes.Location = new Point(240, 66);
            nudReservationOvertimeGraceMinutes.Maximum = 240;
            nudReservationOvertimeGraceMinutes.Name = "nudReservationOvertimeGraceMinutes";
            lblReservationOvertimeRate.AutoSize = true;
            lblReservationOvertimeRate.Location = new Point(12, 108);
            lblReservationOvertimeRate.Text = "Rate per minute:";
            nudReservationOvertimeRate.DecimalPlaces = 2;
            nudReservationOvertimeRate.Location = new Point(240, 104);
            nudReservationOvertimeRate.Maximum = 1000000;
            nudReservationOvertimeRate.Name = "nudReservationOvertimeRate";
            grpReservationEarlyEnd.Controls.Add(lblReservationFixedEarlyEndPolicy);
            grpReservationEarlyEnd.Controls.Add(cmbReservationFixedEarlyEndPolicy);
            grpReservationEarlyEnd.Name = "grpReservationEarlyEnd";
            grpReservationEarlyEnd.Text = "Fixed Price Booking Ended Early";
            lblReservationFixedEarlyEndPolicy.AutoSize = true;
            lblReservationFixedEarlyEndPolicy.Location = new Point(12, 32);
            lblReservationFixedEarlyEndPolicy.Text = "Charge:";
            cmbReservationFixedEarlyEndPolicy.Location = new Point(240, 28);
            cmbReservationFixedEarlyEndPolicy.Name = "cmbReservationFixedEarlyEndPolicy";
            cmbReservationFixedEarlyEndPolicy.Width = 220;
            grpReservationDeposit.Controls.Add(lblReservationDepositMode);
            grpReservationDeposit.Controls.Add(cmbReservationDepositMode);
            grpReservationDeposit.Controls.Add(lblReservationDepositAmount);
            grpReservationDeposit.Controls.Add(nudReservationDepositAmount);
            grpReservationDeposit.Controls.Add(lblReservationNoShowPolicy);
            grpReservationDeposit.Controls.Add(cmbReservationNoShowPolicy);
            grpReservationDeposit.Name = "grpReservationDeposit";
            grpReservationDeposit.Text = "Deposit";
            lblReservationDepositMode.AutoSize = true;
            lblReservationDepositMode.Location = new Point(12, 32);
            lblReservationDepositMode.Text = "Take a deposit for:";
            cmbReservationDepositMode.Location = new Point(240, 28);
            cmbReservationDepositMode.Name = "cmbReservationDepositMode";
            cmbReservationDepositMode.Width = 220;
            lblReservationDepositAmount.AutoSize = true;
            lblReservationDepositAmount.Location = new Point(12, 70);
            lblReservationDepositAmount.Text = "Deposit amount:";
            nudReservationDepositAmount.DecimalPlaces = 2;
            nudReservationDepositAmount.Location = new Point(240, 66);
            nudReservationDepositAmount.Maximum = 1000000;
            nudReservationDepositAmount.Name = "nudReservationDepositAmount";
            lblReservationNoShowPolicy.AutoSize = true;
            lblReservationNoShowPolicy.Location = new Point(12, 108);
            lblReservationNoShowPolicy.Text = "On a no-show:";
            cmbReservationNoShowPolicy.Location = new Point(240, 104);
            cmbReservationNoShowPolicy.Name = "cmbReservationNoShowPolicy";
            cmbReservationNoShowPolicy.Width = 220;
            grpReservationAutomation.Controls.Add(lblReservationAutomationLevel);
            grpReservationAutomation.Controls.Add(cmbReservationAutomationLevel);
            grpReservationAutomation.Name = "grpReservationAutomation";
            grpReservationAutomation.Text = "Automation";
            lblReservationAutomationLevel.AutoSize = true;
            lblReservationAutomationLevel.Location = new Point(12, 32);
            lblReservationAutomationLevel.Text = "Due bookings:";
            cmbReservationAutomationLevel.Location = new Point(160, 28);
            cmbReservationAutomationLevel.Name = "cmbReservationAutomationLevel";
            cmbReservationAutomationLevel.Width = 300;
            // 
            // Users tab
            // 
            tableLayoutPanel15.ColumnCount = 2;
            tableLayoutPanel15.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45F));
            tableLayoutPanel15.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55F));
            tableLayoutPanel15.Controls.Add(tableLayoutPanel16, 0, 0);
            tableLayoutPanel15.Controls.Add(dgvUsers, 1, 0);
            tableLayoutPanel15.Dock = DockStyle.Fill;
            tableLayoutPanel15.Name = "tableLayoutPanel15";
            tableLayoutPanel15.RowCount = 1;
            tableLayoutPanel15.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel16.ColumnCount = 2;
            tableLayoutPanel16.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            tableLayoutPanel16.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65F));
            tableLayoutPanel16.Controls.Add(label26, 0, 0);
            tableLayoutPanel16.Controls.Add(txtUsername, 1, 0);
            tableLayoutPanel16.Controls.Add(label24, 0, 1);
            tableLayoutPanel16.Controls.Add(txtPassword, 1, 1);
            tableLayoutPanel16.Controls.Add(label25, 0, 2);
            tableLayoutPanel16.Controls.Add(cmbRole, 1, 2);
            tableLayoutPanel16.Controls.Add(tableLayoutPanel18, 0, 3);
            tableLayoutPanel16.SetColumnSpan(tableLayoutPanel18, 2);
            tableLayoutPanel16.Dock = DockStyle.Fill;
            tableLayoutPanel16.Name = "tableLayoutPanel16";
            tableLayoutPanel16.RowCount = 5;
            for (int row = 0; row < 3; row++) tableLayoutPanel16.RowStyles.Add(new RowStyle(SizeType.Absolute, 44F));
            tableLayoutPanel16.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanel16.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            label26.Anchor = AnchorStyles.Left;
            label26.AutoSize = true;
            label26.Text = "Username:";
            txtUsername.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtUsername.Name = "txtUsername";
            txtUsername.KeyDown += new KeyEventHandler(txtUsername_KeyDown);
            label24.Anchor = AnchorStyles.Left;
            label24.AutoSize = true;
            label24.Text = "Password:";
            txtPassword.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtPassword.Name = "txtPassword";
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.KeyDown += new KeyEventHandler(txtPassword_KeyDown);
            label25.Anchor = AnchorStyles.Left;
            label25.AutoSize = true;
            label25.Text = "Role:";
            cmbRole.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            cmbRole.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbRole.Name = "cmbRole";
            tableLayoutPanel18.AutoSize = true;
            tableLayoutPanel18.ColumnCount = 3;
            tableLayoutPanel18.Controls.Add(btnAddUser, 0, 0);
            tableLayoutPanel18.Controls.Add(btnUpdateUser, 1, 0);
            tableLayoutPanel18.Controls.Add(btnDeleteUser, 2, 0);
            tableLayoutPanel18.Dock = DockStyle.Fill;
            tableLayoutPanel18.Name = "tableLayoutPanel18";
            tableLayoutPanel18.RowCount = 1;
            btnAddUser.Name = "btnAddUser";
            btnAddUser.Tag = "Accent";
            btnAddUser.Text = "Add User";
            btnAddUser.Click += new System.EventHandler(btnAddUser_Click);
            btnUpdateUser.Name = "btnUpdateUser";
            btnUpdateUser.Text = "Update";
            btnUpdateUser.Click += new System.EventHandler(btnUpdateUser_Click);
            btnDeleteUser.Name = "btnDeleteUser";
            btnDeleteUser.Text = "Delete";
            btnDeleteUser.Click += new System.EventHandler(btnDeleteUser_Click);
            dgvUsers.AllowUserToAddRows = false;
            dgvUsers.AllowUserToDeleteRows = false;
            dgvUsers.AutoGenerateColumns = false;
            dgvUsers.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvUsers.Columns.AddRange(new DataGridViewColumn[] { id, username, role, passwordHash });
            dgvUsers.Dock = DockStyle.Fill;
            dgvUsers.MultiSelect = false;
            dgvUsers.Name = "dgvUsers";
            dgvUsers.ReadOnly = true;
            dgvUsers.RowHeadersVisible = false;
            dgvUsers.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvUsers.SelectionChanged += new System.EventHandler(dgvUsers_SelectionChanged);
            id.DataPropertyName = "Id";
            id.Name = "Id";
            id.Visible = false;
            // The selection handlers read the user's name from the "Username" cell.
            username.DataPropertyName = "Username";
            username.HeaderText = "Username";
            username.Name = "Username";
            role.DataPropertyName = "Role";
            role.HeaderText = "Role";
            role.Name = "Role";
            passwordHash.DataPropertyName = "PasswordHash";
            passwordHash.Name = "PasswordHash";
            passwordHash.Visible = false;
            // 
            // SettingsForm
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1100, 720);
            Controls.Add(tabControlSettings);
            Controls.Add(tableLayoutPanel1);
            Name = "SettingsForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Settings";
            foreach (var nud in numbers) ((System.ComponentModel.ISupportInitialize)nud).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvTables).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvMembers).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvCanteenItems).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvUsers).EndInit();
            ((System.ComponentModel.ISupportInitialize)userBindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)canteenItemBindingSource).EndInit();
            tabControlSettings.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

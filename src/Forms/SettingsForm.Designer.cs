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
            this.tabControlSettings.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.YourTabControl_DrawItem);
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
        private void YourTabControl_DrawItem(object? sender, DrawItemEventArgs e)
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
    }
}

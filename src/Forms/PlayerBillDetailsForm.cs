using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.BillGrid;
using Snooker_Manager_POS.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// Shows a bill broken down as BillDetailsExtractor gives it: one grid per kind of play that
    /// the bill holds, and the canteen items. Opened for the bill of a session being paid, or for
    /// the saved bills of a player, where picking a bill shows its breakdown.
    /// </summary>
    public class PlayerBillDetailsForm : Form
    {
        private readonly IAppServices _services;
        private readonly ClubConfiguration _config;

        private IContainer? components;
        private DataGridView dgvBills = null!;
        private FlowLayoutPanel flpSections = null!;
        private Label lblTotal = null!;

        private PlayerBillDetailsForm(IAppServices services)
        {
            // A null services argument falls back to AppServices.Default.
            _services = services ?? AppServices.Default;
            // This is read once, so the rounding flag and currency symbol of this moment serve
            // every bill the window shows.
            _config = _services.Configuration.GetClubConfiguration();
            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);
        }

        /// <summary>
        /// The bill of a session that is being paid.
        /// </summary>
        public PlayerBillDetailsForm(PlayerSession session, PlayerBill bill, SnookerTable table, IAppServices services) : this(services)
        {
            Text = $"Bill Details - {session.PlayerName}";
            ShowBill(BillDetailsExtractor.ExtractFromSession(bill, session, table, _config.IsRoundingEnabled), bill.TotalBill);
        }

        /// <summary>
        /// The saved bills of a player.
        /// </summary>
        public PlayerBillDetailsForm(string playerName, IAppServices services) : this(services)
        {
            Text = $"Bills - {playerName}";
            dgvBills.Visible = true;
            dgvBills.DataSource = _services.History.GetBillsByPlayerName(playerName);
            dgvBills.SelectionChanged += (s, e) => ShowSelectedBill();
            // Shown draws the bill of the row that is current when the window opens; later picks
            // come through SelectionChanged.
            Shown += (s, e) => ShowSelectedBill();
        }

        private void ShowSelectedBill()
        {
            // If there is no current row, or the bill can't be loaded, the breakdown already on
            // screen stays.
            if (dgvBills.CurrentRow?.DataBoundItem is SavedBillSummary summary &&
                _services.History.GetBillById(summary.BillId) is SavedBillDetail detail)
            {
                ShowBill(BillDetailsExtractor.ExtractFromSavedBill(detail, _config.IsRoundingEnabled), detail.Bill.TotalBill);
            }
        }

        private void ShowBill(BillDetailsGridData data, decimal total)
        {
            flpSections.SuspendLayout();
            flpSections.Controls.Clear();
            AddSection("Snooker - Timed", data.SnookerTimedRows);
            AddSection("Snooker - Per Frame", data.SnookerPerFrameRows);
            AddSection("Billiards - Timed", data.BilliardTimedRows);
            AddSection("Billiards - Per Game", data.BilliardPerGameRows);
            AddSection("Canteen", data.CanteenItemRows);
            flpSections.ResumeLayout();
            // For example, a symbol of $ and a total of 1234.5 read "Total: $ 1234.50".
            lblTotal.Text = $"Total: {_config.CurrencySymbol} {total:0.00}";
        }

        private void AddSection<T>(string title, List<T> rows)
        {
            // A kind of play the bill doesn't hold gets neither a title nor a grid.
            if (rows.Count == 0) return;
            // The width is taken from the panel when the section is built; the grid doesn't follow
            // later resizing.
            var grid = new DataGridView
            {
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                ReadOnly = true,
                RowHeadersVisible = false,
                Width = flpSections.ClientSize.Width - 30,
            };
            // The grid is tall enough for the header, every row and one more, so the panel scrolls
            // rather than the grid. For example, a 25 px header, 22 px rows and 3 rows give 25 + 4
            // × 22 = 113.
            grid.Height = grid.ColumnHeadersHeight + (rows.Count + 1) * grid.RowTemplate.Height;
            var label = new Label { AutoSize = true, Tag = "SubHeader", Text = title };
            AppTheme.ApplySubHeaderLabelStyle(label);
            AppTheme.ApplyDataGridViewStyle(grid);
            flpSections.Controls.Add(label);
            flpSections.Controls.Add(grid);
            grid.DataSource = rows;
        }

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
            dgvBills = new DataGridView();
            flpSections = new FlowLayoutPanel();
            lblTotal = new Label();
            ((ISupportInitialize)dgvBills).BeginInit();
            SuspendLayout();
            // 
            // dgvBills
            // 
            dgvBills.AllowUserToAddRows = false;
            dgvBills.AllowUserToDeleteRows = false;
            dgvBills.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvBills.Dock = DockStyle.Top;
            dgvBills.Height = 180;
            dgvBills.MultiSelect = false;
            dgvBills.Name = "dgvBills";
            dgvBills.ReadOnly = true;
            dgvBills.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvBills.Visible = false;
            // 
            // flpSections
            // 
            flpSections.AutoScroll = true;
            flpSections.Dock = DockStyle.Fill;
            flpSections.FlowDirection = FlowDirection.TopDown;
            flpSections.Name = "flpSections";
            flpSections.Padding = new Padding(10);
            flpSections.WrapContents = false;
            // 
            // lblTotal
            // 
            lblTotal.Dock = DockStyle.Bottom;
            lblTotal.Height = 36;
            lblTotal.Name = "lblTotal";
            lblTotal.Tag = "SubHeader";
            lblTotal.TextAlign = ContentAlignment.MiddleRight;
            // 
            // PlayerBillDetailsForm
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(900, 600);
            Controls.Add(flpSections);
            Controls.Add(dgvBills);
            Controls.Add(lblTotal);
            Name = "PlayerBillDetailsForm";
            StartPosition = FormStartPosition.CenterParent;
            ((ISupportInitialize)dgvBills).EndInit();
            ResumeLayout(false);
        }
    }
}

using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;
using PlayerSessionViewModel = Snooker_Manager_POS.ViewModels.PlayerSessionViewModel;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// The screen of one table, opened from the dashboard: the players now on the table.
    /// </summary>
    public class SessionManagementForm : Form
    {
        private readonly SnookerTable _table;
        private readonly IAppServices _services;

        private IContainer? components;
        private Label lblTableName = null!;
        private DataGridView dgvSessions = null!;
        private BackButtonControl backButtonControl = null!;

        public SessionManagementForm(SnookerTable table, IAppServices services)
        {
            _table = table ?? throw new ArgumentNullException(nameof(table));
            _services = services ?? throw new ArgumentNullException(nameof(services));

            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);

            Text = _table.Name;
            lblTableName.Text = _table.GameCategory == TableGameCategory.Billiards ? $"{_table.Name} [Billiards]" : _table.Name;
            LoadSessions();
        }

        /// <summary>
        /// Reads the table's active sessions from the store into the grid.
        /// </summary>
        internal void LoadSessions()
        {
            dgvSessions.DataSource = new BindingList<PlayerSessionViewModel>(
                _services.Sessions.GetActiveByTableId(_table.Id).Select(s => new PlayerSessionViewModel(s)).ToList());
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
            lblTableName = new Label();
            dgvSessions = new DataGridView();
            backButtonControl = new BackButtonControl();
            ((ISupportInitialize)dgvSessions).BeginInit();
            SuspendLayout();
            // 
            // lblTableName
            // 
            lblTableName.Dock = DockStyle.Top;
            lblTableName.Height = 40;
            lblTableName.Name = "lblTableName";
            lblTableName.Tag = "Header";
            lblTableName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // dgvSessions
            // 
            dgvSessions.AllowUserToAddRows = false;
            dgvSessions.AllowUserToDeleteRows = false;
            dgvSessions.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvSessions.Dock = DockStyle.Fill;
            dgvSessions.Name = "dgvSessions";
            dgvSessions.ReadOnly = true;
            dgvSessions.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvSessions.DataBindingComplete += (s, e) =>
            {
                if (dgvSessions.Columns[nameof(PlayerSessionViewModel.Session)] is DataGridViewColumn sessionColumn)
                    sessionColumn.Visible = false;
            };
            // 
            // backButtonControl
            // 
            backButtonControl.Dock = DockStyle.Bottom;
            backButtonControl.Name = "backButtonControl";
            // 
            // SessionManagementForm
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(900, 560);
            Controls.Add(dgvSessions);
            Controls.Add(lblTableName);
            Controls.Add(backButtonControl);
            Name = "SessionManagementForm";
            StartPosition = FormStartPosition.CenterScreen;
            ((ISupportInitialize)dgvSessions).EndInit();
            ResumeLayout(false);
        }
    }
}

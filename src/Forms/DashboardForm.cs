using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// The main window: a button per table showing its state, kept current while the window is
    /// open, and a button for each back-office screen. Closing it ends the program; Logout returns
    /// to the login.
    /// </summary>
    public class DashboardForm : Form
    {
        /// <summary>
        /// Every 5000 ms the tables are read again and due reservations are checked.
        /// </summary>
        private const int RefreshIntervalMs = 5000;

        private readonly IAppServices _services;
        private readonly TableManager _tableManager;

        private IContainer? components;
        private Label lblClubName = null!;
        private Label lblUser = null!;
        private FlowLayoutPanel flpTables = null!;
        private FlowLayoutPanel flpMenu = null!;
        private Button btnAccounts = null!;
        private Button btnReports = null!;
        private Button btnSettings = null!;
        private Button btnEndOfDay = null!;
        private Button btnCanteen = null!;
        private Button btnReservations = null!;
        private Button btnLogout = null!;
        private Label lblFooter = null!;
        private System.Windows.Forms.Timer refreshTimer = null!;
        /// <summary>
        /// This set lasts as long as the window and is handed to every reservation check, so what
        /// one tick records is still there on the next.
        /// </summary>
        private readonly HashSet<(int, DueActionType)> _announcedDueActions = new();

        public DashboardForm(IAppServices services)
        {
            _services = services ?? throw new ArgumentNullException(nameof(services));
            _tableManager = _services.CreateTableManager();

            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);
            // The theme gives every button one small width; the menu's captions are longer.
            foreach (Control menuButton in flpMenu.Controls) menuButton.Width = 215;

            string? clubName = _services.Configuration.GetConfigValue("ClubName", null);
            lblClubName.Text = string.IsNullOrWhiteSpace(clubName) ? "Snooker Manager POS" : clubName;
            var user = AuthManager.CurrentUser;
            lblUser.Text = user == null ? string.Empty : $"{user.Username} ({user.Role})";
            lblFooter.Text = _services.Configuration.GetConfigValue("ContactInfo", null) ?? string.Empty;

            btnAccounts.Click += (s, e) => OpenScreen(new Accounts_CreditManagement(_services));
            btnReports.Click += (s, e) => OpenScreen(new ReportsForm(_services));
            btnSettings.Click += (s, e) => OpenScreen(new SettingsForm(_services));
            btnEndOfDay.Click += (s, e) => OpenScreen(new EndOfDayForm(_services));
            btnCanteen.Click += (s, e) => OpenScreen(new CanteenSalesForm(_services));
            btnReservations.Click += (s, e) => OpenScreen(new ReservationsForm(_services));
            btnLogout.Click += BtnLogout_Click;
            refreshTimer.Tick += (s, e) => { RefreshTables(); CheckReservations(); };
            // The first read and check run on Load, so the screen fills at once instead of after
            // the first 5-second tick.
            Load += (s, e) => { RefreshTables(); CheckReservations(); refreshTimer.Start(); };
        }

        /// <summary>
        /// Shows the tables as TableManager gives them: one button each, in its text and colour.
        /// </summary>
        internal void RefreshTables()
        {
            var states = _tableManager.GetTableButtonStates();
            flpTables.SuspendLayout();
            // Buttons are reused by position. Surplus ones at the end are disposed, which also
            // takes them out of the panel.
            while (flpTables.Controls.Count > states.Count)
                flpTables.Controls[flpTables.Controls.Count - 1].Dispose();
            for (int i = 0; i < states.Count; i++)
            {
                Button button;
                if (i < flpTables.Controls.Count)
                {
                    button = (Button)flpTables.Controls[i];
                }
                else
                {
                    // Only new buttons get the Click handler, so a reused button never has it
                    // twice.
                    button = new Button { Size = new Size(220, 130), Font = AppTheme.ButtonFont, FlatStyle = FlatStyle.Flat, ForeColor = Color.White };
                    button.Click += TableButton_Click;
                    flpTables.Controls.Add(button);
                }
                // This is set on every refresh because the table at a position can change. A click
                // opens whatever table the button shows now.
                button.Tag = states[i].Table;
                button.Text = states[i].DisplayText;
                button.BackColor = states[i].BackColor;
            }
            flpTables.ResumeLayout();
        }

        /// <summary>
        /// The reservations part: its button while the module is on, and the due-action tick.
        /// </summary>
        internal void CheckReservations() =>
            btnReservations.Visible = ReservationsForm.ActOnDueActions(_services, DateTime.Now, _announcedDueActions);

        private void TableButton_Click(object? sender, EventArgs e)
        {
            if ((sender as Button)?.Tag is SnookerTable table)
                OpenScreen(new SessionManagementForm(table, _services));
        }

        /// <summary>
        /// Opens a screen over the dashboard; the tables are read again once it closes.
        /// </summary>
        private void OpenScreen(Form screen)
        {
            // A form shown with ShowDialog is not disposed when it closes, so the using block
            // disposes it.
            using (screen)
            {
                screen.ShowDialog(this);
            }
            // The screen may have changed the tables, so they are read again without waiting for
            // the timer.
            RefreshTables();
        }

        private void BtnLogout_Click(object? sender, EventArgs e)
        {
            AuthManager.Logout();
            Close();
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
            components = new Container();
            lblClubName = new Label();
            lblUser = new Label();
            flpTables = new FlowLayoutPanel();
            flpMenu = new FlowLayoutPanel();
            btnAccounts = new Button();
            btnReports = new Button();
            btnSettings = new Button();
            btnEndOfDay = new Button();
            btnCanteen = new Button();
            btnReservations = new Button();
            btnLogout = new Button();
            lblFooter = new Label();
            refreshTimer = new System.Windows.Forms.Timer(components);
            flpMenu.SuspendLayout();
            SuspendLayout();
            // 
            // lblClubName
            // 
            lblClubName.Dock = DockStyle.Top;
            lblClubName.Height = 44;
            lblClubName.Name = "lblClubName";
            lblClubName.Tag = "Header";
            lblClubName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblUser
            // 
            lblUser.Dock = DockStyle.Top;
            lblUser.Height = 24;
            lblUser.Name = "lblUser";
            lblUser.TextAlign = ContentAlignment.MiddleRight;
            // 
            // flpTables
            // 
            flpTables.AutoScroll = true;
            flpTables.Dock = DockStyle.Fill;
            flpTables.Name = "flpTables";
            flpTables.Padding = new Padding(10);
            // 
            // flpMenu
            // 
            flpMenu.Controls.Add(btnAccounts);
            flpMenu.Controls.Add(btnReports);
            flpMenu.Controls.Add(btnSettings);
            flpMenu.Controls.Add(btnEndOfDay);
            flpMenu.Controls.Add(btnCanteen);
            flpMenu.Controls.Add(btnReservations);
            flpMenu.Controls.Add(btnLogout);
            flpMenu.Dock = DockStyle.Left;
            flpMenu.FlowDirection = FlowDirection.TopDown;
            flpMenu.Name = "flpMenu";
            flpMenu.Padding = new Padding(10);
            flpMenu.Width = 240;
            // 
            // btnAccounts
            // 
            btnAccounts.Name = "btnAccounts";
            btnAccounts.Text = "Accounts && Credit";
            // 
            // btnReports
            // 
            btnReports.Name = "btnReports";
            btnReports.Text = "Reports";
            // 
            // btnSettings
            // 
            btnSettings.Name = "btnSettings";
            btnSettings.Text = "Settings";
            // 
            // btnEndOfDay
            // 
            btnEndOfDay.Name = "btnEndOfDay";
            btnEndOfDay.Text = "End of Day";
            // 
            // btnCanteen
            // 
            btnCanteen.Name = "btnCanteen";
            btnCanteen.Text = "Canteen";
            // 
            // btnReservations
            // 
            btnReservations.Name = "btnReservations";
            btnReservations.Text = "Reservations";
            // 
            // btnLogout
            // 
            btnLogout.Name = "btnLogout";
            btnLogout.Text = "Logout";
            // 
            // lblFooter
            // 
            lblFooter.Dock = DockStyle.Bottom;
            lblFooter.Height = 30;
            lblFooter.Name = "lblFooter";
            lblFooter.Tag = "SubHeader";
            lblFooter.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // refreshTimer
            // 
            refreshTimer.Interval = RefreshIntervalMs;
            // 
            // DashboardForm
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1200, 720);
            Controls.Add(flpTables);
            Controls.Add(flpMenu);
            Controls.Add(lblUser);
            Controls.Add(lblClubName);
            Controls.Add(lblFooter);
            Name = "DashboardForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Snooker Manager POS";
            WindowState = FormWindowState.Maximized;
            flpMenu.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

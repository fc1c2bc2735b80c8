using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Controllers;
using Snooker_Manager_POS.Models;
using PlayerSessionViewModel = Snooker_Manager_POS.ViewModels.PlayerSessionViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// The screen of one table, opened from the dashboard: the players now on the table, their
    /// time, frames, games and canteen, and the actions of play on it.
    /// </summary>
    public partial class SessionManagementForm : Form, IPerFrameSessionView, ITimedSessionView, IHoldSessionView
    {
        private SnookerTable _table;
        private readonly IAppServices _services;
        private readonly PerFrameSessionController _perFrame;
        private readonly TimedSessionController _timed;
        private readonly HoldSessionController _hold;
        private BindingList<PlayerSessionViewModel> _rows = new();

        private IContainer? components;
        private Label lblTableName = null!;
        private DataGridView dgvSessions = null!;
        private DataGridViewTextBoxColumn colPlayer = null!;
        private DataGridViewTextBoxColumn colTime = null!;
        private DataGridViewTextBoxColumn col6Red = null!;
        private DataGridViewTextBoxColumn col10Red = null!;
        private DataGridViewTextBoxColumn col15Red = null!;
        private DataGridViewTextBoxColumn colGames = null!;
        private DataGridViewButtonColumn colIncrement = null!;
        private DataGridViewButtonColumn colDecrement = null!;
        private DataGridViewButtonColumn colAction = null!;
        private DataGridViewTextBoxColumn colCanteen = null!;
        private FlowLayoutPanel flpActions = null!;
        private Button btnAddPlayer = null!;
        private Button btnCheckout = null!;
        private Button btnFrameType = null!;
        private Button btnStartRound = null!;
        private Button btnEndSession = null!;
        private Button btnHold = null!;
        private Button btnCanteen = null!;
        private BackButtonControl backButtonControl = null!;
        private System.Windows.Forms.Timer clockTimer = null!;

        public SessionManagementForm(SnookerTable table, IAppServices services)
        {
            _table = table ?? throw new ArgumentNullException(nameof(table));
            _services = services ?? throw new ArgumentNullException(nameof(services));
            _perFrame = new PerFrameSessionController(_services);
            _timed = new TimedSessionController(_services);
            _hold = new HoldSessionController(_services);

            // Controls must exist before the extra actions are added and before the theme is
            // applied to all of them.
            InitializeComponent();
            InitializeMoveAndAdvancedActions();
            ThemeManager.ApplyThemeToForm(this);

            Text = _table.Name;
            lblTableName.Text = IsBilliards ? $"{_table.Name} [Billiards]" : _table.Name;

            btnAddPlayer.Click += (s, e) => AddPlayer();
            btnCheckout.Click += (s, e) => Checkout();
            btnFrameType.Click += (s, e) => SetFrameType(this);
            btnStartRound.Click += (s, e) => StartRound();
            btnEndSession.Click += (s, e) => EndSession(this);
            btnHold.Click += (s, e) => HoldSession(this);
            btnCanteen.Click += (s, e) => OpenCanteen();
            dgvSessions.CellContentClick += DgvSessions_CellContentClick;
            clockTimer.Tick += (s, e) => UpdateTimes();
            // Deferred to Load so the frame-type prompt and the one-second clock only start once
            // the form is shown.
            Load += (s, e) =>
            {
                RepairFrameTypes(this);
                clockTimer.Start();
            };
            // Fills the grid in the constructor, before Load runs the repair above.
            LoadSessions();
        }

        /// <summary>
        /// The player picked in the grid, if any.
        /// </summary>
        private PlayerSession? SelectedSession => (dgvSessions.CurrentRow?.DataBoundItem as PlayerSessionViewModel)?.Session;

        private bool IsBilliards => _table.GameCategory == TableGameCategory.Billiards;

        /// <summary>
        /// The table plays in the billing mode of its players (the first one's, as the dashboard shows it).
        /// </summary>
        private TableBillingMode TableMode => _table.ActiveSessions.FirstOrDefault()?.BillingMode ?? TableBillingMode.PerFrame;

        /// <summary>
        /// Reads the table and its active sessions from the store into the grid, with the columns
        /// and actions of the table's mode.
        /// </summary>
        internal void LoadSessions()
        {
            // If the store no longer finds the table, the form keeps the object it already holds.
            _table = _services.Tables.GetById(_table.Id) ?? _table;
            // Rows follow the order of ActiveSessions, and the grid's row indices index into this
            // list.
            _rows = new BindingList<PlayerSessionViewModel>(_table.ActiveSessions.Select(s => new PlayerSessionViewModel(s)).ToList());
            dgvSessions.DataSource = _rows;

            var columns = SessionGridColumnVisibility.Compute(TableMode, IsBilliards);
            col6Red.Visible = columns.Col6Red;
            col10Red.Visible = columns.Col10Red;
            col15Red.Visible = columns.Col15Red;
            colIncrement.Visible = columns.ColIncrement;
            colDecrement.Visible = columns.ColDecrement;
            colGames.Visible = columns.ColBilliardGames;
            colAction.Visible = columns.ColAction;
            ShowMoveAndAdvancedActions();

            bool anyPlayer = _table.ActiveSessions.Count > 0;
            btnAddPlayer.Text = anyPlayer ? "Add Player" : "Start Session";
            btnCheckout.Visible = anyPlayer;
            // The frame-type button is only for per-frame snooker tables with players.
            btnFrameType.Visible = anyPlayer && TableMode == TableBillingMode.PerFrame && !IsBilliards;
            // Shown while any per-minute player is not yet in a timed round.
            btnStartRound.Visible = _table.ActiveSessions.Any(s => s.BillingMode == TableBillingMode.PerMinute && !s.IsTimedSessionActive);
            btnEndSession.Visible = _table.ActiveSessions.Any(s => s.IsTimedSessionActive);
            btnHold.Visible = anyPlayer;
            btnCanteen.Visible = anyPlayer;
        }

        /// <summary>
        /// Shows each player's time as it runs on.
        /// </summary>
        internal void UpdateTimes()
        {
            // A fresh view model recomputes the time from the same session, and only the value is
            // copied onto the bound row. _rows and the data source stay as they are, unlike
            // LoadSessions.
            foreach (var row in _rows)
                row.TimePlayed = new PlayerSessionViewModel(row.Session).TimePlayed;
        }

        private void AddPlayer()
        {
            bool isFirstPlayer = _table.ActiveSessions.Count == 0;
            string billingMode = isFirstPlayer ? _services.Configuration.GetClubConfiguration().DefaultBillingMode : TableMode.ToString();
            using (var form = new AddPlayerToSessionForm(billingMode, isFirstPlayer, _table, _services))
            {
                if (form.ShowDialog(this) != DialogResult.OK) return;
                // A move, a resumed hold and an advanced start are saved by the form itself.
                if (form.IsSessionMove) LoadSessions();
                else AddSessions(form.NewSessions);
            }
            // Runs after every OK path, including a move, so any player left without a frame type
            // is asked for one.
            RepairFrameTypes(this);
        }

        /// <summary>
        /// Seats new players at this table: a later player plays in the table's mode and joins a
        /// running round and the table's game type; each session is saved and the table marked in use.
        /// </summary>
        internal void AddSessions(IEnumerable<PlayerSession> sessions)
        {
            var segments = _services.CreateSessionSegmentService();
            foreach (var session in sessions)
            {
                // The peer is read on each pass, so once the first new player on an empty table is
                // saved and added below, the rest of the batch follows that player's billing mode
                // and game type.
                PlayerSession? peer = _table.ActiveSessions.FirstOrDefault();
                session.TableId = _table.Id;
                session.TableName = _table.Name;
                // Only a later player is brought into the table's mode. The first player keeps the
                // mode picked in the form.
                if (peer != null) session.BillingMode = SessionSegmentService.ResolveBillingMode(peer, session.BillingMode);
                // Set from the mode as resolved above, not as picked in the form.
                session.UsesTimedSessionManagement = session.BillingMode == TableBillingMode.PerMinute;
                // Both inherit calls need TableId set first, and the timed one needs the resolved
                // mode.
                segments.InheritTimedSessionIfPeerActive(session, _table.Id, _services.Sessions);
                segments.InheritGameTypeIfPeerActive(session, _table.Id, _services.Sessions);
                // A billiards player without a game type takes the peer's or is asked. Cancelling
                // the prompt skips this player: nothing is saved and the table is left as is.
                if (IsBilliards && session.BilliardGameType == null)
                {
                    session.BilliardGameType = peer?.BilliardGameType ?? PromptBilliardGameType();
                    if (session.BilliardGameType == null) continue;
                }

                try
                {
                    _services.Sessions.Insert(session);
                }
                catch (InvalidOperationException ex)
                {
                    Notify("Player In Session", ex.Message, NotificationType.Warning);
                    continue;
                }
                _table.ActiveSessions.Add(session);
                // The table is marked in use and saved once for each player actually inserted.
                _table.Status = SnookerTableStatus.InUse;
                _services.Tables.Update(_table);
            }
            // One reload after the whole batch, not one per player.
            LoadSessions();
        }

        private BilliardGameType? PromptBilliardGameType()
        {
            using var form = new BilliardGameTypeForm();
            return form.ShowDialog(this) == DialogResult.OK ? form.SelectedGameType : null;
        }

        internal void RepairFrameTypes(IPerFrameSessionView view)
        {
            // A non-null result means something changed and the grid is read again. Null leaves it
            // as is.
            if (_perFrame.RepairMissingFrameTypes(_table, view) != null) LoadSessions();
        }

        internal void SetFrameType(IPerFrameSessionView view)
        {
            if (_perFrame.SetFrameType(_table, view) != null) LoadSessions();
        }

        /// <summary>
        /// One frame (or billiards game) more or less for the player, in the player's frame type.
        /// </summary>
        internal bool CountFrame(PlayerSession session, bool up)
        {
            // The frame type comes from the session itself. The grid is redrawn even when nothing
            // was counted.
            bool changed = up
                ? _perFrame.Increment(session, session.FrameType, IsBilliards)
                : _perFrame.Decrement(session, session.FrameType, IsBilliards);
            dgvSessions.Refresh();
            return changed;
        }

        /// <summary>
        /// Starts the timed round of every per-minute player still waiting for it.
        /// </summary>
        internal void StartRound()
        {
            // ToList is needed: starting a round sets IsTimedSessionActive, so a lazy query would
            // be empty by the second loop and no waiting player would get its count.
            var waiting = _table.ActiveSessions.Where(s => s.BillingMode == TableBillingMode.PerMinute && !s.IsTimedSessionActive).ToList();
            var endService = _services.CreateTimedRoundEndService();
            try
            {
                // One timestamp for every waiting player, so their rounds begin at the same
                // instant.
                DateTime now = DateTime.Now;
                foreach (var session in waiting) endService.StartTimedRound(session, now);
            }
            catch (ArgumentException ex)
            {
                Notify("Start Round", ex.Message, NotificationType.Warning);
                LoadSessions();
                return;
            }
            // Counted after the starts, so players already in a round count too. With 2 already
            // timed and 2 waiting, each waiting player gets 4. Players already in a round keep
            // their stored count.
            int timedPlayers = _table.ActiveSessions.Count(s => s.IsTimedSessionActive);
            foreach (var session in waiting)
            {
                session.TimedPlayerCount = timedPlayers;
                _services.Sessions.Update(session);
            }
            LoadSessions();
        }

        internal void TogglePause(PlayerSession session)
        {
            // Does nothing where the rules refuse a pause or resume. Otherwise the new state is
            // saved at once.
            if (!SessionUiRules.CanPauseOrResume(session)) return;
            if (session.IsPaused) session.Resume();
            else session.Pause();
            _services.Sessions.Update(session);
            UpdateTimes();
            dgvSessions.Refresh();
        }

        internal SessionControllerOutcome EndSession(ITimedSessionView view) => Apply(_timed.EndSession(_table, view));

        internal SessionControllerOutcome HoldSession(IHoldSessionView view) => Apply(_hold.HoldSession(_table, view));

        private SessionControllerOutcome Apply(SessionControllerOutcome outcome)
        {
            // Any outcome other than CloseForm or Refresh leaves the screen untouched.
            if (outcome == SessionControllerOutcome.CloseForm) Close();
            else if (outcome == SessionControllerOutcome.Refresh) LoadSessions();
            return outcome;
        }

        /// <summary>
        /// Canteen items on the selected player's tab; the tab is saved on OK.
        /// </summary>
        private void OpenCanteen()
        {
            if (SelectedSession is not PlayerSession session)
            {
                Notify("Canteen", "Select a player first.", NotificationType.Information);
                return;
            }
            using (var form = new AddCanteenItemForm(session))
            {
                // The tab is saved only on OK. The grid is reloaded on either answer.
                if (form.ShowDialog(this) == DialogResult.OK) _services.Sessions.Update(session);
            }
            LoadSessions();
        }

        /// <summary>
        /// Bills the selected player and takes the payment (PlayerBillingForm); the screen and the
        /// board are read again afterwards.
        /// </summary>
        private void Checkout()
        {
            if (SelectedSession is not PlayerSession session)
            {
                Notify("Checkout", "Select a player first.", NotificationType.Information);
                return;
            }
            using (var form = CheckoutForm(session))
            {
                // The dialog result is not checked: the grid and the dashboard are refreshed
                // whether or not payment was taken.
                form.ShowDialog(this);
            }
            LoadSessions();
            (Owner as DashboardForm)?.RefreshTables();
        }

        internal PlayerBillingForm CheckoutForm(PlayerSession session) =>
            new PlayerBillingForm(session, _table, _services.Members.GetById(session.MemberId), _services);

        private void DgvSessions_CellContentClick(object? sender, DataGridViewCellEventArgs e)
        {
            // Header clicks come with row index -1. The upper bound guards against a row list
            // already replaced.
            if (e.RowIndex < 0 || e.RowIndex >= _rows.Count) return;
            var session = _rows[e.RowIndex].Session;
            // Compared by column object, so a click on any other column does nothing.
            var column = dgvSessions.Columns[e.ColumnIndex];
            if (column == colIncrement) CountFrame(session, true);
            else if (column == colDecrement) CountFrame(session, false);
            else if (column == colAction) TogglePause(session);
        }

        private void DgvSessions_CellFormatting(object? sender, DataGridViewCellFormattingEventArgs e)
        {
            // The action label is computed on every paint from the session and the table's mode,
            // not stored in the row.
            if (e.RowIndex >= 0 && e.RowIndex < _rows.Count && dgvSessions.Columns[e.ColumnIndex] == colAction)
                e.Value = SessionUiRules.GetActionCellLabel(_rows[e.RowIndex].Session, TableMode);
        }

        public void Notify(string title, string message, NotificationType type) =>
            _services.Notifications.ShowMessage(message, title, type);

        public SnookerFrameGameType? PromptNumberOfReds()
        {
            using var form = new NumberOfReds();
            return form.ShowDialog(this) == DialogResult.OK ? form.SelectedFrameType : null;
        }

        public Member? SelectPlayerToHold(IReadOnlyList<Member> candidates) =>
            ChooseFromListForm.ChooseMember(this, "Hold Session", candidates);

        public Member? SelectPayer(IReadOnlyList<Member> candidates) =>
            ChooseFromListForm.ChooseMember(this, "Who Pays", candidates);

        /// <summary>
        /// A null candidate list is shown as an empty one.
        /// </summary>
        public Member? SelectPlayerToEnd(IReadOnlyList<Member>? candidates) =>
            ChooseFromListForm.ChooseMember(this, "End Session", candidates ?? new List<Member>());

        public EndSessionScope PromptEndScope()
        {
            var answer = MessageBox.Show("End the session for one player?\n\nYes = one player\nNo = all players",
                "End Session", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Closing the box counts as Cancel, like the Cancel button.
            return answer == DialogResult.Yes ? EndSessionScope.Selected : answer == DialogResult.No ? EndSessionScope.All : EndSessionScope.Cancel;
        }

        public EndTimeChoice PromptEndTimeChoice()
        {
            var answer = MessageBox.Show("End the round now?\n\nYes = now\nNo = at an earlier time",
                "End Session", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            return answer == DialogResult.Yes ? EndTimeChoice.Now : answer == DialogResult.No ? EndTimeChoice.Past : EndTimeChoice.Cancel;
        }

        public DateTime? PromptPastEndTime()
        {
            using var form = new Form { Text = "End Time", ClientSize = new Size(330, 150) };
            var prompt = new Label { Text = "The round ended at:", Location = new Point(20, 10), AutoSize = true };
            var picker = new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true, Location = new Point(20, 40), Width = 290 };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(20, 90) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(170, 90) };
            form.Controls.AddRange(new Control[] { prompt, picker, ok, cancel });
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            ThemeManager.ApplyThemeToForm(form);
            // The picker shows only the time. The value returned keeps the picker's date, which
            // starts as today.
            return form.ShowDialog(this) == DialogResult.OK ? picker.Value : null;
        }

        public EndPayerChoice PromptChargeOrFree(string playerName, decimal chargeAmount)
        {
            var answer = MessageBox.Show($"{playerName} pays this round: {chargeAmount:N2}.\n\nYes = charge {playerName}\nNo = free; the bill moves to the remaining players",
                "End Session", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            return answer == DialogResult.Yes ? EndPayerChoice.Charge : answer == DialogResult.No ? EndPayerChoice.Free : EndPayerChoice.Cancel;
        }

        public bool ConfirmEndForPeer(string confirmationMessage) =>
            MessageBox.Show(confirmationMessage, "End Session", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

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
            lblTableName = new Label();
            dgvSessions = new DataGridView();
            colPlayer = new DataGridViewTextBoxColumn();
            colTime = new DataGridViewTextBoxColumn();
            col6Red = new DataGridViewTextBoxColumn();
            col10Red = new DataGridViewTextBoxColumn();
            col15Red = new DataGridViewTextBoxColumn();
            colGames = new DataGridViewTextBoxColumn();
            colIncrement = new DataGridViewButtonColumn();
            colDecrement = new DataGridViewButtonColumn();
            colAction = new DataGridViewButtonColumn();
            colCanteen = new DataGridViewTextBoxColumn();
            flpActions = new FlowLayoutPanel();
            btnAddPlayer = new Button();
            btnCheckout = new Button();
            btnFrameType = new Button();
            btnStartRound = new Button();
            btnEndSession = new Button();
            btnHold = new Button();
            btnCanteen = new Button();
            backButtonControl = new BackButtonControl();
            clockTimer = new System.Windows.Forms.Timer(components);
            ((ISupportInitialize)dgvSessions).BeginInit();
            flpActions.SuspendLayout();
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
            dgvSessions.AutoGenerateColumns = false;
            dgvSessions.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvSessions.Columns.AddRange(new DataGridViewColumn[] { colPlayer, colTime, col6Red, col10Red, col15Red, colGames, colIncrement, colDecrement, colAction, colCanteen });
            dgvSessions.Dock = DockStyle.Fill;
            dgvSessions.MultiSelect = false;
            dgvSessions.Name = "dgvSessions";
            dgvSessions.ReadOnly = true;
            dgvSessions.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvSessions.CellFormatting += DgvSessions_CellFormatting;
            // 
            // colPlayer
            // 
            colPlayer.DataPropertyName = nameof(PlayerSessionViewModel.PlayerName);
            colPlayer.FillWeight = 200F;
            colPlayer.HeaderText = "Player";
            colPlayer.Name = nameof(PlayerSessionViewModel.PlayerName);
            // 
            // colTime
            // 
            colTime.DataPropertyName = nameof(PlayerSessionViewModel.TimePlayed);
            colTime.HeaderText = "Time";
            colTime.Name = nameof(PlayerSessionViewModel.TimePlayed);
            // 
            // col6Red
            // 
            col6Red.DataPropertyName = nameof(PlayerSessionViewModel.FramesLost6Red);
            col6Red.HeaderText = "6 Reds";
            col6Red.Name = nameof(PlayerSessionViewModel.FramesLost6Red);
            // 
            // col10Red
            // 
            col10Red.DataPropertyName = nameof(PlayerSessionViewModel.FramesLost10Red);
            col10Red.HeaderText = "10 Reds";
            col10Red.Name = nameof(PlayerSessionViewModel.FramesLost10Red);
            // 
            // col15Red
            // 
            col15Red.DataPropertyName = nameof(PlayerSessionViewModel.FramesLost15Red);
            col15Red.HeaderText = "15 Reds";
            col15Red.Name = nameof(PlayerSessionViewModel.FramesLost15Red);
            // 
            // colGames
            // 
            colGames.DataPropertyName = nameof(PlayerSessionViewModel.BilliardGamesPlayed);
            colGames.HeaderText = "Games";
            colGames.Name = nameof(PlayerSessionViewModel.BilliardGamesPlayed);
            // 
            // colIncrement
            // 
            colIncrement.FillWeight = 50F;
            colIncrement.HeaderText = "";
            colIncrement.Name = "colIncrement";
            colIncrement.Text = "+";
            colIncrement.UseColumnTextForButtonValue = true;
            // 
            // colDecrement
            // 
            colDecrement.FillWeight = 50F;
            colDecrement.HeaderText = "";
            colDecrement.Name = "colDecrement";
            colDecrement.Text = "-";
            colDecrement.UseColumnTextForButtonValue = true;
            // 
            // colAction
            // 
            colAction.HeaderText = "Action";
            colAction.Name = "colAction";
            // 
            // colCanteen
            // 
            colCanteen.DataPropertyName = nameof(PlayerSessionViewModel.CanteenCost);
            colCanteen.DefaultCellStyle.Format = "N2";
            colCanteen.HeaderText = "Canteen";
            colCanteen.Name = nameof(PlayerSessionViewModel.CanteenCost);
            // 
            // flpActions
            // 
            flpActions.AutoSize = true;
            flpActions.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flpActions.Controls.Add(btnAddPlayer);
            flpActions.Controls.Add(btnCheckout);
            flpActions.Controls.Add(btnFrameType);
            flpActions.Controls.Add(btnStartRound);
            flpActions.Controls.Add(btnEndSession);
            flpActions.Controls.Add(btnHold);
            flpActions.Controls.Add(btnCanteen);
            flpActions.Dock = DockStyle.Bottom;
            flpActions.Name = "flpActions";
            flpActions.Padding = new Padding(5);
            // 
            // btnAddPlayer
            // 
            btnAddPlayer.Name = "btnAddPlayer";
            btnAddPlayer.Text = "Add Player";
            // 
            // btnCheckout
            // 
            btnCheckout.Name = "btnCheckout";
            btnCheckout.Text = "Checkout";
            // 
            // btnFrameType
            // 
            btnFrameType.Name = "btnFrameType";
            btnFrameType.Text = "Frame Type";
            // 
            // btnStartRound
            // 
            btnStartRound.Name = "btnStartRound";
            btnStartRound.Text = "Start Round";
            // 
            // btnEndSession
            // 
            btnEndSession.Name = "btnEndSession";
            btnEndSession.Text = "End Session";
            // 
            // btnHold
            // 
            btnHold.Name = "btnHold";
            btnHold.Text = "Hold";
            // 
            // btnCanteen
            // 
            btnCanteen.Name = "btnCanteen";
            btnCanteen.Text = "Canteen";
            // 
            // backButtonControl
            // 
            backButtonControl.Dock = DockStyle.Bottom;
            backButtonControl.Name = "backButtonControl";
            // 
            // clockTimer
            // 
            clockTimer.Interval = 1000;
            // 
            // SessionManagementForm
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1000, 600);
            Controls.Add(dgvSessions);
            Controls.Add(lblTableName);
            Controls.Add(flpActions);
            Controls.Add(backButtonControl);
            Name = "SessionManagementForm";
            StartPosition = FormStartPosition.CenterScreen;
            ((ISupportInitialize)dgvSessions).EndInit();
            flpActions.ResumeLayout(false);
            flpActions.PerformLayout();
            ResumeLayout(false);
        }
    }
}

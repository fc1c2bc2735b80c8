/*
 * A Windows Forms dialog that takes a player name for a table and ends in one of four outcomes: a
 * new unsaved PlayerSession, a move of the player's active session to the target table, the
 * resumption of a held session, or the start of an advanced game. The Start button handler picks
 * the path in a fixed order: empty-name check, then the advanced flow, then the active-player
 * move, then the held-session resume, and last the standard setup. Moves and resumes build a
 * SessionTransitionPlan, which is committed or rolled back around the operator's answers before
 * the session itself is patched and saved. The caller reads the outcome from the public properties
 * after DialogResult.OK. The form also serves as the IAddPlayerView that AddPlayerController uses
 * to report problems and to confirm a new member.
 */
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Advanced;
using Snooker_Manager_POS.Logic.Controllers;
using Snooker_Manager_POS.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// Implements IAddPlayerView so that AddPlayerController can show messages and ask questions
    /// through this form while it finds or creates a member.
    /// </summary>
    public class AddPlayerToSessionForm : Form, IAddPlayerView
    {
        /// <summary>
        /// Filled only by HandleStandardGameSetup, which adds exactly one session before closing
        /// with OK. Moves, resumes and advanced starts leave this list empty.
        /// </summary>
        public List<PlayerSession> NewSessions { get; private set; } = new List<PlayerSession>();
        /// <summary>
        /// Set from the radio buttons for the first player, or to Advanced by the advanced flow.
        /// Otherwise it keeps its initial value, and HandleStandardGameSetup copies that value onto
        /// the new session.
        /// </summary>
        public TableBillingMode SelectedBillingMode { get; private set; }
        /// <summary>
        /// True after a move, a held-session resume or an advanced start, where the sessions were
        /// saved here rather than returned through NewSessions.
        /// </summary>
        public bool IsSessionMove { get; private set; }
        public bool WasAdvancedStart { get; private set; }

        /// <summary>
        /// Static, so one lock object is shared by every instance of this form in the process; it
        /// covers the whole move block in HandleActivePlayer.
        /// </summary>
        private static readonly object _moveLock = new object();

        /// <summary>
        /// True when the target table has no players yet. It controls the billing-mode group, the
        /// button text and whether a target peer is looked up.
        /// </summary>
        private readonly bool _isFirstPlayer;
        /// <summary>
        /// Only the exact string "PerFrame" selects per-frame billing on load; any other value,
        /// including null, selects per-minute.
        /// </summary>
        private readonly string _billingMode;
        /// <summary>
        /// May be null, in which case moves and resumes are refused and the advanced option is
        /// disabled.
        /// </summary>
        private readonly SnookerTable _targetTable;
        private readonly IAppServices _services;
        /// <summary>
        /// Used only by the move path, to inherit timed and game-type state from peers and to
        /// settle both tables' statuses.
        /// </summary>
        private readonly SessionSegmentService _segmentService;
        private readonly AddPlayerController _addPlayerCtrl;
        // Set by the caller for a reservation pre-fill; its details are copied onto the new session.
        private Reservation _prefillReservation;
        // Set together with the reservation pre-fill; skips the walk-in reservation guard.
        private bool _skipWalkInGuard;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblPrompt;
        private TextBox txtPlayerName;
        private CheckBox chkIsNewMember;
        private Button btnStartSession;
        private Button btnCancel;
        private GroupBox grpBillingMode;
        private RadioButton rbPerMinute;
        private RadioButton rbPerFrame;
        private RadioButton rbAdvanced;

        /// <summary>
        /// Falls back to AppServices.Default when no services are given, so every later member can
        /// assume _services is not null.
        /// </summary>
        public AddPlayerToSessionForm(string billingMode, bool isFirstPlayerOnTable, SnookerTable targetTable = null, IAppServices services = null)
        {
            InitializeComponent();
            ThemeManager.ApplyThemeToForm(this);
            _isFirstPlayer = isFirstPlayerOnTable;
            _billingMode = billingMode;
            _targetTable = targetTable;
            _services = services ?? AppServices.Default;
            _segmentService = _services.CreateSessionSegmentService();
            _addPlayerCtrl = new AddPlayerController(_services.Members);

            // Advanced billing is offered only on a Snooker table. If it happens to be checked,
            // the selection moves to Per Frame so the group never holds a disabled choice.
            if (_targetTable == null || _targetTable.GameCategory != TableGameCategory.Snooker)
            {
                rbAdvanced.Enabled = false;
                if (rbAdvanced.Checked)
                {
                    rbPerFrame.Checked = true;
                }
            }

            // The billing group, autocomplete and radio defaults are applied on Load, after any
            // PrefillFromReservation call the caller has made.
            this.Load += AddPlayerToSessionForm_Load;
            btnStartSession.Click += BtnStartSession_Click;
            // Setting DialogResult on a modal form closes it, so no explicit Close is needed here.
            btnCancel.Click += (s, e) =>
            {
                this.DialogResult = DialogResult.Cancel;
            };
        }

        /// <summary>
        /// Called by the caller after constructing this form to start a session from a reservation.
        /// Stores the reservation to copy onto the new session and skips the walk-in reservation guard
        /// in BtnStartSession_Click.
        /// </summary>
        public void PrefillFromReservation(Reservation r, Member m)
        {
            // Throws on a null reservation. Setting _skipWalkInGuard here means
            // HandleStandardGameSetup will not ask about a blocking reservation for this start.
            _prefillReservation = r ?? throw new ArgumentNullException(nameof(r));
            _skipWalkInGuard = true;

            // With no member, the name field keeps whatever it holds and the operator must type
            // one.
            if (m != null)
            {
                // The reservation has a member identity — fill in the name so the form submits as-is.
                chkIsNewMember.Checked = false;
                txtPlayerName.Text = m.Name;
            }
        }

        private void AddPlayerToSessionForm_Load(object sender, EventArgs e)
        {
            // For a later player the group is hidden and the radios keep the designer default, Per
            // Frame. The move path then reads rbPerFrame.Checked as true and plans with
            // TableBillingMode.PerFrame.
            grpBillingMode.Visible = _isFirstPlayer;
            btnStartSession.Text = _isFirstPlayer ? "Start Session" : "Add Player";

            if (_isFirstPlayer)
            {
                // An exact, case-sensitive comparison: "perframe" or "Frame" fall through to Per
                // Minute.
                if (_billingMode == "PerFrame") rbPerFrame.Checked = true;
                else rbPerMinute.Checked = true;
            }

            // Entries take the form "Name (MembershipId)" and come only from members whose
            // IsArchived is 0; an accepted suggestion is the raw text that the Start handler
            // passes to CanteenSalesForm.ExtractMemberName.
            var playerSource = new AutoCompleteStringCollection();
            var members = _services.Members.GetAll();

            foreach (var member in members)
            {
                if (member.IsArchived == 0)
                {
                    playerSource.Add($"{member.Name} ({member.MembershipId})");
                }
            }

            txtPlayerName.AutoCompleteCustomSource = playerSource;
            txtPlayerName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            txtPlayerName.AutoCompleteSource = AutoCompleteSource.CustomSource;

            // If the box is already unchecked, no CheckedChanged event fires, so a name filled in
            // by PrefillFromReservation survives this reset.
            chkIsNewMember.Checked = false;

            txtPlayerName.Focus();
        }

        /// <summary>
        /// Checking the box clears the text and turns off suggestions, so a typed or pre-filled
        /// member name is lost on switching to a new or guest player.
        /// </summary>
        private void ChkIsNewMember_CheckedChanged(object sender, EventArgs e)
        {
            if (chkIsNewMember.Checked)
            {
                txtPlayerName.AutoCompleteMode = AutoCompleteMode.None;
                txtPlayerName.Text = string.Empty;
            }
            else
            {
                txtPlayerName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            }
            txtPlayerName.Focus();
        }

        /// <summary>
        /// The order of the checks matters. The advanced flow runs before the active and held
        /// checks, so it bypasses them. A player with an active or held session never reaches the
        /// standard setup from this click.
        /// </summary>
        private void BtnStartSession_Click(object sender, EventArgs e)
        {
            string rawPlayer1Name = txtPlayerName.Text.Trim();

            // Trim runs first, so a name made only of spaces is rejected here rather than creating
            // a blank member.
            if (string.IsNullOrWhiteSpace(rawPlayer1Name))
            {
                MessageBox.Show("Please enter a player name.", "Input Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtPlayerName.Focus();
                return;
            }

            // The cleaned name drives the active and held lookups. FindOrCreateMember reads the
            // text box again, so that lookup gets the raw trimmed text.
            string cleanPlayerName = CanteenSalesForm.ExtractMemberName(rawPlayer1Name);

            // --- ADVANCED GAME FLOW ---
            // For the first player, we check if they want to start an advanced game.
            if (_isFirstPlayer && rbAdvanced.Checked && _targetTable?.GameCategory == TableGameCategory.Snooker)
            {
                HandleAdvancedFlow_FirstPlayer();
                return;
            }

            // Check if player is already active.
            if (_services.Sessions.IsPlayerActive(cleanPlayerName))
            {
                HandleActivePlayer(cleanPlayerName); // This method will handle the move logic.
                return;
            }

            // Check for a held (On Hold) session for this player by name.
            // If found, offer to resume it rather than creating a fresh session.
            PlayerSession heldSession = _services.Sessions.GetHeld()
                .FirstOrDefault(s => s.PlayerName != null && s.PlayerName.Equals(cleanPlayerName, StringComparison.OrdinalIgnoreCase));

            if (heldSession != null)
            {
                // Duration is shown as hours, minutes and seconds, for example 01:05:30 for a held
                // session played for 65.5 minutes.
                if (MessageBox.Show(
                        $"'{cleanPlayerName}' has a held session (from {heldSession.TableName}, {heldSession.Duration:hh\\:mm\\:ss} played).\n\nDo you want to resume it on this table?",
                        "Held Session Found",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // With no target table, a Yes does nothing and the form stays open. The return
                    // below also stops a No from falling through to a fresh session.
                    if (_targetTable != null)
                    {
                        if (TryResumeHeldSession(heldSession, _targetTable))
                        {
                            // The caller gets the same signal as for a move, because the resumed
                            // session was already saved in TryResumeHeldSession.
                            IsSessionMove = true; // reuse the move success path in the caller
                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }
                    }
                }
                return;
            }


            // --- STANDARD GAME FLOW ---
            // This block only runs if it's NOT an advanced game.
            if (_isFirstPlayer && rbAdvanced.Checked && (_targetTable == null || _targetTable.GameCategory != TableGameCategory.Snooker))
            {
                MessageBox.Show("Advanced mode is only available for Snooker tables. Please select a different billing mode or table.", "Invalid Game Mode", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Find or create the member for the standard flow.
            var player1 = FindOrCreateMember();
            // Null means the controller reported a problem or the operator declined to create the
            // member; the form stays open for another try.
            if (player1 == null) return; // User cancelled creation.

            HandleStandardGameSetup(player1);
        }

        /// <summary>
        /// Moves a player's active session from another table to _targetTable, asking the operator
        /// at each point where billing would change. Every early return leaves the form open and
        /// the session where it was.
        /// </summary>
        private void HandleActivePlayer(string playerName)
        {
            if (_targetTable == null)
            {
                MessageBox.Show($"'{playerName}' is already playing on another table. You cannot add them to this session.", "Player In Session", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (MessageBox.Show($"'{playerName}' is already playing on another table. Do you want to move their entire session to '{_targetTable.Name}'?",
                    "Player Already Active", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // Serializes moves so the same player cannot be moved onto two tables at once.
            lock (_moveLock)
            {
                // The session is fetched again inside the lock, so a session ended between the
                // IsPlayerActive check and this point is reported instead of moved.
                PlayerSession playerSessionToMove = _services.Sessions.GetActiveByPlayerName(playerName);
                if (playerSessionToMove == null)
                {
                    MessageBox.Show("Could not find the active session for the player. The session may have just ended.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                SnookerTable sourceTable = _services.Tables.GetById(playerSessionToMove.TableId);
                if (sourceTable == null)
                {
                    MessageBox.Show("Could not find the original table for the session.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Choosing the player's own table is treated as a no-op with a message, not as a
                // move.
                if (sourceTable.Id == _targetTable.Id)
                {
                    MessageBox.Show("Player is already on this table.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Build the transition plan in one place.
                ClubConfiguration config = _services.Configuration.GetClubConfiguration();
                TableBillingMode selectedMode = rbPerFrame.Checked
                    ? TableBillingMode.PerFrame
                    : TableBillingMode.PerMinute;
                // Source peers are the other sessions on the old table that still have a running
                // timed session. These are the ones the plan may need to end or bill when the
                // player leaves.
                List<PlayerSession> sourcePeers = _services.Sessions
                    .GetActiveByTableId(sourceTable.Id)
                    .Where(s => s.SessionId != playerSessionToMove.SessionId && s.IsTimedSessionActive)
                    .ToList();
                // The first player on an empty target has no peer. Otherwise the first other
                // active session on the target supplies the game type and billing mode to match.
                PlayerSession targetPeer = _isFirstPlayer
                    ? null
                    : _services.Sessions.GetActiveByTableId(_targetTable.Id)
                        .FirstOrDefault(s => s.SessionId != playerSessionToMove.SessionId);
                SessionTransitionPlan plan = _services.CreateSessionTransitionService().Plan(
                    playerSessionToMove, sourceTable, _targetTable, selectedMode,
                    DateTime.Now, config, targetPeer, sourcePeers);

                // Both refusals happen before Commit or Rollback, so a blocked or non-Pro
                // cross-game move touches nothing.
                if (plan.IsBlocked)
                {
                    MessageBox.Show(plan.BlockReason, "Move Not Allowed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (plan.IsCrossGame && !config.IsPro)
                {
                    MessageBox.Show(
                        "Moving a player between Snooker and Billiard tables is a Pro feature.\n\nPlease upgrade to Pro.",
                        "Pro Feature Required", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Confirm-before-mutate: a Cancel on the end-session prompt must leave the source peers untouched
                if (plan.RequiresTimedEndPrompt)
                {
                    TimedMovePlan timedPlan = plan.TimedPlan;

                    // An informational plan is committed without a choice; the operator only
                    // acknowledges the message.
                    if (timedPlan.IsInformationalOnly)
                    {
                        MessageBox.Show(timedPlan.TargetMessage, "Session Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        plan.Commit();
                    }
                    else if (timedPlan.RequiresAlternativePrompt)
                    {
                        string altMessage =
                            timedPlan.TargetMessage +
                            "\n\nYes = bill them as payer and proceed with the move" +
                            "\nNo  = mark them as non-payer (no charge) and proceed with the move" +
                            "\nCancel = abort the move";

                        DialogResult altChoice = MessageBox.Show(altMessage, "End Session to Move", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                        // Cancel rolls the plan back and leaves the source peers and the mover
                        // unchanged.
                        if (altChoice == DialogResult.Cancel)
                        {
                            plan.Rollback();
                            return;
                        }
                        else if (altChoice == DialogResult.Yes)
                        {
                            plan.Commit();

                            // Each affected peer is saved here except the mover, which is saved
                            // further down after its table and game type are patched.
                            foreach (PlayerSession ps in timedPlan.AffectedSessions.Where(s => s.SessionId != playerSessionToMove.SessionId))
                            {
                                _services.Sessions.Update(ps, null);
                            }
                        }
                        else
                        {
                            // No takes the plan's alternative commit, which the prompt describes
                            // as marking the peers non-payers; no peer sessions are saved in this
                            // branch.
                            plan.AlternativeCommit();
                        }
                    }
                    else
                    {
                        DialogResult endChoice = MessageBox.Show(timedPlan.TargetMessage, "End Session to Move", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (endChoice != DialogResult.Yes)
                        {
                            plan.Rollback();
                            return;
                        }

                        plan.Commit();

                        foreach (PlayerSession ps in timedPlan.AffectedSessions.Where(s => s.SessionId != playerSessionToMove.SessionId))
                        {
                            _services.Sessions.Update(ps, null);
                        }
                    }
                }
                else
                {
                    plan.Commit();
                }

                // All peer mutations are committed. Patch the session itself.
                if (plan.IsCrossGame)
                {
                    // A missing or unparsable CrossGameMoveAskMode value counts as false: "True"
                    // or "true" asks, while "yes" or an empty value takes the peer's settings.
                    bool askMode = bool.TryParse(_services.Configuration.GetConfigValue("CrossGameMoveAskMode"), out var _m) && _m;
                    // A cancel at this stage rolls back a plan that has already been committed
                    // above.
                    if (!ApplyCrossGameGameTypeSelection(playerSessionToMove, config, askMode, targetPeer))
                    {
                        plan.Rollback();
                        return;
                    }
                    // Timed management follows the billing mode just chosen: on for PerMinute, off
                    // for PerFrame.
                    playerSessionToMove.UsesTimedSessionManagement = playerSessionToMove.BillingMode == TableBillingMode.PerMinute;
                }
                else if (plan.RequiresGameTypePrompt)
                {
                    if (!PromptForGameType(playerSessionToMove, _targetTable))
                    {
                        plan.Rollback();
                        return;
                    }
                }

                // The table is patched only after the game type is settled, so a cancelled prompt
                // leaves the session pointing at its old table.
                playerSessionToMove.TableId = _targetTable.Id;
                playerSessionToMove.TableName = _targetTable.Name;

                // Both inherit calls run before Update so that any state copied from a
                // target-table peer is saved with the move.
                _segmentService.InheritTimedSessionIfPeerActive(playerSessionToMove, _targetTable.Id, _services.Sessions);
                _segmentService.InheritGameTypeIfPeerActive(playerSessionToMove, _targetTable.Id, _services.Sessions);
                _services.Sessions.Update(playerSessionToMove, null);

                // Runs after the session is saved, so the source and target statuses can reflect
                // where the session now is.
                _segmentService.FinalizeTableStatuses(sourceTable, _targetTable, playerSessionToMove, _services.Sessions, _services.Tables);

                this.IsSessionMove = true;
                this.DialogResult = DialogResult.OK; // Set result to OK for the caller to handle UI refresh
                this.Close();
            }
        }

        // Restores a held session to the target table and marks it active.
        private bool TryResumeHeldSession(PlayerSession heldSession, SnookerTable targetTable)
        {
            // The held session's own TableId names the table it was paused on; that table is the
            // source in the plan.
            SnookerTable originalTable = _services.Tables.GetById(heldSession.TableId);
            if (originalTable == null)
            {
                MessageBox.Show("Could not find the original table for the held session.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Build the transition plan in one place.
            ClubConfiguration config = _services.Configuration.GetClubConfiguration();
            TableBillingMode selectedMode = rbPerFrame.Checked ? TableBillingMode.PerFrame : TableBillingMode.PerMinute;
            PlayerSession targetPeer = _isFirstPlayer
                ? null
                : _services.Sessions.GetActiveByTableId(targetTable.Id)
                    .FirstOrDefault(s => s.SessionId != heldSession.SessionId);
            // No source peers are passed, because a held session has no running peers to end on
            // its old table.
            SessionTransitionPlan plan = _services.CreateSessionTransitionService().Plan(
                heldSession, originalTable, targetTable, selectedMode,
                DateTime.Now, config, targetPeer);

            if (plan.IsBlocked)
            {
                MessageBox.Show(plan.BlockReason, "Move Not Allowed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (plan.IsCrossGame && !config.IsPro)
            {
                MessageBox.Show(
                    "Moving a player between Snooker and Billiard tables is a Pro feature.\n\nPlease upgrade to Pro.",
                    "Pro Feature Required", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Resume has no source peers to confirm — commit straight away.
            plan.Commit();

            if (plan.IsCrossGame)
            {
                bool askMode = bool.TryParse(_services.Configuration.GetConfigValue("CrossGameMoveAskMode"), out var _m) && _m;
                if (!ApplyCrossGameGameTypeSelection(heldSession, config, askMode, targetPeer))
                {
                    // As in the move path, a cancelled game-type choice rolls back a plan that is
                    // already committed.
                    plan.Rollback();
                    return false;
                }
                heldSession.UsesTimedSessionManagement = heldSession.BillingMode == TableBillingMode.PerMinute;
            }
            else if (plan.RequiresGameTypePrompt)
            {
                if (!PromptForGameType(heldSession, targetTable))
                {
                    plan.Rollback();
                    return false;
                }
            }


            // Patch the held session and resume.
            heldSession.TableId = targetTable.Id;
            heldSession.TableName = targetTable.Name;
            // Status and Resume are both set before Update, so the saved row is active and no
            // longer paused.
            heldSession.Status = "Active";
            heldSession.Resume();
            _services.Sessions.Update(heldSession, null);

            // Finalize target table.
            targetTable.Status = SnookerTableStatus.InUse;
            _services.Tables.Update(targetTable, null);

            return true;
        }

        // Returns false if the user cancels the modal.
        private bool PromptForGameType(PlayerSession session, SnookerTable targetTable)
        {
            if (targetTable.GameCategory == TableGameCategory.Billiards)
            {
                using (var modal = new BilliardGameTypeForm())
                {
                    if (modal.ShowDialog(this) != DialogResult.OK)
                        return false;
                    session.BilliardGameType = modal.SelectedGameType;
                }
            }
            else
            {
                using (var modal = new NumberOfReds())
                {
                    if (modal.ShowDialog(this) != DialogResult.OK)
                        return false;
                    session.FrameType = modal.SelectedFrameType;
                }
            }
            return true;
        }


        // Sets the game type and billing mode of a session for a cross-game move (Snooker <-> Billiard).
        // askMode=true lets the operator pick both; askMode=false takes them from the active peer on the
        // target table, falling back to the defaults. Returns false if the user cancels.
        private bool ApplyCrossGameGameTypeSelection(PlayerSession session, ClubConfiguration config, bool askMode, PlayerSession activePeer = null)
        {
            // A null club default counts as "PerFrame".
            string defaultPricing = config.DefaultBillingMode ?? "PerFrame";
            TableBillingMode selectedMode = rbPerFrame.Checked ? TableBillingMode.PerFrame : TableBillingMode.PerMinute;

            if (askMode)
            {
                // Each ask branch clears the other game's type field, so a session never carries
                // both a billiard game type and a frame type after a cross-game move.
                if (_targetTable.GameCategory == TableGameCategory.Billiards)
                {
                    using (var modal = new BilliardGameTypeForm())
                    {
                        if (modal.ShowDialog(this) != DialogResult.OK) return false;
                        session.BilliardGameType = modal.SelectedGameType;
                        session.FrameType = null;

                        DialogResult pricingChoice = MessageBox.Show(
                            "How should this player be billed on the billiard table?\n\nYes = Per Game\nNo = Per Minute (Timed)",
                            "Select Billing Mode",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);
                        // Yes maps to PerFrame, which the prompt calls Per Game on a billiard
                        // table, and No maps to PerMinute.
                        session.BillingMode = pricingChoice == DialogResult.Yes ? TableBillingMode.PerFrame : TableBillingMode.PerMinute;
                    }
                }
                else
                {
                    using (var modal = new NumberOfReds())
                    {
                        if (modal.ShowDialog(this) != DialogResult.OK) return false;
                        session.FrameType = modal.SelectedFrameType;
                        session.BilliardGameType = null;

                        DialogResult pricingChoice = MessageBox.Show(
                            "How should this player be billed on the snooker table?\n\nYes = Per Frame\nNo = Per Minute (Timed)",
                            "Select Billing Mode",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);
                        session.BillingMode = pricingChoice == DialogResult.Yes ? TableBillingMode.PerFrame : TableBillingMode.PerMinute;
                    }
                }
            }
            else
            {
                if (_targetTable.GameCategory == TableGameCategory.Billiards)
                {
                    // With no peer, the enum's default value is used as the billiard game type.
                    session.BilliardGameType = activePeer?.BilliardGameType ?? default(BilliardGameType);
                    session.FrameType = null;
                }
                else
                {
                    // With no peer, a Snooker target falls back to a fifteen-red frame.
                    session.FrameType = activePeer?.FrameType ?? SnookerFrameGameType.FifteenRed;
                    session.BilliardGameType = null;
                }
                // The peer's mode wins. Without a peer, the first player gets the radio selection
                // and a later player gets the club default; for example, no peer, not first,
                // default "PerMinute" gives PerMinute, and a null default gives PerFrame.
                session.BillingMode = activePeer?.BillingMode ?? (_isFirstPlayer ? selectedMode :
                    (defaultPricing == "PerFrame" ? TableBillingMode.PerFrame : TableBillingMode.PerMinute));
            }

            return true;
        }

        /// <summary>
        /// Builds the unsaved session for the standard flow and hands it back through NewSessions.
        /// Returning early keeps the form open.
        /// </summary>
        private void HandleStandardGameSetup(Member player)
        {

            // The walk-in check runs only for the first player on a known table and is skipped for
            // reservation starts.
            if (_isFirstPlayer && _targetTable != null && !_skipWalkInGuard && !ConfirmWalkInAllowedOnTarget())
                return;



            // Only the member identity is set here. Table details are not assigned in this method.
            var session = new PlayerSession
            {
                MemberId = player.Id,
                PlayerName = player.Name
            };

            if (_isFirstPlayer)
            {
                this.SelectedBillingMode = rbPerFrame.Checked ? TableBillingMode.PerFrame : TableBillingMode.PerMinute;
            }

            session.BillingMode = this.SelectedBillingMode;

            // A per-minute session starts with timed management on and its timer fields empty: no
            // start time, no pause, zero paused time.
            if (session.BillingMode == TableBillingMode.PerMinute)
            {
                session.UsesTimedSessionManagement = true;
                session.TimedSessionStartTime = null;
                session.PauseStartTime = null;
                session.PausedDuration = TimeSpan.Zero;
            }

            // Apply pre-filled reservation snapshot, if provided by caller.
            if (_prefillReservation != null)
            {
                // Reservation details are copied last, after billing is set.
                ReservationManager.PopulateSessionReservationFields(session, _prefillReservation);
            }

            this.NewSessions.Add(session);

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        // Guard for walk-in overlap — only triggers when not coming from a reservation pre-fill.
        // Returns false if the user cancels; the form stays open so they can pick a different table.
        private bool ConfirmWalkInAllowedOnTarget()
        {
            if (_targetTable == null) return true;

            // Both the table id and the name are passed to the reservation lookup. A null result
            // means nothing blocks a walk-in.
            Reservation conflict = _services.CreateReservationManager().GetBlockingReservation(_targetTable.Id, _targetTable.Name);
            if (conflict == null) return true;

            DialogResult confirm = MessageBox.Show(
                $"Table '{_targetTable.Name}' has a reservation for {conflict.CustomerName} at {conflict.ReservationTime:t}. Start a walk-in session anyway?",
                "Table Reserved",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning);
            if (confirm != DialogResult.Yes) return false;

            // Logged only after the operator says Yes, so declined overrides leave no audit entry.
            _services.CreateAuditLogger().Log("ReservationOverrideWalkIn",
                $"Walk-in session started on '{_targetTable.Name}' overriding reservation #{conflict.Id} for '{conflict.CustomerName}' at {conflict.ReservationTime:g}",
                new
                {
                    tableId = _targetTable.Id,
                    tableName = _targetTable.Name,
                    reservationId = conflict.Id,
                    customerName = conflict.CustomerName,
                    reservationTime = conflict.ReservationTime
                });
            return true;
        }

        /// <summary>
        /// The advanced path resolves player one, collects the second player and frame settings in
        /// AdvancedGameSetupForm, and passes them to AdvancedGameCoordinator.Start. A refused start
        /// shows its reason and keeps this form open.
        /// </summary>
        private void HandleAdvancedFlow_FirstPlayer()
        {
            var player1 = FindOrCreateMember();
            if (player1 == null) return;

            using (var setupForm = new AdvancedGameSetupForm(player1))
            {
                // The setup dialog is shown without an owner, unlike the game-type modals, which
                // pass this form.
                if (setupForm.ShowDialog() != DialogResult.OK)
                    return;

                AdvancedStartOutcome outcome = AdvancedGameCoordinator.Start(
                    player1,
                    setupForm.SelectedPlayer2,
                    _targetTable,
                    setupForm.SelectedFrameType,
                    setupForm.TotalFrames,
                    _services,
                    new MessageBoxAdvancedFlowPrompts());

                if (!outcome.IsOk)
                {
                    MessageBox.Show(outcome.BlockReason, "Cannot Start Advanced Game", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // IsSessionMove and WasAdvancedStart are both set, so the caller takes the
                // already-saved path and can tell an advanced start apart from a move.
                this.SelectedBillingMode = TableBillingMode.Advanced;
                this.IsSessionMove = true;
                this.WasAdvancedStart = true;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private Member FindOrCreateMember()
        {
            // Passes this form as the IAddPlayerView, so the controller's warnings and its
            // new-member question appear through Notify and ConfirmNewMember below.
            return _addPlayerCtrl.FindOrCreateMember(txtPlayerName.Text.Trim(), chkIsNewMember.Checked, this);
        }

        /// <summary>
        /// The three radio handlers only return focus to the name box; the selected mode is read
        /// when Start is clicked.
        /// </summary>
        private void rbPerFrame_CheckedChanged(object sender, EventArgs e)
        {
            txtPlayerName.Focus();
        }

        private void rbPerMinute_CheckedChanged(object sender, EventArgs e)
        {
            txtPlayerName.Focus();
        }

        private void rbAdvanced_CheckedChanged(object sender, EventArgs e)
        {
            txtPlayerName.Focus();
        }

        /// <summary>
        /// Error and Warning map to their icons, and any other type shows Information. Only
        /// warnings put focus back in the name box for correction.
        /// </summary>
        void IAddPlayerView.Notify(string title, string message, NotificationType type)
        {
            MessageBoxIcon icon = type == NotificationType.Error ? MessageBoxIcon.Error :
                                   type == NotificationType.Warning ? MessageBoxIcon.Warning :
                                   MessageBoxIcon.Information;
            MessageBox.Show(message, title, MessageBoxButtons.OK, icon);
            if (type == NotificationType.Warning)
            {
                txtPlayerName.Focus();
            }
        }

        /// <summary>
        /// Only Yes counts as consent; closing the box or answering No returns false.
        /// </summary>
        bool IAddPlayerView.ConfirmNewMember(string playerName)
        {
            return MessageBox.Show($"'{playerName}' is not a registered member. Do you want to add them as a new member?",
                "New Member", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Frees the designer container when disposing from code; the base call handles the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 2-column, 7-row table. Per Frame starts checked, Enter clicks Start through
        /// AcceptButton, and Escape clicks Cancel through CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddPlayerToSessionForm));
            tableLayoutPanel1 = new TableLayoutPanel();
            chkIsNewMember = new CheckBox();
            txtPlayerName = new TextBox();
            lblPrompt = new Label();
            btnStartSession = new Button();
            btnCancel = new Button();
            grpBillingMode = new GroupBox();
            rbAdvanced = new RadioButton();
            rbPerMinute = new RadioButton();
            rbPerFrame = new RadioButton();
            tableLayoutPanel1.SuspendLayout();
            grpBillingMode.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(chkIsNewMember, 0, 3);
            tableLayoutPanel1.Controls.Add(txtPlayerName, 0, 2);
            tableLayoutPanel1.Controls.Add(lblPrompt, 0, 1);
            tableLayoutPanel1.Controls.Add(btnStartSession, 0, 5);
            tableLayoutPanel1.Controls.Add(btnCancel, 1, 5);
            tableLayoutPanel1.Controls.Add(grpBillingMode, 0, 4);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(10, 10);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 7;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(472, 246);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // chkIsNewMember
            // 
            chkIsNewMember.Anchor = AnchorStyles.None;
            chkIsNewMember.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(chkIsNewMember, 2);
            chkIsNewMember.Location = new Point(176, 93);
            chkIsNewMember.Name = "chkIsNewMember";
            chkIsNewMember.Size = new Size(120, 19);
            chkIsNewMember.TabIndex = 1;
            chkIsNewMember.Text = "New/Guest Player";
            chkIsNewMember.UseVisualStyleBackColor = true;
            chkIsNewMember.CheckedChanged += ChkIsNewMember_CheckedChanged;
            // 
            // txtPlayerName
            // 
            txtPlayerName.Anchor = AnchorStyles.None;
            txtPlayerName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            tableLayoutPanel1.SetColumnSpan(txtPlayerName, 2);
            txtPlayerName.Location = new Point(131, 58);
            txtPlayerName.Name = "txtPlayerName";
            txtPlayerName.PlaceholderText = "Search Player";
            txtPlayerName.Size = new Size(209, 23);
            txtPlayerName.TabIndex = 0;
            txtPlayerName.TextAlign = HorizontalAlignment.Center;
            // 
            // lblPrompt
            // 
            lblPrompt.Anchor = AnchorStyles.None;
            lblPrompt.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(lblPrompt, 2);
            lblPrompt.Location = new Point(166, 29);
            lblPrompt.Name = "lblPrompt";
            lblPrompt.Size = new Size(140, 15);
            lblPrompt.TabIndex = 0;
            lblPrompt.Text = "Enter First Player's Name:";
            lblPrompt.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnStartSession
            // 
            btnStartSession.Anchor = AnchorStyles.Top;
            btnStartSession.Location = new Point(80, 188);
            btnStartSession.Name = "btnStartSession";
            btnStartSession.Size = new Size(75, 23);
            btnStartSession.TabIndex = 2;
            btnStartSession.Text = "Start Session";
            btnStartSession.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Top;
            btnCancel.Location = new Point(316, 188);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpBillingMode
            // 
            tableLayoutPanel1.SetColumnSpan(grpBillingMode, 2);
            grpBillingMode.Controls.Add(rbAdvanced);
            grpBillingMode.Controls.Add(rbPerMinute);
            grpBillingMode.Controls.Add(rbPerFrame);
            grpBillingMode.Dock = DockStyle.Fill;
            grpBillingMode.ForeColor = SystemColors.ControlLightLight;
            grpBillingMode.Location = new Point(3, 122);
            grpBillingMode.Name = "grpBillingMode";
            grpBillingMode.Size = new Size(466, 60);
            grpBillingMode.TabIndex = 4;
            grpBillingMode.TabStop = false;
            grpBillingMode.Text = "Billing Mode";
            // 
            // rbAdvanced
            // 
            rbAdvanced.AutoSize = true;
            rbAdvanced.Location = new Point(292, 21);
            rbAdvanced.Name = "rbAdvanced";
            rbAdvanced.Size = new Size(78, 19);
            rbAdvanced.TabIndex = 2;
            rbAdvanced.Text = "Advanced";
            rbAdvanced.UseVisualStyleBackColor = true;
            rbAdvanced.CheckedChanged += rbAdvanced_CheckedChanged;
            // 
            // rbPerMinute
            // 
            rbPerMinute.AutoSize = true;
            rbPerMinute.Location = new Point(192, 21);
            rbPerMinute.Name = "rbPerMinute";
            rbPerMinute.Size = new Size(83, 19);
            rbPerMinute.TabIndex = 1;
            rbPerMinute.Text = "Per Minute";
            rbPerMinute.UseVisualStyleBackColor = true;
            rbPerMinute.CheckedChanged += rbPerMinute_CheckedChanged;
            // 
            // rbPerFrame
            // 
            rbPerFrame.AutoSize = true;
            rbPerFrame.Checked = true;
            rbPerFrame.Location = new Point(97, 21);
            rbPerFrame.Name = "rbPerFrame";
            rbPerFrame.Size = new Size(78, 19);
            rbPerFrame.TabIndex = 0;
            rbPerFrame.TabStop = true;
            rbPerFrame.Text = "Per Frame";
            rbPerFrame.UseVisualStyleBackColor = true;
            rbPerFrame.CheckedChanged += rbPerFrame_CheckedChanged;
            // 
            // AddPlayerToSessionForm
            // 
            AcceptButton = btnStartSession;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(492, 266);
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "AddPlayerToSessionForm";
            Padding = new Padding(10);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Add Player";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            grpBillingMode.ResumeLayout(false);
            grpBillingMode.PerformLayout();
            ResumeLayout(false);
        }
    }
}

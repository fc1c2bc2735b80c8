using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Advanced;
using Snooker_Manager_POS.Logic.Controllers;
using Snooker_Manager_POS.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Forms
{
    /// <summary>
    /// The session screen's Move actions (a player or the whole table to another table) and the
    /// actions of an advanced series (change stakes, end a match, cancel the series).
    /// </summary>
    public partial class SessionManagementForm : IMoveSessionView, IAdvancedSessionView
    {
        private Button btnMovePlayer = null!;
        private Button btnMoveTable = null!;
        private Button btnChangeStakes = null!;
        private Button btnEndMatch = null!;
        private Button btnCancelSeries = null!;

        private void InitializeMoveAndAdvancedActions()
        {
            btnMovePlayer = new Button { Name = "btnMovePlayer", Text = "Move Player" };
            btnMoveTable = new Button { Name = "btnMoveTable", Text = "Move Table" };
            btnChangeStakes = new Button { Name = "btnChangeStakes", Text = "Change Stakes", AutoSize = true };
            btnEndMatch = new Button { Name = "btnEndMatch", Text = "End Match" };
            btnCancelSeries = new Button { Name = "btnCancelSeries", Text = "Cancel Series" };
            flpActions.Controls.AddRange(new Control[] { btnMovePlayer, btnMoveTable, btnChangeStakes, btnEndMatch, btnCancelSeries });

            // With nothing selected the list is empty, and MovePlayers answers with a notice.
            btnMovePlayer.Click += (s, e) => MovePlayers(SelectedSession is PlayerSession selected
                ? new List<PlayerSession> { selected } : new List<PlayerSession>(), this);
            // This is a copy, so the list being walked doesn't change when the sessions are read
            // again between moves.
            btnMoveTable.Click += (s, e) => MovePlayers(_table.ActiveSessions.ToList(), this);
            btnChangeStakes.Click += (s, e) => ChangeStakes(this);
            btnEndMatch.Click += (s, e) => EndMatch(this);
            btnCancelSeries.Click += (s, e) => CancelSeries(this);
        }

        private void ShowMoveAndAdvancedActions()
        {
            // The caption reads the first session, so the advanced buttons and caption need at
            // least one player seated.
            bool advanced = TableMode == TableBillingMode.Advanced && _table.ActiveSessions.Count > 0;
            btnMovePlayer.Visible = btnMoveTable.Visible = _table.ActiveSessions.Count > 0;
            btnChangeStakes.Visible = btnEndMatch.Visible = btnCancelSeries.Visible = advanced;
            if (advanced)
                lblTableName.Text = $"{_table.Name} [Advanced: best of {_table.ActiveSessions[0].AdvancedGameTotalFrames}, {_table.ActiveSessions[0].AdvancedGameType}]";
        }

        /// <summary>
        /// Moves the selected player, or every player of the table, to a table the operator picks.
        /// </summary>
        internal SessionControllerOutcome MovePlayers(List<PlayerSession> movers, IMoveSessionView view)
        {
            if (movers.Count == 0)
            {
                view.Notify("Move", "Select a player first.", NotificationType.Information);
                return SessionControllerOutcome.NoChange;
            }
            var segments = _services.CreateSessionSegmentService();
            // Every mover is checked before the target is asked for. One refusal stops the whole
            // move before anything changes.
            foreach (var session in movers)
            {
                if (!segments.CanChangeTable(session, out string? reason))
                {
                    view.Notify("Move Not Allowed", reason!, NotificationType.Warning);
                    return SessionControllerOutcome.NoChange;
                }
            }
            var target = view.SelectTargetTable(_services.Tables.GetAll().Where(t => t.Id != _table.Id).ToList());
            if (target == null) return SessionControllerOutcome.NoChange;

            // The loop walks ids because the sessions are read again inside it. A session no
            // longer active here is skipped.
            foreach (var id in movers.Select(s => s.SessionId))
            {
                // Read again before each move, so a move sees the rounds the one before it closed.
                LoadSessions();
                var session = _table.ActiveSessions.FirstOrDefault(s => s.SessionId == id);
                if (session == null) continue;
                // The target is read again each time so that earlier moves are seen, falling back
                // to the picked object. A cancel or refusal stops the rest, and players already
                // moved stay moved.
                if (!MoveSession(session, _services.Tables.GetById(target.Id) ?? target, segments, view)) break;
            }
            // With nobody left on this table the screen closes; otherwise it refreshes.
            return Apply(_services.Sessions.GetActiveByTableId(_table.Id).Count == 0 ? SessionControllerOutcome.CloseForm : SessionControllerOutcome.Refresh);
        }

        /// <summary>
        /// One player's move by the move plan: a running timed round ends by the club's timed
        /// billing rule, a change of game category or special status closes the segment of this
        /// table, a cross-game move is a Pro feature and takes its game type as the club's setting
        /// says. A cancel rolls the plan back and nothing is saved.
        /// </summary>
        private bool MoveSession(PlayerSession session, SnookerTable target, SessionSegmentService segments, IMoveSessionView view)
        {
            var config = _services.Configuration.GetClubConfiguration();
            // These are the other players here whose timed round is running; they are given to the
            // plan along with the mover.
            var peers = _table.ActiveSessions.Where(s => s.SessionId != session.SessionId && s.IsTimedSessionActive).ToList();
            MovePlan plan = _services.CreateMoveFlowService().Plan(session, peers, _table, target, DateTime.Now, config);
            // This is checked after planning, so the plan is rolled back before refusing.
            if (plan.IsCrossGameMove && !config.IsPro)
            {
                plan.Rollback();
                view.Notify("Pro Feature Required", "Moving a player between Snooker and Billiard tables is a Pro feature.\n\nPlease upgrade to Pro.", NotificationType.Information);
                return false;
            }

            TimedMovePlan? timed = plan.TimedPlan;
            if (timed != null && timed.IsInformationalOnly)
                view.Notify("Session Information", timed.TargetMessage, NotificationType.Information);
            // The operator is asked only when a timed plan needs confirmation; otherwise the
            // player is billed as payer.
            var decision = timed == null || timed.IsInformationalOnly || timed.SkipConfirmationPrompt
                ? TimedRoundDecision.BillAsPayer
                : view.PromptTimedRoundEnd(session.PlayerName, timed);
            if (decision == TimedRoundDecision.Cancel)
            {
                plan.Rollback();
                return false;
            }
            // A non-payer answer to the three-way prompt takes the plan's alternative commit
            // instead of the normal one.
            if (decision == TimedRoundDecision.NonPayer && timed!.RequiresAlternativePrompt) timed.AlternativeCommit();
            else plan.Commit();

            // The first player already active on the target, if any, sets the game and billing
            // mode to follow.
            var targetPeer = _services.Sessions.GetActiveByTableId(target.Id).FirstOrDefault();
            if (plan.IsCrossGameMove)
            {
                // A missing or unparsable setting counts as false.
                bool askMode = bool.TryParse(_services.Configuration.GetConfigValue("CrossGameMoveAskMode"), out var ask) && ask;
                // Without a peer the club default decides: only the exact value "PerFrame" gives
                // per-frame, and anything else gives per-minute.
                var mode = targetPeer?.BillingMode ?? (config.DefaultBillingMode == "PerFrame" ? TableBillingMode.PerFrame : TableBillingMode.PerMinute);
                (SnookerFrameGameType? FrameType, BilliardGameType? BilliardGameType, TableBillingMode Mode)? choice;
                if (askMode) choice = view.PromptCrossGameType(target);
                else if (target.GameCategory == TableGameCategory.Billiards) choice = (null, targetPeer?.BilliardGameType ?? default(BilliardGameType), mode);
                else choice = (targetPeer?.FrameType ?? SnookerFrameGameType.FifteenRed, null, mode);
                // A dismissed game-type prompt rolls the plan back and stops the move.
                if (choice == null)
                {
                    plan.Rollback();
                    return false;
                }
                (session.FrameType, session.BilliardGameType, session.BillingMode) = choice.Value;
            }
            else
            {
                // One billing shape per table: a seated peer's mode wins, and what was played in the old mode stays billed in its own segment.
                var mode = SessionSegmentService.ResolveBillingMode(targetPeer, session.BillingMode);
                // A segment is snapshotted only when the mode really changes and the current
                // segment has something in it.
                if (mode != session.BillingMode && segments.HasCurrentSegmentProgress(session)) segments.SnapshotCurrentSegment(session, _table, DateTime.Now, config);
                session.BillingMode = mode;
            }
            session.UsesTimedSessionManagement = session.BillingMode == TableBillingMode.PerMinute;

            // The table fields change before the inherit calls, which look up peers on the target.
            session.TableId = target.Id;
            session.TableName = target.Name;
            segments.InheritTimedSessionIfPeerActive(session, target.Id, _services.Sessions);
            segments.InheritGameTypeIfPeerActive(session, target.Id, _services.Sessions);
            // Other sessions touched by the timed plan are saved too; the mover is saved
            // separately below.
            foreach (var peer in timed?.AffectedSessions.Where(s => s.SessionId != session.SessionId) ?? Enumerable.Empty<PlayerSession>())
                _services.Sessions.Update(peer);
            _services.Sessions.Update(session);
            segments.FinalizeTableStatuses(_table, target, session, _services.Sessions, _services.Tables);
            return true;
        }

        internal SessionControllerOutcome ChangeStakes(IAdvancedSessionView view) => Apply(new AdvancedSessionController(_services).ChangeStakes(_table, view));

        internal SessionControllerOutcome EndMatch(IAdvancedSessionView view) => Apply(new AdvancedSessionController(_services).EndMatch(_table, view));

        internal SessionControllerOutcome CancelSeries(IAdvancedSessionView view) => Apply(new AdvancedSessionController(_services).CancelSeries(_table, view));

        public SnookerTable? SelectTargetTable(IReadOnlyList<SnookerTable> tables)
        {
            using var form = new ChooseFromListForm("Move", "Move to table:", tables,
                t => $"{((SnookerTable)t).Name} ({((SnookerTable)t).GameCategory}{(((SnookerTable)t).IsSpecial ? ", Special" : "")}) - {((SnookerTable)t).Status}");
            return form.ShowDialog(this) == DialogResult.OK ? (SnookerTable?)form.SelectedItem : null;
        }

        public TimedRoundDecision PromptTimedRoundEnd(string playerName, TimedMovePlan plan)
        {
            // Without an alternative this is a Yes/No question where No aborts. With one, closing
            // the box also counts as Cancel.
            if (!plan.RequiresAlternativePrompt)
                return MessageBox.Show(plan.TargetMessage, "End Session to Move", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes
                    ? TimedRoundDecision.BillAsPayer : TimedRoundDecision.Cancel;
            var answer = MessageBox.Show(plan.TargetMessage +
                "\n\nYes = bill them as payer and proceed with the move\nNo  = mark them as non-payer (no charge) and proceed with the move\nCancel = abort the move",
                "End Session to Move", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            return answer == DialogResult.Yes ? TimedRoundDecision.BillAsPayer : answer == DialogResult.No ? TimedRoundDecision.NonPayer : TimedRoundDecision.Cancel;
        }

        public (SnookerFrameGameType? FrameType, BilliardGameType? BilliardGameType, TableBillingMode Mode)? PromptCrossGameType(SnookerTable target)
        {
            bool billiards = target.GameCategory == TableGameCategory.Billiards;
            SnookerFrameGameType? reds = null;
            BilliardGameType? game = null;
            if (billiards) game = PromptBilliardGameType();
            else reds = PromptNumberOfReds();
            // If either prompt is dismissed there is no choice, and the caller rolls the move
            // back.
            if (game == null && reds == null) return null;
            var perGame = MessageBox.Show($"How should this player be billed on the {(billiards ? "billiard" : "snooker")} table?\n\nYes = Per {(billiards ? "Game" : "Frame")}\nNo = Per Minute (Timed)",
                "Select Billing Mode", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            // Per Game on a billiard table is stored as PerFrame too.
            return (reds, game, perGame ? TableBillingMode.PerFrame : TableBillingMode.PerMinute);
        }

        public bool ConfirmCancelSeries() =>
            MessageBox.Show("Cancel this series? Both players' advanced frames are reset and the table is freed.",
                "Cancel Series", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;

        public (int NewFrames, SnookerFrameGameType NewGameType)? PromptChangeStakes(Member player1)
        {
            using var form = new AdvancedGameSetupForm(player1, isEditMode: true);
            return form.ShowDialog(this) == DialogResult.OK ? (form.TotalFrames, form.SelectedFrameType) : null;
        }

        public bool ShowEndMatchDialog(SnookerTable? table)
        {
            using var form = new AdvancedGameEndForm(table!, _services);
            form.ShowDialog(this);
            return form.CloseAction == AdvancedGameEndForm.FormCloseAction.SessionEnded;
        }

        /// <summary>
        /// The players' clocks stop while a match's result is entered.
        /// </summary>
        public void PauseSessions() => SetPaused(true);

        public void ResumeSessions() => SetPaused(false);

        /// <summary>
        /// Each session is saved as soon as it is paused or resumed; the shown times are updated
        /// once, after all of them.
        /// </summary>
        private void SetPaused(bool paused)
        {
            foreach (var session in _table.ActiveSessions)
            {
                if (paused) session.Pause();
                else session.Resume();
                _services.Sessions.Update(session);
            }
            UpdateTimes();
        }
    }
}

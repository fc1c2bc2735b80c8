/*
 * Closes out a two-player advanced match on a table. It shows each player's frame balance for the
 * game type and lets the operator pick a winner. It then previews the gains and losses that
 * AdvancedGameProcessor computes. Choosing a winner enables both buttons. Next Match applies the
 * outcome and saves both members. End Session also bills each player whose session has no end
 * time, then frees the table. The match result set by the winner choice is shared by the display
 * and apply steps, and callers read CloseAction once the dialog has closed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Forms;

public partial class AdvancedGameEndForm : Form
{
    /// <summary>
    /// Both buttons set DialogResult.OK, so this value is what tells the caller which path was
    /// taken.
    /// </summary>
    public enum FormCloseAction
    {
        Cancel,        // X pressed or Cancel
        NextMatch,     // Next Match button
        SessionEnded   // End Session button
    }

    /// <summary>
    /// Only the button handlers change this, so closing the window any other way leaves it at
    /// Cancel.
    /// </summary>
    public FormCloseAction CloseAction { get; private set; } = FormCloseAction.Cancel;

    private readonly SnookerTable _table;
    private readonly IAppServices _services;
    private readonly PlayerSession _session1;
    private readonly PlayerSession _session2;
    private Member _player1;
    private Member _player2;
    private Member _winner;
    /// <summary>
    /// Stays null until a winner is chosen. While it is null the labels show TBD and applying
    /// changes does nothing.
    /// </summary>
    private AdvancedMatchResult _matchResult;

    public AdvancedGameEndForm(SnookerTable table, IAppServices services)
    {
        InitializeComponent();
        ThemeManager.ApplyThemeToForm(this);

        _table = table;
        _services = services;
        // Only the first two active sessions are used; any further sessions are ignored.
        _session1 = _table.ActiveSessions.FirstOrDefault();
        _session2 = _table.ActiveSessions.Skip(1).FirstOrDefault();

        if (_session1 == null || _session2 == null)
        {
            throw new InvalidOperationException("Advanced game requires at least two active sessions.");
        }

        // The Load and winner handlers return early when either member is null, leaving the
        // designer texts in place.
        _player1 = _services.Members.GetById(_session1.MemberId);
        _player2 = _services.Members.GetById(_session2.MemberId);

        Load += AdvancedGameEndForm_Load;
        rbPlayer1Winner.CheckedChanged += Winner_CheckedChanged;
        rbPlayer2Winner.CheckedChanged += Winner_CheckedChanged;
        btnNextMatch.Click += BtnNextMatch_Click;
        btnEndSession.Click += BtnEndSession_Click;
    }

    private void AdvancedGameEndForm_Load(object sender, EventArgs e)
    {
        if (_player1 == null || _player2 == null) return;

        rbPlayer1Winner.Text = _player1.Name;
        rbPlayer2Winner.Text = _player2.Name;

        lblP1Name.Text = _player1.Name;
        lblP2Name.Text = _player2.Name;

        // Display game summary
        int winnerCost = (_session1.AdvancedGameTotalFrames - 1) / 2;
        // With best of 7, winnerCost is (7-1)/2 = 3 and loserCost is 4. Integer division makes
        // best of 6 give 2 and 3. These figures only feed the summary text; the applied numbers
        // come from CalculateMatchOutcome.
        int loserCost = winnerCost + 1;

        lblGameSummary.Text = $"Game: Best of {_session1.AdvancedGameTotalFrames}. Winner gets {winnerCost} frames, loser loses {loserCost} frames.";

        // Both buttons stay disabled until a winner is picked, so nothing can be applied without a
        // computed result.
        btnNextMatch.Enabled = false;
        btnEndSession.Enabled = false;

        DisplayPlayerResults();
    }

    private void Winner_CheckedChanged(object sender, EventArgs e)
    {
        // Unchecking the other radio button also raises CheckedChanged. Handling only the newly
        // checked one makes the calculation run once per choice.
        if (sender is not RadioButton rb || !rb.Checked) return;
        if (_player1 == null || _player2 == null) return;

        _winner = rbPlayer1Winner.Checked ? _player1 : _player2;
        if (_winner == null) return;

        CalculateAndDisplayResults();

        btnNextMatch.Enabled = true;
        btnEndSession.Enabled = true;
    }

    private void CalculateAndDisplayResults()
    {
        if (_winner == null || _player1 == null || _player2 == null) return;

        // Value throws if the session has no advanced game type set.
        SnookerFrameGameType category = _session1.AdvancedGameType.Value;

        _matchResult = AdvancedGameProcessor.CalculateMatchOutcome(
            _player1,
            _player2,
            _winner,
            _session1.AdvancedGameTotalFrames,
            category
        );

        DisplayPlayerResults();
    }

    private void DisplayPlayerResults()
    {
        if (_player1 == null || _player2 == null) return;

        SnookerFrameGameType category = _session1.AdvancedGameType.Value;

        // Display Player 1
        DisplaySinglePlayerResult(_player1, lblP1PreviousBalance, lblP1Result, lblP1NewBalance, category);

        // Display Player 2
        DisplaySinglePlayerResult(_player2, lblP2PreviousBalance, lblP2Result, lblP2NewBalance, category);
    }

    private void DisplaySinglePlayerResult(Member player, Label lblPrev, Label lblRes, Label lblNew, SnookerFrameGameType gameType)
    {
        // The balance is read from the member as it stands, so before ApplyMatchOutcome this shows
        // the balance before the match.
        int prevBalance = AdvancedGameProcessor.GetAdvancedFrames(player, gameType);
        lblPrev.Text = $"Current Balance: {prevBalance} frames";

        if (_matchResult == null)
        {
            lblRes.Text = "Result: TBD";
            lblNew.Text = "New Balance: TBD";
            return;
        }

        // Players are matched by Id, and anyone who is not the winner is shown as the loser.
        if (player.Id == _matchResult.Winner.Id)
        {
            lblRes.Text = $"Result: Won {_matchResult.WinnerFramesGained} frames";
            lblRes.ForeColor = System.Drawing.Color.Green;
            lblNew.Text = $"New Balance: {_matchResult.WinnerNewFrameBalance} frames";
        }
        else
        {
            lblRes.Text = $"Result: Lost {_matchResult.LoserFramesLost} frames";
            lblRes.ForeColor = System.Drawing.Color.Red;
            lblNew.Text = $"New Balance: {_matchResult.LoserNewFrameBalance} frames";
        }
    }

    private void ApplyFrameChangesToMembers()
    {
        if (_matchResult == null) return;

        SnookerFrameGameType category = _session1.AdvancedGameType.Value;
        // This changes member frame counts in memory only. Next Match saves both members, and End
        // Session saves each one inside ProcessPlayerBill after a successful payment.
        AdvancedGameProcessor.ApplyMatchOutcome(_matchResult, category);
    }

    private void BtnNextMatch_Click(object sender, EventArgs e)
    {
        ApplyFrameChangesToMembers();

        // Save both members with updated frames
        if (_player1 != null) _services.Members.Update(_player1, null);
        if (_player2 != null) _services.Members.Update(_player2, null);

        CloseAction = FormCloseAction.NextMatch;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void BtnEndSession_Click(object sender, EventArgs e)
    {
        ApplyFrameChangesToMembers();

        bool p1BillPaid = true;
        if (_player1 != null && !_session1.EndTime.HasValue)
        {
            p1BillPaid = ProcessPlayerBill(_player1, _session1).Success;
        }
        
        // Player 2 is billed only after player 1 succeeds. A cancelled or failed payment leaves
        // the form open and the table occupied.
        if (!p1BillPaid) return;

        bool p2BillPaid = true;
        if (_player2 != null && !_session2.EndTime.HasValue)
        {
            p2BillPaid = ProcessPlayerBill(_player2, _session2).Success;
        }

        if (!p2BillPaid) return;

        // Free the table
        _table.Status = SnookerTableStatus.Available;
        // The table is freed only once both sessions have been paid or were already ended.
        _table.ActiveSessions.Clear();
        _services.Tables.Update(_table, null);

        CloseAction = FormCloseAction.SessionEnded;
        DialogResult = DialogResult.OK;
        Close();
    }

    private PaymentResult ProcessPlayerBill(Member player, PlayerSession session)
    {
        // A negative frame balance counts as frames lost and is charged. For example,
        // AdvancedFrames10Red = -3 gives lost10 = 3, while a balance of 2 gives 0.
        int lost6 = player.AdvancedFrames6Red < 0 ? -player.AdvancedFrames6Red : 0;
        int lost10 = player.AdvancedFrames10Red < 0 ? -player.AdvancedFrames10Red : 0;
        int lost15 = player.AdvancedFrames15Red < 0 ? -player.AdvancedFrames15Red : 0;

        session.FramesLost6Red = lost6;
        session.FramesLost10Red = lost10;
        session.FramesLost15Red = lost15;

        var clubConfig = _services.Configuration.GetClubConfiguration();
        var bill = BillingCalculator.CalculatePlayerBill(session, _table, clubConfig);

        PaymentResult result;
        
        // Show the payment form to collect the bill
        if (bill.TotalBill > 0)
        {
            // Cancelling the billing dialog returns failure without setting EndTime, so the
            // session can be billed again.
            using (var billingForm = new PlayerBillingForm(session, _table, player, bill, _services))
            {
                if (billingForm.ShowDialog() != DialogResult.OK)
                {
                    return new PaymentResult { Success = false };
                }
                // A missing PaymentResult from the form is treated as a failed payment.
                result = billingForm.PaymentResult ?? new PaymentResult { Success = false };
            }
        }
        else
        {
            // Zero bill, just settle
            var fallbackProcessor = _services.CreatePaymentProcessor();
            // A zero bill is still finalized, as a Cash payment of 0 through a new payment
            // processor.
            var fallbackSuccess = fallbackProcessor.FinalizeSessionPayment(session, _table, 0, "Cash", null);
            result = new PaymentResult { Success = fallbackSuccess, UpdatedSession = session, UpdatedMember = player };
        }

        if (result.Success)
        {
            // Setting EndTime makes a repeated End Session press skip billing this session again.
            session.EndTime = DateTime.Now;
            
            // Refresh player balance from database to ensure correct deductions persisted by processor
            var updatedPlayer = _services.Members.GetById(player.Id);
            if (updatedPlayer != null)
            {
                // Only the stored balance is copied back, so the in-memory frame changes from this
                // match are kept.
                player.Balance = updatedPlayer.Balance;
            }

            // Negative frame balances have just been charged, so they are reset to zero before the
            // member is saved.
            if (player.AdvancedFrames6Red < 0) player.AdvancedFrames6Red = 0;
            if (player.AdvancedFrames10Red < 0) player.AdvancedFrames10Red = 0;
            if (player.AdvancedFrames15Red < 0) player.AdvancedFrames15Red = 0;
            _services.Members.Update(player, null);
        }

        return result;
    }


    private void AdvancedGameEndForm_KeyDown(object sender, KeyEventArgs e)
    {
        // PerformClick raises no Click while the button is disabled, so N does nothing until a
        // winner is chosen.
        if (e.KeyCode == Keys.N)
        {
            btnNextMatch.PerformClick();
        }
    }
}

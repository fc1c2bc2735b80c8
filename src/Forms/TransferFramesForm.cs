/*
 * Moves prepaid frame credits of one frame type from one non-archived member to another. Loading
 * the form fills both player lists. Any change of player or frame type refreshes the two balance
 * labels. Transfer validates the choice, adjusts the counters on both Member objects through the
 * frame-type switch helpers, and then saves each member with Members.Update. Pressing Enter moves
 * focus from the source player to the target player, then to the amount, and then clicks Transfer.
 */
using System.Runtime.InteropServices;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;


namespace Snooker_Manager_POS.Forms;


public partial class TransferFramesForm : Form {
    public TransferFramesForm() {
        InitializeComponent();
        ThemeManager.ApplyThemeToForm(this);

        this.Load += TransferFramesForm_Load;
        btnTransfer.Click += BtnTransfer_Click;
        btnCancel.Click += (s, e) => this.Close();

        // Realtime updates for balance checks
        cmbFromPlayer.SelectedIndexChanged += UpdateBalanceLabels;
        cmbToPlayer.SelectedIndexChanged += UpdateBalanceLabels;
        rb6Red.CheckedChanged += UpdateBalanceLabels;
        rb10Red.CheckedChanged += UpdateBalanceLabels;
        rb15Red.CheckedChanged += UpdateBalanceLabels;
    }

    private void TransferFramesForm_Load(object sender, EventArgs e) {
        // Populate players (use DataSource for keyboard navigation)
        var activePlayers = AppServices.Default.Members.GetAll().Where(m => m.IsArchived == 0).OrderBy(m => m.Name).ToList();

        // Each combo box gets its own copy of the list so that they do not share one binding
        // position; with a shared list, choosing a player in one box would change the other.
        cmbFromPlayer.DataSource = activePlayers.ToList();
        cmbFromPlayer.DisplayMember = "Name";

        cmbToPlayer.DataSource = activePlayers.ToList();
        cmbToPlayer.DisplayMember = "Name";

        cmbFromPlayer.Focus();
    }

    /// <summary>
    /// Returns early while either box has no selection, as happens when cmbFromPlayer is bound
    /// before cmbToPlayer has any data.
    /// </summary>
    private void UpdateBalanceLabels(object sender, EventArgs e) {
        if (cmbFromPlayer.SelectedItem == null || cmbToPlayer.SelectedItem == null)
            return;

        Member fromPlayer = (Member)cmbFromPlayer.SelectedItem;
        Member toPlayer = (Member)cmbToPlayer.SelectedItem;
        SnookerFrameGameType type = GetSelectedFrameType();

        // The label shows the enum name, for example "4 Frames of SixRed".
        lblFromPlayerBalance.Text = $"{GetAdvancedFrames(fromPlayer, type)} Frames of {type}";
        lblToPlayerBalance.Text = $"{GetAdvancedFrames(toPlayer, type)} Frames of {type}";
    }

    private void BtnTransfer_Click(object sender, EventArgs e) {
        Member fromPlayer = (Member)cmbFromPlayer.SelectedItem;
        Member toPlayer = (Member)cmbToPlayer.SelectedItem;
        // The cast drops any fraction, so 2.7 becomes 2.
        int amount = (int)nudAmount.Value;
        SnookerFrameGameType type = GetSelectedFrameType();

        if (fromPlayer == null || toPlayer == null)
            return;

        if (fromPlayer.Id == toPlayer.Id) {
            MessageBox.Show("Cannot transfer frames to the same player.", "Invalid Operation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        if (amount <= 0) {
            MessageBox.Show("Please enter an amount greater than zero.", "Invalid Amount", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // For example, a balance of 3 and an amount of 5 is rejected; a balance of 5 and an amount
        // of 3 leaves the sender 2 and gives the receiver 3 more.
        int fromBalance = GetAdvancedFrames(fromPlayer, type);
        if (fromBalance < amount) {
            MessageBox.Show($"{fromPlayer.Name} does not have enough {type} frames to transfer.", "Insufficient Balance", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Perform Transfer
        SetAdvancedFrames(fromPlayer, type, fromBalance - amount);
        // Reads the receiver's current count so the amount is added to it rather than replacing
        // it.
        SetAdvancedFrames(toPlayer, type, GetAdvancedFrames(toPlayer, type) + amount);

        AppServices.Default.Members.Update(fromPlayer);
        AppServices.Default.Members.Update(toPlayer);

        AppServices.Default.Notifications.ShowMessage($"Successfully transferred {amount} {type} frames from {fromPlayer.Name} to {toPlayer.Name}.", "Transfer Complete", NotificationType.Information);
        // Lets a caller of ShowDialog tell a completed transfer from a cancel.
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    /// <summary>
    /// Checks 6-red and then 10-red; any other state, including no button checked, falls through to
    /// FifteenRed.
    /// </summary>
    private SnookerFrameGameType GetSelectedFrameType() {
        if (rb6Red.Checked) return SnookerFrameGameType.SixRed;
        if (rb10Red.Checked) return SnookerFrameGameType.TenRed;
        return SnookerFrameGameType.FifteenRed;
    }

    /// <summary>
    /// Any frame type outside the three known ones reads as a balance of 0.
    /// </summary>
    private int GetAdvancedFrames(Member member, SnookerFrameGameType type) {
        return type switch {
            SnookerFrameGameType.SixRed => member.AdvancedFrames6Red,
            SnookerFrameGameType.TenRed => member.AdvancedFrames10Red,
            SnookerFrameGameType.FifteenRed => member.AdvancedFrames15Red,
            _ => 0
        };
    }

    /// <summary>
    /// Any other frame type changes nothing.
    /// </summary>
    private void SetAdvancedFrames(Member member, SnookerFrameGameType type, int value) {
        switch (type) {
            case SnookerFrameGameType.SixRed: member.AdvancedFrames6Red = value; break;
            case SnookerFrameGameType.TenRed: member.AdvancedFrames10Red = value; break;
            case SnookerFrameGameType.FifteenRed: member.AdvancedFrames15Red = value; break;
        }
    }

    private void cmbFromPlayer_KeyDown(object sender, KeyEventArgs e) {
        if (e.KeyCode == Keys.Enter) {
            cmbToPlayer.Focus();
        }
    }

    private void nudAmount_KeyDown(object sender, KeyEventArgs e) {
        if (e.KeyCode == Keys.Enter) {
            // PerformClick runs the same validation as a mouse click on Transfer.
            btnTransfer.PerformClick();
        }
    }

    private void cmbToPlayer_KeyDown(object sender, KeyEventArgs e) {
        if (e.KeyCode == Keys.Enter) {
            nudAmount.Focus();
        }
    }
}

/*
 * Collects an opponent, an odd best-of frame count and a red-ball count for a snooker match, and
 * hands them back through read-only properties with DialogResult OK. For a new game, the Load
 * handler fills the opponent list with every unarchived member other than player 1. In edit mode
 * it finds the table where player 1 has an active session and locks the list to the other member
 * on that table. Callers should read SelectedPlayer2, TotalFrames and SelectedFrameType only after
 * OK, because Cancel leaves them at their defaults.
 */
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Forms;

public partial class AdvancedGameSetupForm : Form
{
    /// <summary>
    /// Edit mode looks up tables and members here.
    /// </summary>
    private readonly IAppServices _services;
    private readonly Member? _player1;
    private readonly bool _isEditMode;

    public Member? SelectedPlayer2 { get; private set; }
    public int TotalFrames { get; private set; }
    public SnookerFrameGameType SelectedFrameType { get; private set; }

    public AdvancedGameSetupForm(Member? player1, IAppServices? services = null)
    {
        InitializeComponent();
        _services = services ?? AppServices.Default;
        _player1 = player1;
        _isEditMode = false; // Default to NEW game mode
        ThemeManager.ApplyThemeToForm(this);
    }

    /// <summary>
    /// This chains to the first constructor without services, so this mode always uses
    /// AppServices.Default.
    /// </summary>
    public AdvancedGameSetupForm(Member? player1, bool isEditMode) : this(player1)
    {
        _isEditMode = isEditMode;
    }

    private void AdvancedGameSetupForm_Load(object sender, EventArgs e)
    {
        lblPlayer1Name.Text = _player1.Name;

        if (_isEditMode)
        {
            // --- EDIT MODE SETUP ---
            this.Text = "Change Game Stakes";
            btnStartGame.Text = "Update Stakes";

            // Find the table where the current player is playing
            var table = _services.Tables.GetAll()
                .FirstOrDefault(t => t.ActiveSessions.Any(s => s.MemberId == _player1.Id));

            // If no table or second session is found, the list stays empty and enabled, and
            // pressing Start then shows the opponent warning.
            if (table != null)
            {
                // The first active session that does not belong to player 1 is taken as the
                // opponent.
                var player2Session = table.ActiveSessions.FirstOrDefault(s => s.MemberId != _player1.Id);

                if (player2Session != null)
                {
                    var opponent = _services.Members.GetById(player2Session.MemberId);
                    if (opponent != null) cmbPlayer2.Items.Add(opponent);
                    cmbPlayer2.SelectedItem = opponent;
                    cmbPlayer2.Enabled = false; // Lock opponent selection during change
                    nudTotalFrames.Focus();
                    return;
                }
            }
        }
        else
        {
            // --- NEW GAME SETUP ---
            var allMembers = AppServices.Default.Members.GetAll();
            // Only members whose IsArchived flag is 0 are offered.
            var eligibleOpponents = allMembers.Where(m => m.Id != _player1.Id && m.IsArchived == 0).ToList();

            cmbPlayer2.DataSource = eligibleOpponents;
            cmbPlayer2.DisplayMember = "Name";
            cmbPlayer2.ValueMember = "Id";

            if (cmbPlayer2.Items.Count > 0)
            {
                cmbPlayer2.SelectedIndex = 0;
            }

            cmbPlayer2.Focus();
        }
    }

    private void btnStartGame_Click(object sender, EventArgs e)
    {
        if (cmbPlayer2.SelectedItem == null)
        {
            MessageBox.Show("Please select an opponent.", "Input Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // VALIDATION: Ensure the number of frames is an odd number
        if (nudTotalFrames.Value % 2 == 0)
        {
            // The spinner steps by 2 from 3, so clicking it keeps the value odd, but a typed value
            // such as 4 gives 4 % 2 == 0 and is rejected here.
            MessageBox.Show("The total number of frames must be an odd number (e.g., 5, 11, 41).", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            nudTotalFrames.Focus();
            return;
        }

        // Capture the selections
        SelectedPlayer2 = (Member)cmbPlayer2.SelectedItem;
        TotalFrames = (int)nudTotalFrames.Value;

        // If neither the 6-red nor the 10-red button is checked, FifteenRed is chosen.
        if (rb6Red.Checked) SelectedFrameType = SnookerFrameGameType.SixRed;
        else if (rb10Red.Checked) SelectedFrameType = SnookerFrameGameType.TenRed;
        else SelectedFrameType = SnookerFrameGameType.FifteenRed;

        // Close the form and signal success to the caller
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    private void nudTotalFrames_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            e.SuppressKeyPress = true; // Prevents the 'ding' sound
            // PerformClick sends Enter through the same validation as a mouse click on Start.
            btnStartGame.PerformClick();
        }
    }

    private void cmbPlayer2_KeyDown(object? sender, KeyEventArgs e)
    {
        // If Enter is pressed in the dropdown, move the cursor to the Total Frames input
        if (e.KeyCode == Keys.Enter)
        {
            nudTotalFrames.Focus();
        }
    }
}

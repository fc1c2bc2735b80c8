/*
 * Builds the club settings window. It declares the form's controls and editing state, then creates
 * one controller for each settings area (tables, members, billing, canteen, users) from the shared
 * default services. It also prepares the timed-billing tooltips and the reservation choice lists.
 * The constructor's order matters: controls are created first, then themed, then given tooltips
 * and fixed choice lists, and only at the end wired to events. The class implements the table,
 * member, canteen and user view interfaces, and keeps selection state, guard flags and two binding
 * lists for its other members to share.
 */
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Controllers;
using Snooker_Manager_POS.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Forms
{
    public partial class SettingsForm : Form, ITableSettingsView, IMemberSettingsView, ICanteenSettingsView, IUserSettingsView
    {
        /// <summary>
        /// Club configuration held by the form; the constructor never assigns it, so it stays null
        /// until other code sets it.
        /// </summary>
        private ClubConfiguration _clubConfig;
        /// <summary>
        /// Currently selected table and member; both are nullable and start as null, meaning
        /// nothing is selected until they are assigned.
        /// </summary>
        private SnookerTable? _selectedTable;
        private Member? _selectedMember;
        /// <summary>
        /// A tab page reference and its recorded position; the index starts at -1, which is not a
        /// valid tab index, so it marks that no position has been stored yet.
        /// </summary>
        private TabPage? _reservationsTabPage;
        private int _reservationsTabOriginalIndex = -1;
        /// <summary>
        /// Both guard flags start false, and nothing in the constructor changes them.
        /// </summary>
        private bool _isClearingCanteenForm;
        private bool _suppressReservationToggle;
        /// <summary>
        /// The counter is not readonly, so its starting value can change after construction.
        /// </summary>
        private int footerLabelCount = 6;
        /// <summary>
        /// The binding lists are readonly, so each keeps the same instance for the form's whole
        /// lifetime; only their contents can change, and anything bound to them never needs
        /// rebinding to a new list object.
        /// </summary>
        private readonly BindingList<Member> _membersBindingList = new BindingList<Member>();
        private readonly BindingList<User> _usersBindingList = new BindingList<User>();

        /// <summary>
        /// One controller per settings area. Each is created in the constructor from
        /// AppServices.Default. Billing is the only one of the five with no matching view interface
        /// on this class.
        /// </summary>
        private TableSettingsController _tableController;
        private MemberSettingsController _memberController;
        private BillingSettingsController _billingController;
        private CanteenSettingsController _canteenController;
        private UserSettingsController _userController;

        /// <summary>
        /// toolTip, the three timed-billing radio buttons and the six reservation comboboxes are
        /// used right after InitializeComponent, so they must be non-null by then.
        /// </summary>
        private CheckBox chkShiftsEnabled;
        private CheckBox chkCashReconciliationEnabled;
        private CheckBox chkCrossGameMoveAskMode;
        private IContainer components;
        private TabControl tabControlSettings;
        private TabPage tabPageTables;
        private TabPage tabPageMembers;
        private TabPage tabPageCanteenItems;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label2;
        private Label label1;
        private DataGridView dgvTables;
        private TableLayoutPanel tableLayoutPanel4;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private Label label3;
        private TextBox txtTableName;
        private TableLayoutPanel tableLayoutPanel5;
        private Button btnAddTable;
        private Button btnRemoveTable;
        private Label label4;
        private TableLayoutPanel tableLayoutPanel6;
        private Label label5;
        private TableLayoutPanel tableLayoutPanel7;
        private TableLayoutPanel tableLayoutPanel8;
        private TableLayoutPanel tableLayoutPanel9;
        private Label label7;
        private TextBox txtMemberPhone;
        private Button btnAddMember;
        private Button btnRemoveMember;
        private Label label6;
        private TextBox txtMemberName;
        private TableLayoutPanel tableLayoutPanel10;
        private TableLayoutPanel tableLayoutPanel12;
        private Label label8;
        private TextBox txtCanteenItemName;
        private TableLayoutPanel tableLayoutPanel13;
        private Label label9;
        private Label label11;
        private Label label10;
        private Label label12;
        private Label label13;
        private DataGridView dgvCanteenItems;
        private Button btnSaveAll;
        private TabPage tabPageBilling;
        private TableLayoutPanel tableLayoutPanel14;
        private Label label15;
        private Label label14;
        private TextBox txtCurrencySymbol;
        private Button btnCancel;
        private Label lblFooter;
        private Label lblFooter2;
        private Label lblFooter3;
        private Label lblFooter4;
        private CheckBox chkEnablePrinting;
        private GroupBox grpCreditPrintSettings;
        private RadioButton rbCreditReportDirectPrint;
        private RadioButton rbCreditReportConfirmPrint;
        private Label lblCreditPrintThreshold;
        private NumericUpDown nudCreditReportThreshold;
        private Label lblCreditPrintThresholdHelp;
        private ComboBox cmbPrinters;
        private TableLayoutPanel tableLayoutPanel11;
        private Button btnAddCanteenItem;
        private Button btnRemoveCanteenItem;
        private Button btnBackup;
        private Button btnRestore;
        private ComboBox cmbDefaultBillingMode;
        private Label label16;
        private Label label18;
        private TabPage tabPageUsers;
        private TableLayoutPanel tableLayoutPanel15;
        private Label lblFooter5;
        private Label label22;
        private Label label23;
        private TableLayoutPanel tableLayoutPanel16;
        private TableLayoutPanel tableLayoutPanel17;
        private Label label24;
        private TextBox txtPassword;
        private Label label25;
        private TableLayoutPanel tableLayoutPanel18;
        private Button btnAddUser;
        private Button btnUpdateUser;
        private TableLayoutPanel tableLayoutPanel19;
        private Label label26;
        private TextBox txtUsername;
        private DataGridView dgvUsers;
        private Button btnDeleteUser;
        private ComboBox cmbRole;
        private BindingSource userBindingSource;
        private TableLayoutPanel tableLayoutPanel20;
        private NumericUpDown nudPurchasePrice;
        private CheckBox chkCanteenAutoCashbookEntry;
        private TableLayoutPanel tableLayoutPanel21;
        private Label label29;
        private NumericUpDown nudLowStock;
        private Label label20;
        private NumericUpDown nudSalePrice;
        private BindingSource canteenItemBindingSource;
        private Button btnRecordPurchases;
        private CheckBox chkIsRoundingEnabled;
        private CheckBox chkAllowOverselling;
        private DataGridView dgvMembers;
        private TabPage tabPageSpecialTable;
        private TableLayoutPanel tableLayoutPanel22;
        private NumericUpDown nudSpecialTablePerMinuteRate;
        private NumericUpDown nudSpecialTablePerFrameRate15Red;
        private Label label30;
        private Label label31;
        private Label label32;
        private Label label33;
        private NumericUpDown nudSpecialTablePerFrameRate10Red;
        private Label lblfooter6;
        private NumericUpDown nudSpecialTablePerFrameRate6Red;
        private Label label39;
        private TableLayoutPanel tableLayoutPanel23;
        private CheckBox chkIsSpecialTable;
        private Button btnClearTableForm;
        private Label lblDefaultTheme;
        private ComboBox cmbDefaultTheme;
        private Button btnUpgradeToPro;
        private DataGridViewTextBoxColumn username;
        private DataGridViewTextBoxColumn role;
        private DataGridViewTextBoxColumn id;
        private DataGridViewTextBoxColumn passwordHash;
        private TableLayoutPanel tableLayoutPanel24;
        private Label label34;
        private Label label35;
        private Label label36;
        private NumericUpDown nud6RedFramesOwned;
        private NumericUpDown nud10RedFramesOwned;
        private NumericUpDown nud15RedFramesOwned;
        private Button btnUpdateMember;
        private Button btnClearCanteenItem;
        private CheckBox chkAutoPrint;
        private Label lblGameCategory;
        private ComboBox cmbGameCategory;
        private NumericUpDown nudSpecialBilliardPerGameRate;
        private NumericUpDown nudSpecialBilliardPerMinuteRate;
        private Label lblSpecialBilliardPerGame;
        private Label lblSpecialBilliardPerMinute;
        private TabPage tabPageTimedBilling;
        private GroupBox grpTimedBillingRule;
        private FlowLayoutPanel flowLayoutPanelTimedBilling;
        /// <summary>
        /// The three radio buttons are the timed-billing choices; the tooltips set in the
        /// constructor spell out how each one charges players.
        /// </summary>
        private RadioButton _rbOnePlayerPays;
        private RadioButton _rbSplitBill;
        private RadioButton _rbEachPlayerFullTime;
        private Label lblTimedBillingDescription;
        private TabPage tabPageReservations;
        private TableLayoutPanel tableLayoutPanelReservations;
        private Label lblReservationsDescription;
        private GroupBox grpReservationGap;
        private CheckBox chkReservationGapEnabled;
        private Label lblReservationGapMinutes;
        /// <summary>
        /// The reservation group boxes pair each policy combobox with its numeric inputs; the
        /// constructor fills only the comboboxes and leaves the numeric values untouched.
        /// </summary>
        private NumericUpDown nudReservationGapMinutes;
        private GroupBox grpReservationBasisAndHold;
        private Label lblReservationDefaultChargeBasis;
        private ComboBox cmbReservationDefaultChargeBasis;
        private Label lblReservationHoldMinutes;
        private NumericUpDown nudReservationHoldMinutes;
        private GroupBox grpReservationOvertime;
        private Label lblReservationOvertimePolicy;
        private ComboBox cmbReservationOvertimePolicy;
        private Label lblReservationOvertimeGraceMinutes;
        private NumericUpDown nudReservationOvertimeGraceMinutes;
        private Label lblReservationOvertimeRate;
        private NumericUpDown nudReservationOvertimeRate;
        private GroupBox grpReservationEarlyEnd;
        private Label lblReservationFixedEarlyEndPolicy;
        private ComboBox cmbReservationFixedEarlyEndPolicy;
        private GroupBox grpReservationDeposit;
        private Label lblReservationDepositMode;
        private ComboBox cmbReservationDepositMode;
        private Label lblReservationDepositAmount;
        private NumericUpDown nudReservationDepositAmount;
        private Label lblReservationNoShowPolicy;
        private ComboBox cmbReservationNoShowPolicy;
        private GroupBox grpReservationAutomation;
        private Label lblReservationAutomationLevel;
        private ComboBox cmbReservationAutomationLevel;
        /// <summary>
        /// Shared tooltip component; the constructor attaches explanatory text to the three
        /// timed-billing radio buttons through it.
        /// </summary>
        private ToolTip toolTip;
        private NumericUpDown nudPerFrameRate6Red;
        private Label label27;
        private Label label17;
        private NumericUpDown nudPerFrameRate10Red;
        private NumericUpDown nudPerFrameRate15Red;
        private NumericUpDown nudPerMinuteRate;
        private NumericUpDown nudBilliardPerGameRate;
        private NumericUpDown nudBilliardPerMinuteRate;
        private Label lblBilliardPerMinute;
        private Label lblBilliardPerGame;
        private Label label21;
        private Label label19;
        private Label label28;
        private Button btnClubSettings;
        private CheckBox chkReservations;

        public SettingsForm(IAppServices? services = null)
        {
            // InitializeComponent must run first, because the theme, tooltips and combobox items
            // below all touch controls it creates; any of those calls would throw
            // NullReferenceException on a control that does not exist yet.
            InitializeComponent();
            // Every controller receives its services from AppServices.Default. The member
            // controller is the only one given two services, members and sessions.
            _tableController = new TableSettingsController(AppServices.Default.Tables);
            _memberController = new MemberSettingsController(AppServices.Default.Members, AppServices.Default.Sessions);
            _billingController = new BillingSettingsController(AppServices.Default.Configuration);
            _canteenController = new CanteenSettingsController(AppServices.Default.Canteen);
            _userController = new UserSettingsController(AppServices.Default.Users);
            // The theme is applied only after InitializeComponent, so the controls it creates
            // already exist when the form is themed.
            ThemeManager.ApplyThemeToForm(this);

            // Timed-Game Billing Rule tooltips.
            toolTip.SetToolTip(_rbEachPlayerFullTime,
                "Every player on the table is billed for the full session duration at the full rate.\r\n" +
                "Example: 3 players for 60 min at Rs 2/min → each pays Rs 120.");
            // Each tooltip example traces the same session of 60 minutes at Rs 2 per minute, where
            // 60 × 2 = 120 is the full charge; under this rule the designated payer alone pays
            // that 120.
            toolTip.SetToolTip(_rbOnePlayerPays,
                "A single designated payer is billed for the full session duration; other players are free.\r\n" +
                "Operator picks the payer when ending the session.\r\n" +
                "Example: 3 players for 60 min at Rs 2/min → payer pays Rs 120, others pay 0.");
            // Splitting the same Rs 120 equally among 3 players gives 120 / 3 = 40 each, which is
            // the figure the tooltip quotes.
            toolTip.SetToolTip(_rbSplitBill,
                "Session cost is divided equally among players. If a player leaves mid-round, the remaining players' share recalculates at the reduced count.\r\n" +
                "Example: 3 players for 60 min at Rs 2/min → each pays Rs 40.");

            // Reservations tab combobox population.
            cmbReservationDefaultChargeBasis.DropDownStyle = ComboBoxStyle.DropDownList;
            // DropDownList style lets the user pick only listed entries and never type free text.
            // The items are the first tuple element of each option, added in list order, so a
            // selected index i lines up with the option at position i.
            cmbReservationDefaultChargeBasis.Items.AddRange(ReservationChargeBasisOptions.Select(o => o.Item1).ToArray());

            cmbReservationOvertimePolicy.DropDownStyle = ComboBoxStyle.DropDownList;
            // Same pattern as the charge-basis list. Only display text is added, in option order.
            // An empty option collection leaves the combobox empty, and SelectedIndex stays -1
            // until something selects an entry.
            cmbReservationOvertimePolicy.Items.AddRange(ReservationOvertimePolicyOptions.Select(o => o.Item1).ToArray());

            cmbReservationFixedEarlyEndPolicy.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbReservationFixedEarlyEndPolicy.Items.AddRange(ReservationFixedEarlyEndPolicyOptions.Select(o => o.Item1).ToArray());

            cmbReservationDepositMode.DropDownStyle = ComboBoxStyle.DropDownList;
            // Deposit-mode choices are filled in option order, like the others, so index-based
            // lookups into the options collection stay aligned with what the user picks.
            cmbReservationDepositMode.Items.AddRange(ReservationDepositModeOptions.Select(o => o.Item1).ToArray());

            cmbReservationNoShowPolicy.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbReservationNoShowPolicy.Items.AddRange(ReservationNoShowPolicyOptions.Select(o => o.Item1).ToArray());

            cmbReservationAutomationLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            // Automation level is the last list filled; after this every reservation combobox
            // holds its full choice set before any event handler exists.
            cmbReservationAutomationLevel.Items.AddRange(ReservationAutomationLevelOptions.Select(o => o.Item1).ToArray());

            // Handlers are attached last, after the theme, tooltips and every choice list are in
            // place, so none of the setup above can trigger them.
            InitializeEventHandlers();
        }
    }
}

namespace Snooker_Manager_POS.Forms
{
    partial class ReservationsForm
    {
        private System.ComponentModel.IContainer? components = null;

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
            lblHeader = new Label();
            tlpBooking = new TableLayoutPanel();
            cmbTable = new ComboBox();
            txtCustomer = new TextBox();
            txtPhone = new TextBox();
            dtpStart = new DateTimePicker();
            nudDuration = new NumericUpDown();
            cmbChargeBasis = new ComboBox();
            nudPrice = new NumericUpDown();
            nudDeposit = new NumericUpDown();
            cmbDepositMethod = new ComboBox();
            flpActions = new FlowLayoutPanel();
            btnBook = new Button();
            btnReschedule = new Button();
            btnStartPlay = new Button();
            btnCancelBooking = new Button();
            btnNoShow = new Button();
            btnDelete = new Button();
            dgvReservations = new DataGridView();
            backButtonControl = new BackButtonControl();
            tlpBooking.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudDuration).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudPrice).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudDeposit).BeginInit();
            flpActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvReservations).BeginInit();
            SuspendLayout();
            // 
            // lblHeader
            // 
            lblHeader.Dock = DockStyle.Top;
            lblHeader.Height = 40;
            lblHeader.Name = "lblHeader";
            lblHeader.Tag = "Header";
            lblHeader.Text = "Reservations";
            lblHeader.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // tlpBooking: a label and its field, twice a row
            // 
            tlpBooking.ColumnCount = 4;
            tlpBooking.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            tlpBooking.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBooking.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            tlpBooking.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpBooking.Dock = DockStyle.Top;
            tlpBooking.Height = 180;
            tlpBooking.Name = "tlpBooking";
            tlpBooking.Padding = new Padding(10, 5, 10, 5);
            AddField("Table:", cmbTable);
            AddField("Customer:", txtCustomer);
            AddField("Phone:", txtPhone);
            AddField("Start:", dtpStart);
            AddField("Minutes:", nudDuration);
            AddField("Charge:", cmbChargeBasis);
            AddField("Price:", nudPrice);
            AddField("Deposit:", nudDeposit);
            AddField("Deposit paid by:", cmbDepositMethod);
            // 
            // cmbTable
            // 
            cmbTable.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTable.Name = "cmbTable";
            // 
            // txtCustomer
            // 
            txtCustomer.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            txtCustomer.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtCustomer.Name = "txtCustomer";
            // 
            // txtPhone
            // 
            txtPhone.Name = "txtPhone";
            // 
            // dtpStart
            // 
            dtpStart.CustomFormat = "yyyy-MM-dd HH:mm";
            dtpStart.Format = DateTimePickerFormat.Custom;
            dtpStart.Name = "dtpStart";
            dtpStart.ShowUpDown = true;
            // 
            // nudDuration
            // 
            nudDuration.Increment = 15;
            nudDuration.Maximum = 720;
            nudDuration.Minimum = 15;
            nudDuration.Name = "nudDuration";
            nudDuration.Value = 60;
            // 
            // cmbChargeBasis
            // 
            cmbChargeBasis.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbChargeBasis.Name = "cmbChargeBasis";
            // 
            // nudPrice
            // 
            nudPrice.DecimalPlaces = 2;
            nudPrice.Maximum = 1000000;
            nudPrice.Name = "nudPrice";
            // 
            // nudDeposit
            // 
            nudDeposit.DecimalPlaces = 2;
            nudDeposit.Maximum = 1000000;
            nudDeposit.Name = "nudDeposit";
            // 
            // cmbDepositMethod
            // 
            cmbDepositMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDepositMethod.Items.AddRange(new object[] { "Cash", "Bank" });
            cmbDepositMethod.Name = "cmbDepositMethod";
            // 
            // flpActions
            // 
            flpActions.Controls.Add(btnBook);
            flpActions.Controls.Add(btnReschedule);
            flpActions.Controls.Add(btnStartPlay);
            flpActions.Controls.Add(btnCancelBooking);
            flpActions.Controls.Add(btnNoShow);
            flpActions.Controls.Add(btnDelete);
            flpActions.Dock = DockStyle.Top;
            flpActions.Height = 56;
            flpActions.Name = "flpActions";
            flpActions.Padding = new Padding(10, 5, 10, 5);
            // 
            // btnBook
            // 
            btnBook.Name = "btnBook";
            btnBook.Tag = "Accent";
            btnBook.Text = "Book";
            // 
            // btnReschedule
            // 
            btnReschedule.Name = "btnReschedule";
            btnReschedule.Text = "Reschedule";
            // 
            // btnStartPlay
            // 
            btnStartPlay.Name = "btnStartPlay";
            btnStartPlay.Text = "Start Play";
            // 
            // btnCancelBooking
            // 
            btnCancelBooking.Name = "btnCancelBooking";
            btnCancelBooking.Text = "Cancel Booking";
            // 
            // btnNoShow
            // 
            btnNoShow.Name = "btnNoShow";
            btnNoShow.Text = "No-Show";
            // 
            // btnDelete
            // 
            btnDelete.Name = "btnDelete";
            btnDelete.Text = "Delete";
            // 
            // dgvReservations
            // 
            dgvReservations.AllowUserToAddRows = false;
            dgvReservations.AllowUserToDeleteRows = false;
            dgvReservations.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvReservations.Dock = DockStyle.Fill;
            dgvReservations.MultiSelect = false;
            dgvReservations.Name = "dgvReservations";
            dgvReservations.ReadOnly = true;
            dgvReservations.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvReservations.DataBindingComplete += (s, e) =>
            {
                foreach (var hidden in new[] { "Id", "TableId", "MemberId", "Notes", "DepositCollectedAt", "DepositOutcome", "IsPerHour" })
                    if (dgvReservations.Columns[hidden] is DataGridViewColumn column) column.Visible = false;
                foreach (var time in new[] { "ReservationTime", "ReservationEndTime" })
                    if (dgvReservations.Columns[time] is DataGridViewColumn column) column.DefaultCellStyle.Format = "yyyy-MM-dd HH:mm";
            };
            // 
            // backButtonControl
            // 
            backButtonControl.Dock = DockStyle.Bottom;
            backButtonControl.Name = "backButtonControl";
            // 
            // ReservationsForm
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1000, 640);
            Controls.Add(dgvReservations);
            Controls.Add(flpActions);
            Controls.Add(tlpBooking);
            Controls.Add(lblHeader);
            Controls.Add(backButtonControl);
            Name = "ReservationsForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Reservations";
            tlpBooking.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)nudDuration).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudPrice).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudDeposit).EndInit();
            flpActions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvReservations).EndInit();
            ResumeLayout(false);
        }

        private void AddField(string caption, Control field)
        {
            field.Dock = DockStyle.Fill;
            tlpBooking.Controls.Add(new Label { Text = caption, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft });
            tlpBooking.Controls.Add(field);
        }

        private Label lblHeader;
        private TableLayoutPanel tlpBooking;
        private ComboBox cmbTable;
        private TextBox txtCustomer;
        private TextBox txtPhone;
        private DateTimePicker dtpStart;
        private NumericUpDown nudDuration;
        private ComboBox cmbChargeBasis;
        private NumericUpDown nudPrice;
        private NumericUpDown nudDeposit;
        private ComboBox cmbDepositMethod;
        private FlowLayoutPanel flpActions;
        private Button btnBook;
        private Button btnReschedule;
        private Button btnStartPlay;
        private Button btnCancelBooking;
        private Button btnNoShow;
        private Button btnDelete;
        private DataGridView dgvReservations;
        private BackButtonControl backButtonControl;
    }
}

/*
 * Lists member account transactions in a chosen date and time range as one row per transaction,
 * showing credit issued or payment received per player, with footer totals and a CSV export. The
 * constructor seeds the range pickers and builds a currency culture from the club settings.
 * LoadData runs when the form loads and on each Apply click, filtering transactions, rebinding the
 * grid and refreshing the totals, and it stores the rows in _rows. Export writes _rows, so it
 * reflects the last load, not picker changes that were not yet applied.
 */
using System.Text;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Forms
{
    public class CreditMovementsForm : Form
    {
        private readonly IAppServices _services;
        /// <summary>
        /// Used for the grid's amount columns and the footer labels, so amounts show the club's
        /// symbol while other number formatting follows the current culture.
        /// </summary>
        private readonly System.Globalization.CultureInfo _currencyCulture;
        private System.ComponentModel.IContainer components = null;
        private Label lblFrom;
        private DateTimePicker dtpFrom;
        private Label lblTo;
        private DateTimePicker dtpTo;
        private Button btnApply;
        private Button btnExport;
        private DataGridView dgvCredit;
        private Panel pnlFooter;
        private Label lblTotalIssued;
        private Label lblTotalReceived;
        private Label lblNet;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        /// <summary>
        /// Holds the rows from the last LoadData; it stays empty until the first load.
        /// </summary>
        private List<CreditMovementRow> _rows = new List<CreditMovementRow>();

        public CreditMovementsForm(DateTime startTime, DateTime endTime, IAppServices services)
        {
            InitializeComponent();
            _services = services;
            var currencySymbol = _services.Configuration.GetClubConfiguration().CurrencySymbol;
            // Cloning gives a writable copy, so changing the symbol affects only this form and not
            // the thread's culture.
            _currencyCulture = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
            _currencyCulture.NumberFormat.CurrencySymbol = currencySymbol ?? "Rs";

            // The pickers are set before Load fires, so the first query uses the caller's range.
            dtpFrom.Value = startTime;
            dtpTo.Value = endTime;

            ThemeManager.ApplyThemeToForm(this);
            btnApply.Click += (_, _) => LoadData();
            btnExport.Click += BtnExport_Click;
            Load += (_, _) => LoadData();
        }

        private void LoadData()
        {
            // ToDictionary throws if two members share an Id.
            var members = _services.Members.GetAll().ToDictionary(m => m.Id, m => m.Name ?? "(Unknown)");
            // Bank transactions are excluded, and both range ends are inclusive. Issued is filled
            // only for Credit and Received only for Payment, so any other type still gives a row
            // with both amounts empty. Rows are sorted by player name, then by time.
            var rows = _services.Members.GetAllTransactions()
                .Where(t => t.Type != TransactionType.Bank && t.Date >= dtpFrom.Value && t.Date <= dtpTo.Value)
                .Select(t => new CreditMovementRow
                {
                    Player      = t.MemberId.HasValue && members.TryGetValue(t.MemberId.Value, out var n) ? n : "(Unknown)",
                    Time        = t.Date,
                    Issued      = t.Type == TransactionType.Credit ? t.Amount : null,
                    Received    = t.Type == TransactionType.Payment  ? t.Amount : null,
                    Description = t.Description ?? string.Empty
                })
                .OrderBy(r => r.Player)
                .ThenBy(r => r.Time)
                .ToList();

            _rows = rows;
            // Binding generates the columns from CreditMovementRow's property names, and the name
            // lookups below depend on them.
            dgvCredit.DataSource = rows;
            dgvCredit.Columns["Player"]!.HeaderText = "Player";
            dgvCredit.Columns["Time"]!.HeaderText = "Time";
            // Only the time of day is shown, even when the range spans several days.
            dgvCredit.Columns["Time"]!.DefaultCellStyle.Format = "HH:mm";
            dgvCredit.Columns["Issued"]!.HeaderText = "Issued";
            dgvCredit.Columns["Issued"]!.DefaultCellStyle.Format = "C";
            dgvCredit.Columns["Issued"]!.DefaultCellStyle.FormatProvider = _currencyCulture;
            dgvCredit.Columns["Issued"]!.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgvCredit.Columns["Received"]!.HeaderText = "Received";
            dgvCredit.Columns["Received"]!.DefaultCellStyle.Format = "C";
            dgvCredit.Columns["Received"]!.DefaultCellStyle.FormatProvider = _currencyCulture;
            dgvCredit.Columns["Received"]!.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgvCredit.Columns["Description"]!.HeaderText = "Description";
            dgvCredit.Columns["Description"]!.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            // Empty amounts count as zero.
            var totalIssued = rows.Sum(r => r.Issued ?? 0);
            var totalReceived = rows.Sum(r => r.Received ?? 0);
            // Net is received minus issued: 300 received and 100 issued gives 200, shown with a
            // leading "+". 100 received and 300 issued gives -200, which takes the culture's
            // negative currency pattern and no "+".
            var net = totalReceived - totalIssued;
            lblTotalIssued.Text = $"Total Issued: {totalIssued.ToString("C", _currencyCulture)}";
            lblTotalReceived.Text = $"Total Received: {totalReceived.ToString("C", _currencyCulture)}";
            var netSign = net >= 0 ? "+" : "";
            lblNet.Text = $"Net: {netSign}{net.ToString("C", _currencyCulture)}";
        }

        private void BtnExport_Click(object? sender, EventArgs e)
        {
            // This checks the last loaded rows, not the current picker values.
            if (_rows.Count == 0)
            {
                MessageBox.Show("No data to export.", "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            using var dlg = new SaveFileDialog
            {
                Filter = "CSV Files|*.csv",
                FileName = $"CreditMovements_{dtpFrom.Value:yyyyMMdd}_{dtpTo.Value:yyyyMMdd}.csv",
                InitialDirectory = ExportPathHelper.GetDefaultExportDirectory(_services.Configuration)
            };
            if (dlg.ShowDialog() != DialogResult.OK) return;

            // This is the club symbol, or "Rs" when the configuration gives none.
            var currencySymbol = _currencyCulture.NumberFormat.CurrencySymbol;
            var sb = new StringBuilder();
            sb.AppendLine("Player,Date,Time,Issued,Received,Description");
            foreach (var r in _rows)
            {
                // Amounts are written as symbol plus N2 text, not bare numbers, so a spreadsheet
                // will read them as text. N2 follows the current culture and may add group
                // separators, so each amount is quoted.
                var issued = r.Issued.HasValue ? $"\"{currencySymbol} {r.Issued:N2}\"" : string.Empty;
                var received = r.Received.HasValue ? $"\"{currencySymbol} {r.Received:N2}\"" : string.Empty;
                // Fields containing a comma or quote are wrapped in quotes, with inner quotes
                // doubled, as CSV requires.
                var desc = r.Description.Contains(',') || r.Description.Contains('"') ? $"\"{r.Description.Replace("\"", "\"\"")}\"" : r.Description;
                // In these custom formats, "/" becomes the current culture's date separator.
                sb.AppendLine($"{r.Player},{r.Time:dd/MM/yyyy},{r.Time:HH:mm},{issued},{received},{desc}");
            }
            var totalIssued = _rows.Sum(r => r.Issued ?? 0);
            var totalReceived = _rows.Sum(r => r.Received ?? 0);
            // The totals are summed again from _rows, so they match the exported lines. The row
            // starts with four empty fields.
            sb.AppendLine($",,,,\"Total Issued: {currencySymbol} {totalIssued:N2}\",\"Total Received: {currencySymbol} {totalReceived:N2}\"");

            try
            {
                // Encoding.UTF8 writes a byte order mark, which helps spreadsheets recognise the
                // encoding.
                File.WriteAllText(dlg.FileName, sb.ToString(), Encoding.UTF8);
                MessageBox.Show("Exported successfully.", "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Write failures, such as a locked file, are reported in a message box rather than
                // thrown.
                MessageBox.Show($"Export failed: {ex.Message}", "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The outer table keeps 5.5% margins around an inner table. The inner table has an
        /// 80-pixel filter bar, the grid filling the remaining space, and a 60-pixel footer holding
        /// the totals.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle alternatingRowStyle = new DataGridViewCellStyle();
            btnExport = new Button();
            btnApply = new Button();
            dtpTo = new DateTimePicker();
            lblTo = new Label();
            dtpFrom = new DateTimePicker();
            lblFrom = new Label();
            dgvCredit = new DataGridView();
            pnlFooter = new Panel();
            lblNet = new Label();
            lblTotalReceived = new Label();
            lblTotalIssued = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            tableLayoutPanel3 = new TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)dgvCredit).BeginInit();
            pnlFooter.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            SuspendLayout();
            // 
            // btnExport
            // 
            btnExport.Anchor = AnchorStyles.Bottom;
            btnExport.Location = new Point(652, 31);
            btnExport.Name = "btnExport";
            tableLayoutPanel3.SetRowSpan(btnExport, 2);
            btnExport.Size = new Size(154, 40);
            btnExport.TabIndex = 0;
            btnExport.Text = "Export CSV";
            // 
            // btnApply
            // 
            btnApply.Anchor = AnchorStyles.Bottom;
            btnApply.Location = new Point(463, 31);
            btnApply.Name = "btnApply";
            tableLayoutPanel3.SetRowSpan(btnApply, 2);
            btnApply.Size = new Size(154, 40);
            btnApply.TabIndex = 1;
            btnApply.Text = "Apply";
            // 
            // dtpTo
            // 
            dtpTo.Anchor = AnchorStyles.None;
            dtpTo.CustomFormat = "dd/MM/yyyy HH:mm";
            dtpTo.Format = DateTimePickerFormat.Custom;
            dtpTo.Location = new Point(242, 44);
            dtpTo.Name = "dtpTo";
            dtpTo.Size = new Size(155, 23);
            dtpTo.TabIndex = 2;
            // 
            // lblTo
            // 
            lblTo.Anchor = AnchorStyles.Bottom;
            lblTo.AutoSize = true;
            lblTo.Location = new Point(309, 22);
            lblTo.Name = "lblTo";
            lblTo.Size = new Size(22, 15);
            lblTo.TabIndex = 3;
            lblTo.Text = "To:";
            // 
            // dtpFrom
            // 
            dtpFrom.Anchor = AnchorStyles.None;
            dtpFrom.CustomFormat = "dd/MM/yyyy HH:mm";
            dtpFrom.Format = DateTimePickerFormat.Custom;
            dtpFrom.Location = new Point(22, 44);
            dtpFrom.Name = "dtpFrom";
            dtpFrom.Size = new Size(155, 23);
            dtpFrom.TabIndex = 4;
            // 
            // lblFrom
            // 
            lblFrom.Anchor = AnchorStyles.Bottom;
            lblFrom.AutoSize = true;
            lblFrom.Location = new Point(81, 22);
            lblFrom.Name = "lblFrom";
            lblFrom.Size = new Size(38, 15);
            lblFrom.TabIndex = 5;
            lblFrom.Text = "From:";
            // 
            // dgvCredit
            // 
            dgvCredit.AllowUserToAddRows = false;
            dgvCredit.AllowUserToDeleteRows = false;
            alternatingRowStyle.BackColor = Color.AliceBlue;
            dgvCredit.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
            dgvCredit.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvCredit.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvCredit.Dock = DockStyle.Fill;
            dgvCredit.Location = new Point(3, 83);
            dgvCredit.Name = "dgvCredit";
            dgvCredit.ReadOnly = true;
            dgvCredit.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvCredit.Size = new Size(941, 406);
            dgvCredit.TabIndex = 0;
            // 
            // pnlFooter
            // 
            pnlFooter.Anchor = AnchorStyles.None;
            pnlFooter.Controls.Add(lblNet);
            pnlFooter.Controls.Add(lblTotalReceived);
            pnlFooter.Controls.Add(lblTotalIssued);
            pnlFooter.Location = new Point(146, 504);
            pnlFooter.Name = "pnlFooter";
            pnlFooter.Padding = new Padding(8, 6, 8, 0);
            pnlFooter.Size = new Size(654, 35);
            pnlFooter.TabIndex = 1;
            // 
            // lblNet
            // 
            lblNet.AutoSize = true;
            lblNet.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            lblNet.Location = new Point(504, 10);
            lblNet.Name = "lblNet";
            lblNet.Size = new Size(39, 15);
            lblNet.TabIndex = 0;
            lblNet.Text = "Net: -";
            // 
            // lblTotalReceived
            // 
            lblTotalReceived.AutoSize = true;
            lblTotalReceived.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            lblTotalReceived.Location = new Point(304, 10);
            lblTotalReceived.Name = "lblTotalReceived";
            lblTotalReceived.Size = new Size(100, 15);
            lblTotalReceived.TabIndex = 1;
            lblTotalReceived.Text = "Total Received: -";
            // 
            // lblTotalIssued
            // 
            lblTotalIssued.AutoSize = true;
            lblTotalIssued.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            lblTotalIssued.Location = new Point(112, 10);
            lblTotalIssued.Name = "lblTotalIssued";
            lblTotalIssued.Size = new Size(83, 15);
            lblTotalIssued.TabIndex = 2;
            lblTotalIssued.Text = "Total Issued: -";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 5.5F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 89F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 5.5F));
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 1, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 5.5F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 89F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 5.5F));
            tableLayoutPanel1.Size = new Size(1071, 627);
            tableLayoutPanel1.TabIndex = 3;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 1;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Controls.Add(dgvCredit, 0, 1);
            tableLayoutPanel2.Controls.Add(pnlFooter, 0, 2);
            tableLayoutPanel2.Controls.Add(tableLayoutPanel3, 0, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(61, 37);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 3;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 80F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            tableLayoutPanel2.Size = new Size(947, 552);
            tableLayoutPanel2.TabIndex = 0;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.Anchor = AnchorStyles.None;
            tableLayoutPanel3.ColumnCount = 8;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            tableLayoutPanel3.Controls.Add(dtpFrom, 0, 1);
            tableLayoutPanel3.Controls.Add(lblFrom, 0, 0);
            tableLayoutPanel3.Controls.Add(dtpTo, 2, 1);
            tableLayoutPanel3.Controls.Add(lblTo, 2, 0);
            tableLayoutPanel3.Controls.Add(btnExport, 7, 0);
            tableLayoutPanel3.Controls.Add(btnApply, 5, 0);
            tableLayoutPanel3.Location = new Point(64, 3);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 2;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel3.Size = new Size(818, 74);
            tableLayoutPanel3.TabIndex = 2;
            // 
            // CreditMovementsForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1071, 627);
            Controls.Add(tableLayoutPanel1);
            MinimumSize = new Size(700, 400);
            Name = "CreditMovementsForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Credit Movements";
            ((System.ComponentModel.ISupportInitialize)dgvCredit).EndInit();
            pnlFooter.ResumeLayout(false);
            pnlFooter.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Each instance is one grid line and one CSV line. A null Issued or Received shows as an
        /// empty cell and is written as an empty field.
        /// </summary>
        private class CreditMovementRow
        {
            public string Player { get; set; } = string.Empty;
            public DateTime Time { get; set; }
            public decimal? Issued { get; set; }
            public decimal? Received { get; set; }
            public string Description { get; set; } = string.Empty;
        }
    }
}

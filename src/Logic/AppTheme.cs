/*
 * Holds the app's shared WinForms look: a Light or Dark palette kept in static fields, fixed green
 * and red colors, and a set of Segoe UI fonts, plus Apply methods that copy those values onto
 * individual controls and forms. The static constructor builds the fonts and loads the Light
 * palette, and SetTheme swaps all eight palette fields together. Apply methods read the palette at
 * the moment they run, so a control keeps the colors it was given until it is styled again after a
 * theme change. The form methods style only the form itself, so callers style each child control
 * separately.
 */
using Snooker_Manager_POS.Logic;

using System;
using System.Drawing;
using System.Windows.Forms;

namespace Snooker_Manager_POS.Logic
{
    public static class AppTheme
    {
        /// <summary>
        /// Palette fields written only by SetTheme and exposed through the read-only properties
        /// below; they hold the Light values until SetTheme is called with another name.
        /// </summary>
        private static Color _primaryColor;
        private static Color _secondaryColor;
        private static Color _buttonThemeColor;
        private static Color _buttonThemeTextColor;
        private static Color _accentColor;
        private static Color _textColor;
        private static Color _subtleTextColor;
        private static Color _gridAlternateRowColor;

        /// <summary>
        /// Family name used for every font built in the static constructor.
        /// </summary>
        private const string ThemeFont = "Segoe UI";

        /// <summary>
        /// Only ever "Light" or "Dark", because SetTheme maps any other input to "Dark". Its
        /// initializer runs before the static constructor body, which is why that constructor can
        /// pass it to SetTheme to load the Light palette.
        /// </summary>
        public static string CurrentTheme { get; private set; } = "Light";

        /// <summary>
        /// Call once at app startup (before any forms are opened) to sync the static
        /// color fields with the persisted theme setting. SetTheme alone already updates
        /// the statics, but forms read AppTheme.PrimaryColor etc. as they're constructed —
        /// this ensures the first form gets the correct theme even if Program.cs changes later.
        /// </summary>
        public static void Initialize(string themeName)
        {
            // Same effect as calling SetTheme directly; because this is a static member, the
            // static constructor has already run by the time it executes, so the fonts exist
            // before the requested palette replaces the default one.
            SetTheme(themeName);
        }

        /// <summary>
        /// Runs once, before the first use of any AppTheme member. The fonts and the green and red
        /// colors are created only here, so they are the same values and instances for the life of
        /// the process whichever theme is active.
        /// </summary>
        static AppTheme()
        {
            GreenColor = Color.FromArgb(34, 177, 76);
            RedColor   = Color.FromArgb(237, 28, 36);

            HeaderFont          = new Font(ThemeFont, 16F, FontStyle.Bold);
            SubHeaderFont       = new Font(ThemeFont, 12F, FontStyle.Bold);
            BodyFont            = new Font(ThemeFont, 10F, FontStyle.Regular);
            dgvColHeaderFont    = new Font(ThemeFont, 11F, FontStyle.Bold);
            SmallBodyFont       = new Font(ThemeFont, 9F, FontStyle.Regular);
            ButtonFont          = new Font(ThemeFont, 12F, FontStyle.Bold);

            // Loads the Light palette so the color properties never return Color.Empty before the
            // first explicit SetTheme call.
            SetTheme(CurrentTheme);
        }

        public static Color PrimaryColor => _primaryColor;
        public static Color SecondaryColor => _secondaryColor;
        public static Color AccentColor => _accentColor;
        public static Color TextColor => _textColor;
        public static Color SubtleTextColor => _subtleTextColor;
        public static Color DataGridAlternateRowColor => _gridAlternateRowColor;
        public static Color ButtonColor => _buttonThemeColor;
        public static Color ButtonTextColor => _buttonThemeTextColor;
        /// <summary>
        /// Status colors that stay the same in both themes, unlike the palette-backed properties
        /// above.
        /// </summary>
        public static Color GreenColor { get; }
        public static Color RedColor { get; }

        /// <summary>
        /// Shared Font instances: a control given a font by these Apply methods references one of
        /// these objects rather than its own copy.
        /// </summary>
        public static Font HeaderFont { get; }
        public static Font SubHeaderFont { get; }
        public static Font BodyFont { get; }
        public static Font dgvColHeaderFont { get; }
        public static Font SmallBodyFont { get; }
        public static Font ButtonFont { get; }

        /// <summary>
        /// Matching is exact and case-sensitive: only "Light" selects the light palette, and
        /// anything else, including "light", "Dark" or null, selects Dark. Controls already styled
        /// are not repainted; run the Apply methods on them again to pick up the new colors.
        /// </summary>
        public static void SetTheme(string themeName)
        {
            if (themeName == "Light")
            {
                CurrentTheme = "Light";

                _primaryColor           = Color.FromArgb(215, 215, 215);
                _secondaryColor         = Color.FromArgb(255, 255, 255);
                // The accent is the same blue in both palettes, so accent-colored controls look
                // alike across themes.
                _accentColor            = Color.FromArgb(0, 122, 204);
                _textColor              = Color.FromArgb(20, 20, 20);
                _subtleTextColor        = Color.FromArgb(120, 120, 120);
                _gridAlternateRowColor  = Color.FromArgb(230, 230, 230);
                // Buttons get a dark face on the light palette and a light face on the dark
                // palette, so ButtonColor contrasts with PrimaryColor either way.
                _buttonThemeColor       = Color.FromArgb(45, 45, 48);
                _buttonThemeTextColor   = Color.FromArgb(255, 255, 255);
            }
            else
            {
                CurrentTheme = "Dark";

                _primaryColor           = Color.FromArgb(45, 45, 48);
                _secondaryColor         = Color.FromArgb(62, 62, 66);
                _accentColor            = Color.FromArgb(0, 122, 204);
                _textColor              = Color.FromArgb(241, 241, 241);
                _subtleTextColor        = Color.FromArgb(150, 150, 150);
                _gridAlternateRowColor  = Color.FromArgb(55, 55, 58);
                _buttonThemeColor       = Color.FromArgb(245, 245, 245);
                _buttonThemeTextColor   = Color.FromArgb(45, 45, 48);
            }
        }

        /// <summary>
        /// Green fill with the theme text color and no size changes. Unlike most methods below
        /// there is no null check, so a null button throws NullReferenceException on the first
        /// assignment; the same holds for the other button methods and ApplyGroupBoxStyle.
        /// </summary>
        public static void ApplySmallButtonStyle(Button button)
        {
            button.BackColor = GreenColor;
            button.ForeColor = TextColor;
            button.Font      = BodyFont;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
        }

        /// <summary>
        /// Neutral variant of the small button: it blends with the PrimaryColor background and uses
        /// the 9pt body font.
        /// </summary>
        public static void ApplyNormalSmallButtonStyle(Button button)
        {
            button.BackColor = PrimaryColor;
            button.ForeColor = TextColor;
            button.Font      = SmallBodyFont;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
        }

        /// <summary>
        /// Sets the button to a fixed 140x40; the 80x40 minimum matters only if a layout or later
        /// code shrinks it.
        /// </summary>
        public static void ApplyButtonStyle(Button button)
        {
            button.BackColor     = ButtonColor;
            button.ForeColor     = ButtonTextColor;
            button.Font          = ButtonFont;
            button.MinimumSize   = new Size(80, 40);
            button.Height        = 40;
            button.Width         = 140;
            button.FlatStyle     = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
        }

        /// <summary>
        /// Like ApplyButtonStyle but with the accent fill, white text in both themes, and no
        /// minimum size.
        /// </summary>
        public static void ApplyAccentButtonStyle(Button button)
        {
            button.BackColor     = AccentColor;
            button.ForeColor     = Color.White;
            button.Font          = ButtonFont;
            button.Height        = 40;
            button.Width         = 140;
            button.FlatStyle     = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
        }

        /// <summary>
        /// KeyPreview lets the form receive KeyDown before the focused control, which is what lets
        /// the Escape handler below fire wherever focus sits. Each call subscribes another handler.
        /// </summary>
        public static void ApplyMainFormStyle(Form form)
        {
            form.BackColor         = PrimaryColor;
            form.ForeColor         = TextColor;
            form.StartPosition     = FormStartPosition.CenterScreen;
            form.FormBorderStyle   = FormBorderStyle.Sizable;
            form.MinimizeBox       = true;
            form.MaximizeBox       = true;
            form.KeyPreview        = true;

            // Escape goes through Form.Close, so FormClosing handlers still run and can cancel the
            // close.
            form.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    form.Close();
            };
        }

        /// <summary>
        /// Fixed-size dialog without minimize or maximize boxes, 10 pixels of padding, and the same
        /// Escape-to-close handling as ApplyMainFormStyle.
        /// </summary>
        public static void ApplyDialogFormStyle(Form form)
        {
            form.BackColor        = PrimaryColor;
            form.ForeColor        = TextColor;
            form.StartPosition    = FormStartPosition.CenterScreen;
            form.FormBorderStyle  = FormBorderStyle.FixedDialog;
            form.MaximizeBox      = false;
            form.MinimizeBox      = false;
            form.Padding          = new Padding(10);
            form.KeyPreview       = true;

            form.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    form.Close();
            };
        }

        /// <summary>
        /// Lighter variant: colors, a fixed single border and centering only; MinimizeBox and
        /// KeyPreview are left as they were and no Escape handler is added.
        /// </summary>
        public static void ApplyFormStyle(Form form)
        {
            if (form == null) throw new ArgumentNullException(nameof(form));

            form.BackColor        = PrimaryColor;
            form.ForeColor        = TextColor;
            form.FormBorderStyle  = FormBorderStyle.FixedSingle;
            form.MaximizeBox      = false;
            form.StartPosition    = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// DropDownList restricts the user to choosing existing items, with no free-text entry, so
        /// the caller fills Items or binds a DataSource.
        /// </summary>
        public static void ApplyComboBoxStyle(ComboBox comboBox)
        {
            if (comboBox == null) throw new ArgumentNullException(nameof(comboBox));

            comboBox.BackColor       = SecondaryColor;
            comboBox.ForeColor       = TextColor;
            comboBox.Font            = BodyFont;
            comboBox.FlatStyle       = FlatStyle.Flat;
            comboBox.DropDownStyle   = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Largest text style, 16pt bold, in the theme text color.
        /// </summary>
        public static void ApplyHeaderLabelStyle(Label label)
        {
            if (label == null) throw new ArgumentNullException(nameof(label));

            label.Font      = HeaderFont;
            label.ForeColor = TextColor;
        }

        public static void ApplySubHeaderLabelStyle(Label label)
        {
            if (label == null) throw new ArgumentNullException(nameof(label));

            label.Font      = SubHeaderFont;
            label.ForeColor = TextColor;
        }

        public static void ApplyLabelStyle(Label label)
        {
            if (label == null) throw new ArgumentNullException(nameof(label));

            label.Font      = BodyFont;
            label.ForeColor = TextColor;
        }

        /// <summary>
        /// The SecondaryColor background sets the label apart from forms painted in PrimaryColor.
        /// </summary>
        public static void ApplyNotificationLabelStyle(Label label)
        {
            if (label == null) throw new ArgumentNullException(nameof(label));

            label.BackColor = SecondaryColor;
            label.Font      = BodyFont;
            label.ForeColor = TextColor;
        }

        /// <summary>
        /// SecondaryColor background with a single border; the 100x30 minimum keeps layouts from
        /// shrinking the box below that size.
        /// </summary>
        public static void ApplyTextBoxStyle(TextBox textBox)
        {
            if (textBox == null) throw new ArgumentNullException(nameof(textBox));

            textBox.BackColor     = SecondaryColor;
            textBox.ForeColor     = TextColor;
            textBox.Font          = BodyFont;
            textBox.BorderStyle   = BorderStyle.FixedSingle;
            textBox.MinimumSize   = new Size(100, 30);
        }

        /// <summary>
        /// With SizeMode Fixed, every tab header is 120x30 whatever its text. OwnerDrawFixed hands
        /// header painting to the control's DrawItem event; no handler is attached here, so the
        /// caller supplies one.
        /// </summary>
        public static void ApplyTabControlStyles(TabControl tabControl)
        {
            if (tabControl == null) throw new ArgumentNullException(nameof(tabControl));

            tabControl.BackColor   = PrimaryColor;
            tabControl.ForeColor   = TextColor;
            tabControl.Font        = BodyFont;
            tabControl.ItemSize    = new Size(120, 30);
            tabControl.SizeMode    = TabSizeMode.Fixed;
            tabControl.DrawMode    = TabDrawMode.OwnerDrawFixed;

            // Only pages present at call time are recolored; pages added afterwards keep their own
            // colors.
            foreach (TabPage tabPage in tabControl.TabPages)
            {
                tabPage.BackColor = PrimaryColor;
                tabPage.ForeColor = TextColor;
            }
        }

        /// <summary>
        /// A transparent background lets the parent's color show, so the control matches a
        /// PrimaryColor or SecondaryColor container alike.
        /// </summary>
        public static void ApplyRadioButtonStyle(RadioButton radioButton)
        {
            if (radioButton == null) throw new ArgumentNullException(nameof(radioButton));

            radioButton.ForeColor   = TextColor;
            radioButton.Font        = BodyFont;
            radioButton.BackColor   = Color.Transparent;
        }

        public static void ApplyPanelStyle(Panel panel)
        {
            if (panel == null) throw new ArgumentNullException(nameof(panel));

            panel.BackColor   = SecondaryColor;
            panel.ForeColor   = TextColor;
            panel.Font        = BodyFont;
            panel.BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// GroupBox Font is ambient, so child controls without their own font also inherit the 12pt
        /// bold SubHeaderFont.
        /// </summary>
        public static void ApplyGroupBoxStyle(GroupBox groupBox)
        {
            groupBox.BackColor = PrimaryColor;
            groupBox.ForeColor = TextColor;
            groupBox.Font      = SubHeaderFont;
        }

        public static void ApplyDateTimePickerStyle(DateTimePicker dateTimePicker)
        {
            if (dateTimePicker == null) throw new ArgumentNullException(nameof(dateTimePicker));

            // Styles the drop-down month view: SecondaryColor days, an accent title bar with
            // TextColor on it, and subtle gray for the days of adjacent months.
            dateTimePicker.CalendarMonthBackground  = SecondaryColor;
            dateTimePicker.CalendarForeColor        = TextColor;
            dateTimePicker.CalendarTitleBackColor   = AccentColor;
            dateTimePicker.CalendarTitleForeColor    = TextColor;
            dateTimePicker.CalendarTrailingForeColor = SubtleTextColor;

            dateTimePicker.BackColor        = SecondaryColor;
            dateTimePicker.ForeColor        = TextColor;
            dateTimePicker.Font             = BodyFont;
            dateTimePicker.AllowDrop        = false;
            // The calendar drop-down opens flush with the control's right edge; with ShowCheckBox
            // off, the value cannot be left unchecked.
            dateTimePicker.DropDownAlign    = LeftRightAlignment.Right;
            dateTimePicker.ShowCheckBox     = false;
        }

        /// <summary>
        /// EnableHeadersVisualStyles must be false for the header cell styles set below to take
        /// effect; with it on, headers are drawn by the system visual style.
        /// </summary>
        public static void ApplyDataGridViewStyle(DataGridView dataGridView)
        {
            if (dataGridView == null) throw new ArgumentNullException(nameof(dataGridView));

            dataGridView.BackgroundColor         = PrimaryColor;
            dataGridView.ForeColor               = TextColor;
            dataGridView.GridColor               = PrimaryColor;
            dataGridView.EnableHeadersVisualStyles = false;
            dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridView.RowHeadersBorderStyle    = DataGridViewHeaderBorderStyle.Single;
            dataGridView.CellBorderStyle          = DataGridViewCellBorderStyle.Single;

            // Rows alternate between SecondaryColor and DataGridAlternateRowColor; selected cells
            // in either kind of row use the accent with white text.
            dataGridView.DefaultCellStyle.BackColor          = SecondaryColor;
            dataGridView.DefaultCellStyle.ForeColor          = TextColor;
            dataGridView.DefaultCellStyle.SelectionBackColor  = AccentColor;
            dataGridView.DefaultCellStyle.SelectionForeColor  = Color.White;

            dataGridView.AlternatingRowsDefaultCellStyle.BackColor          = DataGridAlternateRowColor;
            dataGridView.AlternatingRowsDefaultCellStyle.ForeColor          = TextColor;
            dataGridView.AlternatingRowsDefaultCellStyle.SelectionBackColor  = AccentColor;
            dataGridView.AlternatingRowsDefaultCellStyle.SelectionForeColor  = Color.White;

            dataGridView.ColumnHeadersDefaultCellStyle.BackColor              = PrimaryColor;
            dataGridView.ColumnHeadersDefaultCellStyle.ForeColor              = TextColor;
            dataGridView.ColumnHeadersDefaultCellStyle.Font                   = dgvColHeaderFont;
            dataGridView.ColumnHeadersDefaultCellStyle.SelectionBackColor     = AccentColor;
            dataGridView.ColumnHeadersDefaultCellStyle.SelectionForeColor     = TextColor;
            // Header height grows to fit the 11pt bold header font.
            dataGridView.ColumnHeadersHeightSizeMode                          = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            dataGridView.RowHeadersDefaultCellStyle.BackColor          = PrimaryColor;
            dataGridView.RowHeadersDefaultCellStyle.ForeColor          = TextColor;
            dataGridView.RowHeadersDefaultCellStyle.SelectionBackColor = AccentColor;
            dataGridView.RowHeadersDefaultCellStyle.SelectionForeColor = TextColor;

            dataGridView.GridColor             = PrimaryColor;
            // Row headers are hidden, so the row header styles above show only if a caller turns
            // them back on.
            dataGridView.RowHeadersVisible     = false;
            // Fill spreads the columns across the full grid width instead of sizing them to their
            // content.
            dataGridView.AutoSizeColumnsMode   = DataGridViewAutoSizeColumnsMode.Fill;

            // Only button columns already in the grid are styled; columns added after this call
            // need ApplyDataGridViewButtonColumnStyle called on them directly.
            foreach (DataGridViewColumn col in dataGridView.Columns)
            {
                if (col is DataGridViewButtonColumn buttonCol)
                    ApplyDataGridViewButtonColumnStyle(buttonCol);
            }
        }

        public static void ApplyDataGridViewButtonColumnStyle(DataGridViewButtonColumn buttonColumn)
        {
            if (buttonColumn == null) throw new ArgumentNullException(nameof(buttonColumn));

            buttonColumn.DefaultCellStyle.BackColor          = AccentColor;
            buttonColumn.DefaultCellStyle.ForeColor          = TextColor;
            buttonColumn.DefaultCellStyle.Font               = ButtonFont;
            buttonColumn.DefaultCellStyle.Alignment          = DataGridViewContentAlignment.MiddleCenter;
            // Selection colors match the normal ones, so selecting a row does not change how its
            // button cells look.
            buttonColumn.DefaultCellStyle.SelectionBackColor = AccentColor;
            buttonColumn.DefaultCellStyle.SelectionForeColor = TextColor;
        }

        public static void ApplyNumericUpDownStyle(NumericUpDown numericUpDown)
        {
            if (numericUpDown == null) throw new ArgumentNullException(nameof(numericUpDown));

            numericUpDown.BackColor   = SecondaryColor;
            numericUpDown.ForeColor   = TextColor;
            numericUpDown.Font        = BodyFont;
            numericUpDown.BorderStyle = BorderStyle.Fixed3D;
            numericUpDown.Height      = 30;
            // Widens the range to plus or minus 10,000,000,000, replacing any range set earlier; a
            // control set up as 0 to 100 would then accept negative entries too.
            numericUpDown.Maximum     = 10000000000m;
            numericUpDown.Minimum     = -10000000000m;
        }

        public static void ApplyListBoxStyle(ListBox listBox)
        {
            if (listBox == null) throw new ArgumentNullException(nameof(listBox));

            listBox.BackColor   = SecondaryColor;
            listBox.ForeColor   = TextColor;
            listBox.Font        = BodyFont;
            listBox.BorderStyle = BorderStyle.FixedSingle;
            // ItemHeight is honored only in owner-draw modes, so DrawMode is set first; items are
            // then painted by the caller's DrawItem handler.
            listBox.DrawMode    = DrawMode.OwnerDrawFixed;
            // Line height of the body font in pixels, truncated, plus 4 pixels of spacing: a
            // height of 15.96 becomes 15, giving an item height of 19.
            listBox.ItemHeight  = (int)BodyFont.GetHeight() + 4;
        }

        public static void ApplyCheckBoxStyle(CheckBox checkBox)
        {
            if (checkBox == null) throw new ArgumentNullException(nameof(checkBox));

            checkBox.ForeColor  = TextColor;
            checkBox.Font       = BodyFont;
            // A transparent background lets the container's color show through behind the box and
            // its text.
            checkBox.BackColor  = Color.Transparent;
        }
    }
}

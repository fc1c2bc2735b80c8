using System;
using System.Windows.Forms;
using Snooker_Manager_POS.Logic;

namespace Snooker_Manager_POS
{
    public partial class BackButtonControl : UserControl
    {
        /// <summary>
        /// Construction order matters: the designer creates btnBack first, then the theme styles
        /// it, then the font below is set.
        /// </summary>
        public BackButtonControl()
        {
            InitializeComponent();
            
            // Style the button to match the premium application theme
            AppTheme.ApplyButtonStyle(btnBack);
            // Set after ApplyButtonStyle so this font replaces any font the theme assigned.
            btnBack.Font = new System.Drawing.Font("Segoe UI", 9, System.Drawing.FontStyle.Bold);
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Closes whichever form hosts this control. If the control sits on no form, the click
            // does nothing.
            this.FindForm()?.Close();
        }
    }
}

// Stand-in for TextBox.PlaceholderText (.NET 5 and later), which .NET Framework 4.8 lacks:
// a grey label inside the box, shown while the box is empty.
using System.Linq;
using System.Windows.Forms;

namespace Snooker_Manager_POS
{
    internal static class TextBoxPlaceholder
    {
        private const string CueName = "placeholderCue";

        extension(TextBox textBox)
        {
            public string PlaceholderText
            {
                get => textBox.Controls.OfType<Label>().FirstOrDefault(l => l.Name == CueName)?.Text ?? string.Empty;
                set
                {
                    var cue = new Label { Name = CueName, Text = value, AutoSize = true, ForeColor = System.Drawing.SystemColors.GrayText, Location = new System.Drawing.Point(1, 1), Cursor = Cursors.IBeam };
                    cue.Click += (_, _) => textBox.Focus();
                    textBox.TextChanged += (_, _) => cue.Visible = textBox.TextLength == 0;
                    textBox.Controls.Add(cue);
                }
            }
        }
    }
}

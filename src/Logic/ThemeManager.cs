/*
 * Applies the current application theme to forms and their controls: SetAndApplyTheme switches the
 * active theme in AppTheme and then restyles every form in Application.OpenForms. Each form gets a
 * main-window or dialog style chosen by its concrete type. The walk then descends through the
 * whole control tree and picks an AppTheme styling call by control type and, for buttons and
 * labels, by the Tag text. Forms opened after SetAndApplyTheme runs are not in its loop and take
 * the theme only when ApplyThemeToForm is called on them.
 */
namespace Snooker_Manager_POS.Logic;

/// <summary>
/// Applies theme to all forms including dialogs created at runtime
/// </summary>
public static class ThemeManager
{
    /// <summary>
    /// Sets the theme and applies it to all open forms
    /// </summary>
    public static void SetAndApplyTheme(string themeName)
    {
        // The theme is set before the loop so every open form is restyled with the new values.
        AppTheme.SetTheme(themeName);

        // Apply to all currently open forms
        foreach (Form form in Application.OpenForms)
        {
            ApplyThemeToForm(form);
        }
    }

    /// <summary>
    /// Applies current theme to a specific form and all its controls recursively
    /// </summary>
    public static void ApplyThemeToForm(Form form)
    {
        // A null form is ignored, so callers need not check for it.
        if (form == null) return;

        // Check if it's a main form (Dashboard, Login) or dialog
        if (form is Forms.DashboardForm || form is Forms.LoginForm ||
            form is Forms.SessionManagementForm || form is Forms.AdvancedGameEndForm)
        {
            // Only these four form types get the main style; every other form, including ones
            // created at runtime, is styled as a dialog.
            AppTheme.ApplyMainFormStyle(form);
        }
        else
        {
            AppTheme.ApplyDialogFormStyle(form);
        }

        // Recursively apply to all controls
        ApplyThemeToControls(form.Controls);
    }

    private static void ApplyThemeToControls(Control.ControlCollection controls)
    {
        foreach (Control control in controls)
        {
            switch (control)
            {
                case Button btn:
                    // A missing Tag counts as an empty string and ends in the default button
                    // style.
                    string tag = btn.Tag?.ToString() ?? "";
                    if (tag == "Accent" || tag == "item")
                    {
                        AppTheme.ApplyAccentButtonStyle(btn);
                    }
                    else if (tag == "item")
                    {
                        AppTheme.ApplySmallButtonStyle(btn);
                    }
                    else if (tag == "Small")
                    {
                        AppTheme.ApplyNormalSmallButtonStyle(btn);
                    }
                    else
                    {
                        AppTheme.ApplyButtonStyle(btn);
                    }
                    break;

                case DataGridView dgv:
                    AppTheme.ApplyDataGridViewStyle(dgv);
                    break;

                case TextBox tb:
                    AppTheme.ApplyTextBoxStyle(tb);
                    break;

                case Label lbl:
                    string lblTag = lbl.Tag?.ToString() ?? "";
                    if (lblTag == "Header")
                    {
                        AppTheme.ApplyHeaderLabelStyle(lbl);
                    }
                    else if (lblTag == "SubHeader")
                    {
                        AppTheme.ApplySubHeaderLabelStyle(lbl);
                    }
                    else
                    {
                        AppTheme.ApplyLabelStyle(lbl);
                    }
                    break;

                case GroupBox gb:
                    AppTheme.ApplyGroupBoxStyle(gb);
                    break;

                case ComboBox cb:
                    AppTheme.ApplyComboBoxStyle(cb);
                    break;

                case DateTimePicker dtp:
                    AppTheme.ApplyDateTimePickerStyle(dtp);
                    break;

                case NumericUpDown nud:
                    AppTheme.ApplyNumericUpDownStyle(nud);
                    break;

                case RadioButton rb:
                    AppTheme.ApplyRadioButtonStyle(rb);
                    break;

                // RadioButton and CheckBox have their own cases; neither derives from Button, so
                // they never reach the button case.
                case CheckBox cb:
                    AppTheme.ApplyCheckBoxStyle(cb);
                    break;

                case TabControl tc:
                    AppTheme.ApplyTabControlStyles(tc);
                    break;
            }

            // Recursively apply to child controls
            if (control.HasChildren)
            {
                // Recursion runs for every control that has children, whether or not it matched a
                // case, so panels and other containers pass the styling on to their contents.
                ApplyThemeToControls(control.Controls);
            }
        }
    }
}

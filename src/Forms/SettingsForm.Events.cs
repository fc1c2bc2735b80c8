/*
 * Handles the settings form's events for members, canteen items, users, backup and restore, and
 * supplies the confirmation and notice dialogs that the table, member, canteen and user
 * controllers call back into. Button and key handlers read the input controls, pass the values to
 * a controller together with the form itself, and refresh the grids or clear the inputs only when
 * the returned outcome shows a change. Selection handlers copy the chosen grid row into the input
 * controls. The member and canteen groups each pair a clear helper with a selection handler. The
 * canteen clear is guarded by a flag, so the selection change it causes does not run it a second
 * time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Controllers;
using Snooker_Manager_POS.Models;
using System.Drawing.Printing;
using Snooker_Manager_POS.Properties;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace Snooker_Manager_POS.Forms
{
    public partial class SettingsForm : Form,
        ITableSettingsView,
        IMemberSettingsView,
        ICanteenSettingsView,
        IUserSettingsView
    {
        private void BtnRemoveMember_Click(object sender, EventArgs e)
        {
            // With no current row, or no value in the ID cell, the click does nothing and gives no
            // message.
            if (dgvMembers.CurrentRow == null) return;
            // "colMemId" is the column name that RefreshMembersGrid assigns, so the grid must have
            // been filled by that method before this lookup can find anything.
            string? memId = dgvMembers.CurrentRow.Cells["colMemId"]?.Value?.ToString();
            if (memId == null) return;

            // The member is looked up again by membership ID rather than taken from the grid row,
            // so the controller works on the store's copy.
            var member = AppServices.Default.Members.GetByMembershipId(memId);
            if (member == null) return;

            // Any outcome other than MemberRemoved or NoChange leaves the grid and the inputs as
            // they are.
            var outcome = _memberController.RemoveMember(member, this);
            if (outcome == MemberSettingsOutcome.MemberRemoved)
            {
                // The member was fetched again from the store, so it is not the grid's own row
                // object: the grid is reloaded.
                RefreshMembersGrid();
                // Clearing after the reload leaves the grid with no row selected and the Add
                // button enabled again.
                ClearMembersForm();
            }
            else if (outcome == MemberSettingsOutcome.NoChange)
            {
                // NoChange may mean the grid is out of step with the store, so it is reloaded in
                // full.
                RefreshMembersGrid();
            }
        }

        private void dgvMembers_SelectionChanged(object sender, EventArgs e)
        {
            // Populate member input fields when a row is selected in the grid.
            if (dgvMembers.CurrentRow != null)
            {
                // DataBoundItem is the Member object held in _membersBindingList, so
                // _selectedMember refers to the same object the grid shows.
                _selectedMember = dgvMembers.CurrentRow.DataBoundItem as Member;
                if (_selectedMember != null)
                {
                    txtMemberName.Text = _selectedMember.Name;
                    txtMemberPhone.Text = _selectedMember.PhoneNumber;
                    // NumericUpDown.Value throws ArgumentOutOfRangeException when a frame count
                    // falls outside the control's Minimum and Maximum.
                    nud6RedFramesOwned.Value = _selectedMember.AdvancedFrames6Red;
                    nud10RedFramesOwned.Value = _selectedMember.AdvancedFrames10Red;
                    nud15RedFramesOwned.Value = _selectedMember.AdvancedFrames15Red;
                    // Add stays disabled while a member is selected, so that member can only be
                    // changed through Update or Remove; ClearMembersForm enables it again.
                    btnAddMember.Enabled = false; // Disable Add button when a member is selected
                    return;
                }
            }

            // Reached when there is no current row or the row is not bound to a Member; clearing
            // _selectedMember makes a later Update pass null to the controller.
            _selectedMember = null;
            ClearMembersForm();
        }

        private void btnUpdateMember_Click(object sender, EventArgs e)
        {
            // _selectedMember may be null here; the controller receives it as it is, together with
            // the raw text and the frame counts, which are truncated from decimal to int.
            var outcome = _memberController.UpdateMember(
                _selectedMember,
                txtMemberName.Text,
                txtMemberPhone.Text,
                (int)nud6RedFramesOwned.Value,
                (int)nud10RedFramesOwned.Value,
                (int)nud15RedFramesOwned.Value,
                this
            );

            if (outcome == MemberSettingsOutcome.MemberUpdated)
            {
                // _selectedMember is the grid's own bound object, so ResetBindings redraws the
                // rows from the list without reloading from the store.
                _membersBindingList.ResetBindings();
                _selectedMember = null;
                ClearMembersForm();
            }
        }

        // Helper method to clear the input fields and reset the UI.
        private void ClearMembersForm()
        {
            // ClearSelection raises SelectionChanged, which can run this method again through the
            // member selection handler.
            dgvMembers.ClearSelection();
            txtMemberName.Clear();
            txtMemberPhone.Clear();
            nud6RedFramesOwned.Value = 0;
            nud10RedFramesOwned.Value = 0;
            nud15RedFramesOwned.Value = 0;
            // Re-enabling Add undoes the lock set by the selection handler.
            btnAddMember.Enabled = true;
            txtMemberName.Focus();
        }

        // Helper method to populate the grid.
        private void RefreshMembersGrid()
        {
            // Explicitly create and add columns if they haven't been added yet.
            if (dgvMembers.Columns.Count == 0)
            {
                // With auto-generation off, only the seven columns added below are shown, whatever
                // other properties Member has.
                dgvMembers.AutoGenerateColumns = false; // Stop AutoGenerateColumns from fighting us
                // The Name values such as "colMemId" are the keys that the other handlers use to
                // read cells, so renaming one here breaks those lookups.
                dgvMembers.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "ID", DataPropertyName = "MembershipId", Name = "colMemId" });
                dgvMembers.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Name", DataPropertyName = "Name", Name = "colMemName" });
                dgvMembers.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Phone", DataPropertyName = "PhoneNumber", Name = "colMemPhone" });
                dgvMembers.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Balance", DataPropertyName = "Balance", Name = "colMemBalance" });
                dgvMembers.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "6-Red Frames", DataPropertyName = "AdvancedFrames6Red", Name = "colMem6Red" });
                dgvMembers.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "10-Red Frames", DataPropertyName = "AdvancedFrames10Red", Name = "colMem10Red" });
                dgvMembers.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "15-Red Frames", DataPropertyName = "AdvancedFrames15Red", Name = "colMem15Red" });

                // Add handler for cell formatting to display balance as currency.
                string currencySymbol = AppServices.Default.Configuration.GetConfigValue("CurrencySymbol") ?? "";
                // The handler is attached only once, inside the one-time column setup, so the
                // currency symbol read just above is captured then and used for every later
                // refresh of this form.
                dgvMembers.CellFormatting += (s, ce) =>
                {
                    // Only cells of the balance column whose value parses as a decimal are
                    // rewritten; all other cells keep the grid's default formatting.
                    if (ce.ColumnIndex == dgvMembers.Columns["colMemBalance"]?.Index && ce.Value != null && decimal.TryParse(ce.Value.ToString(), out decimal balance))
                    {
                        // For example, a balance of 1234.5 with the symbol "$" shows as
                        // "$1,234.50" under a culture that groups with commas; a missing symbol
                        // gives "1,234.50".
                        ce.Value = $"{currencySymbol}{balance:N2}";
                        ce.FormattingApplied = true;
                    }
                };
            }

            // The list is emptied and filled again rather than replaced, so the grid stays bound
            // to the same BindingList instance that the update handler resets.
            _membersBindingList.Clear();
            // Only members with IsArchived equal to 0 are listed, sorted by name; archived members
            // never appear in the grid.
            var members = AppServices.Default.Members.GetAll().Where(m => m.IsArchived == 0).OrderBy(m => m.Name);
            members.ToList().ForEach(m => _membersBindingList.Add(m));

            // Use the populated BindingList as the single source for the grid.
            dgvMembers.DataSource = _membersBindingList;
        }

        private void BtnRecordPurchases_Click(object sender, EventArgs e)
        {
            // The purchase dialog is modal; the canteen list is reloaded and the inputs are
            // cleared after it closes, whatever its result.
            using (var form = new PurchaseForm(AppServices.Default))
            {
                form.ShowDialog();
                RefreshCanteenItemsListBox();
                ClearCanteenForm();
            }
        }

        /// <summary>
        /// The club settings dialog is shown modally and disposed when it closes; nothing on this
        /// form is refreshed afterwards.
        /// </summary>
        private void BtnClubSettings_Click(object sender, EventArgs e) { using (var form = new ClubSettingsForm(AppServices.Default)) { form.ShowDialog(); } }

        private void BtnAddCanteenItem_Click(object sender, EventArgs e)
        {
            // The grid row counts as the edit target only while a row is actually selected; a null
            // target sends the values to the controller as a new item.
            var selectedItem = dgvCanteenItems.SelectedRows.Count > 0 ? dgvCanteenItems.CurrentRow?.DataBoundItem as CanteenItem : null;
            // The two prices are passed as decimals straight from the controls, while the
            // low-stock threshold is truncated to int.
            var outcome = _canteenController.AddOrUpdateItem(
                txtCanteenItemName.Text,
                nudSalePrice.Value,
                nudPurchasePrice.Value,
                (int)nudLowStock.Value,
                selectedItem,
                this
            );

            // Any outcome other than NoChange counts as a finished add or update, and the form is
            // reset for the next entry.
            if (outcome != CanteenSettingsOutcome.NoChange)
            {
                // Clearing also deselects the grid and reloads the list, so the change made by the
                // controller is shown.
                ClearCanteenForm();
            }
        }

        private void ClearCanteenForm()
        {
            // ClearSelection below raises SelectionChanged, and the selection handler calls back
            // into this method when nothing is selected; the flag stops that second pass.
            if (_isClearingCanteenForm) return;
            // The flag is cleared at the end without a try/finally, so an exception between here
            // and there would leave it set, and both this method and the selection handler would
            // keep returning early.
            _isClearingCanteenForm = true;

            dgvCanteenItems.ClearSelection();
            txtCanteenItemName.Clear();
            // Zero is the reset value for both prices, so it must be within the range of both
            // controls.
            nudSalePrice.Value = 0;
            // Always reset purchase price to 0 and ensure it is enabled for new items.
            // The existing item is loaded again by the selection handler if one is chosen.
            nudPurchasePrice.Value = 0;
            nudPurchasePrice.Enabled = true;
            // New items start with a low-stock threshold of 5.
            nudLowStock.Value = 5;
            btnAddCanteenItem.Text = "+";
            btnRemoveCanteenItem.Text = "-";
            // Remove is enabled again only by the selection handler once a real item is chosen.
            btnRemoveCanteenItem.Enabled = false;
            txtCanteenItemName.Focus();
            // The reload runs while the flag is still set, so any selection changes it triggers
            // are ignored.
            RefreshCanteenItemsListBox();

            _isClearingCanteenForm = false;
        }

        private void dgvCanteenItems_SelectionChanged(object sender, EventArgs e)
        {
            // Selection changes caused by ClearCanteenForm itself are ignored here, and that
            // avoids the re-entry loop.
            if (_isClearingCanteenForm) return;

            // A null result, either no current row or a row not bound to a CanteenItem, falls
            // through to the clear branch.
            var selectedItem = dgvCanteenItems.CurrentRow?.DataBoundItem as CanteenItem;

            if (selectedItem != null)
            {
                txtCanteenItemName.Text = selectedItem.Name;
                nudSalePrice.Value = selectedItem.SalePrice;
                nudPurchasePrice.Value = selectedItem.PurchasePrice;
                // If an item is selected, disable the price nud to enforce using BOM purchases.
                nudPurchasePrice.Enabled = false;
                // NumericUpDown.Value throws when a stored price or threshold is outside the
                // control's range.
                nudLowStock.Value = selectedItem.LowStockThreshold;
                // The Add button becomes "Update" while an item is selected, and ClearCanteenForm
                // sets it back to "+".
                btnAddCanteenItem.Text = "Update";
                btnRemoveCanteenItem.Enabled = true;
            }
            else
            {
                ClearCanteenForm();
            }
        }

        private void BtnRemoveCanteenItem_Click(object sender, EventArgs e)
        {
            // The current row is used even when nothing is selected, and it may be null; the
            // controller receives whatever this yields.
            var itemToRemove = dgvCanteenItems.CurrentRow?.DataBoundItem as CanteenItem;
            var outcome = _canteenController.RemoveItem(itemToRemove, this);

            // The list is reloaded only when the controller reports a removal; a declined
            // confirmation leaves the form as it was.
            if (outcome == CanteenSettingsOutcome.ItemRemoved)
            {
                RefreshCanteenItemsListBox();
                ClearCanteenForm();
            }
        }

        private void txtCanteenItemName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter moves from the item name to the sale price, and from there to the purchase
                // price and then to the Add button, so an item can be entered without the mouse.
                nudSalePrice.Focus();
                // Selecting the whole text lets the next keystrokes replace the old price instead
                // of adding to it.
                nudSalePrice.Select(0, nudSalePrice.Text.Length);
                // SuppressKeyPress stops the Enter key from being passed on to the text box after
                // focus has moved.
                e.SuppressKeyPress = true;
            }
        }

        private void nudSalePrice_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                nudPurchasePrice.Focus();
                nudPurchasePrice.Select(0, nudPurchasePrice.Text.Length);
                e.SuppressKeyPress = true;
            }
        }

        private void nudPurchasePrice_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // PerformClick runs the same path as a mouse click, including the clear that
                // follows a successful add or update.
                btnAddCanteenItem.PerformClick();
                e.SuppressKeyPress = true;
            }
        }

        private void dgvUsers_SelectionChanged(object sender, EventArgs e)
        {
            if (dgvUsers.CurrentRow != null)
            {
                // The cell is indexed by the column name "Username"; the value read may be null,
                // and the lookup then receives null.
                string? username = dgvUsers.CurrentRow.Cells["Username"].Value?.ToString();
                var selected = AppServices.Default.Users.GetByUsername(username);
                if (selected != null)
                {
                    txtUsername.Text = selected.Username;
                    // SelectedItem is set to the stored role value, so it selects an entry only if
                    // the combo box holds a matching item.
                    cmbRole.SelectedItem = selected.Role;
                    // The password box is always emptied on selection, so stored passwords are
                    // never shown; leaving it empty is what a later update receives.
                    txtPassword.Clear();
                }
            }
        }

        private void btnAddUser_Click(object sender, EventArgs e)
        {
            // Checking for a role first means the cast of SelectedItem to UserRole below never
            // sees null.
            if (cmbRole.SelectedItem == null)
            {
                MessageBox.Show("Please select a user role.", "Input Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            
            var outcome = _userController.AddUser(
                txtUsername.Text,
                txtPassword.Text,
                (UserRole)cmbRole.SelectedItem,
                this
            );

            if (outcome == UserSettingsOutcome.UserAdded)
            {
                // On success the username and password boxes are emptied, but the role choice is
                // kept for the next entry.
                RefreshUsersGrid(); // Adding triggers a full refresh.
                txtUsername.Clear();
                txtPassword.Clear();
            }
        }

        private void btnUpdateUser_Click(object sender, EventArgs e)
        {
            // Both a current row and a role are needed; otherwise the click is ignored with no
            // message.
            if (dgvUsers.CurrentRow == null || cmbRole.SelectedItem == null) return;
            // The username is taken from the grid row rather than the text box, so the user can be
            // renamed through txtUsername.
            string? originalUsername = dgvUsers.CurrentRow.Cells["Username"].Value?.ToString();
            var userToUpdate = AppServices.Default.Users.GetByUsername(originalUsername);
            if (userToUpdate == null) return;

            var outcome = _userController.UpdateUser(
                userToUpdate,
                txtUsername.Text,
                txtPassword.Text,
                (UserRole)cmbRole.SelectedItem,
                this
            );

            if (outcome == UserSettingsOutcome.UserUpdated)
            {
                // The user updated is the store's copy, not the grid's row object, so the grid is
                // reloaded.
                RefreshUsersGrid();
                // Only the password box is cleared, so the edited username and role stay visible
                // after the update.
                txtPassword.Clear();
            }
        }

        private void btnDeleteUser_Click(object sender, EventArgs e)
        {
            if (dgvUsers.CurrentRow == null) return;
            string? username = dgvUsers.CurrentRow.Cells["Username"].Value?.ToString();
            var userToDelete = AppServices.Default.Users.GetByUsername(username);

            var outcome = _userController.DeleteUser(userToDelete, this);
            // The lookup may return null; the controller is still called with it, but the grid is
            // reloaded only when a real user was deleted.
            if (outcome == UserSettingsOutcome.UserDeleted && userToDelete != null)
            {
                RefreshUsersGrid();
            }
        }

        private void BtnSaveAll_Click(object sender, EventArgs e)
        {
            // Save cannot run before the club configuration has been loaded into _clubConfig.
            if (_clubConfig == null)
            {
                MessageBox.Show("Configuration data is not loaded. Unable to save settings.", "Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Billing inputs are checked before anything is written; a failed check returns with
            // the form still open and the button still enabled.
            if (!ValidateBillingInputs()) return;

            // The button is disabled and the wait cursor shown for the length of the save, so a
            // second click cannot start another save meanwhile.
            this.btnSaveAll.Enabled = false;
            this.UseWaitCursor = true;

            try
            {
                SaveDataFromUI();
                MessageBox.Show("Settings saved successfully!", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The form closes only after a successful save; the finally block still runs on
                // the disposed form's controls.
                this.Close();
            }
            catch
            {
                // Any exception from SaveDataFromUI is caught and reported with a generic message;
                // its details are not shown, and the form stays open so the user can retry.
                MessageBox.Show("Failed to save settings. Please try again.", "Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.UseWaitCursor = false;
                this.btnSaveAll.Enabled = true;
            }
        }

        private void txtTableName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter in the table name triggers the Add Table button.
                btnAddTable.PerformClick();
                e.SuppressKeyPress = true;
            }
        }

        private void txtMemberPhone_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;

            // An empty phone number is allowed, but any other text must be all ASCII digits;
            // "0300-123", for example, fails because of the hyphen.
            if (!string.IsNullOrWhiteSpace(txtMemberPhone.Text) && !System.Text.RegularExpressions.Regex.IsMatch(txtMemberPhone.Text, @"^\d+$"))
            {
                MessageBox.Show("Please enter a valid phone number (digits only).", "Invalid Phone Number", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // On a rejected number the key is not suppressed and no add is attempted, so the
                // user can correct the number.
                return;
            }

            e.SuppressKeyPress = true;
            // After the add is attempted, the name box is cleared and given focus whatever the
            // outcome, ready for the next member.
            btnAddMember.PerformClick();
            txtMemberName.Focus();
            txtMemberName.Clear();
        }

        private void txtMemberName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;

            // Enter in the name box only moves focus to the phone box; the phone box's Enter is
            // what adds the member.
            txtMemberPhone.Focus();
            e.SuppressKeyPress = true;
        }

        private void btnAddCanteenItem_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter on the focused Add button runs the same click path as the mouse.
                btnAddCanteenItem.PerformClick();
                e.SuppressKeyPress = true;
            }
        }

        private void btnClearCanteenItem_Click(object sender, EventArgs e)
        {
            ClearCanteenForm();
        }

        private void chkEnablePrinting_CheckedChanged(object sender, EventArgs e)
        {
            // Controls the printer list state.
            cmbPrinters.Enabled = chkEnablePrinting.Checked;
        }

        private void chkAutoPrint_CheckedChanged(object sender, EventArgs e)
        {
            if (_clubConfig != null)
            {
                // The checkbox writes straight into the in-memory configuration object; nothing
                // happens while it has not been loaded.
                _clubConfig.AutoPrintReceipt = chkAutoPrint.Checked;
            }
        }

        private void txtUsername_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtPassword.Focus();
                e.SuppressKeyPress = true;
            }
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Empty or whitespace-only credentials are rejected here before the Add click is
                // triggered; the role check happens inside the Add handler.
                if (string.IsNullOrWhiteSpace(txtUsername.Text) || string.IsNullOrWhiteSpace(txtPassword.Text))
                {
                    MessageBox.Show("Username and password cannot be empty.", "Input Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                btnAddUser.PerformClick();
                // Focus goes back to the username box for the next entry, whatever the outcome of
                // the add.
                txtUsername.Focus();
                e.SuppressKeyPress = true;
            }
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            // A missing config value is treated the same as an empty one, so both lead to the
            // directory prompt below.
            string backupDir = AppServices.Default.Configuration.GetConfigValue("BackupDirectory") ?? string.Empty;

            if (string.IsNullOrEmpty(backupDir) || !Directory.Exists(backupDir))
            {
                MessageBox.Show("A default backup directory has not been set. Please select one now.", "Set Backup Directory", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // A null result from the prompt means no directory was chosen, and the backup is
                // abandoned.
                if (BackupManager.PromptAndSetBackupDirectory(AppServices.Default.Configuration, AppServices.Default.Notifications) == null)
                    return;
                // The value is read again because the prompt stores the chosen directory in the
                // configuration rather than returning it to this code.
                backupDir = AppServices.Default.Configuration.GetConfigValue("BackupDirectory") ?? string.Empty;
            }

            // Yes keeps the default directory, No opens a folder picker, and Cancel stops the
            // backup.
            var choice = MessageBox.Show(
                $"Backup will be created in:\n{backupDir}\n\nDo you want to proceed with this location?",
                "Confirm Backup Location",
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question);

            if (choice == DialogResult.Cancel) return;

            // The local time stamp runs from year down to second, so names sort by time, and only
            // two backups made within the same second would share a name.
            string backupName = $"manual-backup_{DateTime.Now:yyyy-MM-dd_HH-mm-ss}.zip";
            string chosenDir = backupDir;

            if (choice == DialogResult.No)
            {
                using (var folderDialog = new FolderBrowserDialog { Description = "Select a location for this manual backup." })
                {
                    // Cancelling the folder picker abandons the backup entirely instead of falling
                    // back to the default directory.
                    if (folderDialog.ShowDialog() == DialogResult.OK)
                    {
                        chosenDir = folderDialog.SelectedPath;
                        if (MessageBox.Show("Make this the new default backup directory?", "Update Default?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The new default is written to the configuration, and SaveBackup is
                            // called only when the user agrees to the change.
                            AppServices.Default.Configuration.SetConfigValue("BackupDirectory", chosenDir);
                            SettingsBackupService.SaveBackup();
                        }
                    }
                    else return;
                }
            }

            // Success is reported only when CreateBackup returns true; any failure message is left
            // to the services passed in.
            if (BackupManager.CreateBackup(chosenDir, backupName, AppServices.Default.Database, AppServices.Default.Notifications, AppServices.Default.Logger))
                MessageBox.Show($"Manual backup created successfully in:\n{chosenDir}", "Backup Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                // Only .zip files are offered for restore.
                openFileDialog.Filter = "Snooker POS Backup (*.zip)|*.zip";
                openFileDialog.Title = "Select Backup File to Restore";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Only an explicit No stops the restore; closing this warning counts as No,
                    // because a Yes/No box closed by the user returns No.
                    if (MessageBox.Show("WARNING: This will close the application and completely overwrite all current data with the data from the backup file.\n\nThis action cannot be undone. Are you absolutely sure you want to continue?", "Confirm Data Restore", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        return;

                    // The null-forgiving operator assumes the default database path always has a
                    // parent directory.
                    string dbDirectory = Path.GetDirectoryName(DatabaseService.GetDefaultDatabasePath())!;
                    try
                    {
                        // Creating the directory first lets the extraction succeed even when the
                        // database folder was removed.
                        Directory.CreateDirectory(dbDirectory);

                        // Explicitly close all ADO.NET connection pools to release
                        // the SQLite file handles before the extraction process runs.
                        DatabaseService.CloseAllConnections();

                        // Give the OS a moment to release the file handles
                        System.GC.Collect();
                        // WaitForPendingFinalizers blocks until finalizers queued by the
                        // collection have run, so connection objects that are only finalized
                        // release their file handles before the files are overwritten.
                        System.GC.WaitForPendingFinalizers();

                        // The third argument lets the archive's files overwrite existing ones; the
                        // async extraction is waited on synchronously, so the UI thread blocks
                        // until it finishes.
                        System.IO.Compression.ZipFile.ExtractToDirectoryAsync(openFileDialog.FileName, dbDirectory, true).GetAwaiter().GetResult();
                        MessageBox.Show("Restore successful! The application will now close. Please restart it to load the restored data.", "Restore Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // The application exits after a successful restore so that the restored
                        // files are loaded from scratch on the next start.
                        Application.Exit();
                    }
                    catch (Exception ex)
                    {
                        // On failure the application keeps running, even though its connections
                        // were closed above.
                        MessageBox.Show($"Restore failed. The backup file may be corrupt or invalid.\n\nError: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void btnUpgradeToPro_Click(object sender, EventArgs e)
        {
            // Uses the configurable portal URL stored in the application settings
            string pricingUrl = Settings.Default.PortalURL + "#pricing";

            try
            {
                UrlUtilities.OpenUrlSecurely(pricingUrl);
            }
            catch (Win32Exception ex)
            {
                // Only a Win32Exception with this exact ErrorCode is shown to the user; one with
                // any other code is caught and dropped without a message.
                if (ex.ErrorCode == -2147467259)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            catch (Exception ex)
            {
                // Any other exception from opening the page is shown with its own message.
                MessageBox.Show(ex.Message);
            }
        }
        // Explicit Adapters for Shared Interfaces

        #region ITableSettingsView
        void ITableSettingsView.Notify(string title, string message, NotificationType type)
        {
            // Each of the four view interfaces maps NotificationType to an icon the same way:
            // Warning and Error get matching icons, and every other value, including ones added
            // later, shows as Information.
            MessageBoxIcon icon = type switch
            {
                NotificationType.Warning => MessageBoxIcon.Warning,
                NotificationType.Error => MessageBoxIcon.Error,
                _ => MessageBoxIcon.Information
            };
            MessageBox.Show(message, title, MessageBoxButtons.OK, icon);
        }

        bool ITableSettingsView.ConfirmRemoveDespiteReservations(string tableName)
        {
            // Returns true only for Yes; closing the box counts as No, so the controller treats it
            // as declined.
            return MessageBox.Show($"Table '{tableName}' has future reservations. Removing it will affect these bookings.\n\nAre you sure you want to proceed?", "Future Reservations Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        bool ITableSettingsView.ConfirmPermanentDelete(string tableName)
        {
            // Shown when the table has no sessions or match records, and returns true only for
            // Yes.
            return MessageBox.Show(
                $"Table '{tableName}' has no history (no sessions or match records).\n\n" +
                $"Do you want to permanently delete it? This will immediately free up the name '{tableName}'.",
                "Confirm Permanent Delete",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes;
        }

        bool ITableSettingsView.ConfirmArchive(string tableName)
        {
            // The archive suffix in this message is only text for the user; the renaming itself is
            // left to the controller.
            return MessageBox.Show(
                $"Table '{tableName}' has past history and cannot be permanently deleted.\n\n" +
                $"Do you want to ARCHIVE it? It will be renamed to '{tableName}_Archived...' to free up the original name.",
                "Confirm Archive",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes;
        }
        #endregion

        #region IMemberSettingsView
        void IMemberSettingsView.Notify(string title, string message, NotificationType type)
        {
            MessageBoxIcon icon = type switch
            {
                NotificationType.Warning => MessageBoxIcon.Warning,
                NotificationType.Error => MessageBoxIcon.Error,
                _ => MessageBoxIcon.Information
            };
            MessageBox.Show(message, title, MessageBoxButtons.OK, icon);
        }

        bool IMemberSettingsView.PromptAndOpenCreditManagement(string memberName, decimal balance)
        {
            // The balance is shown with two decimals, so 12.5 appears as "12.50".
            if (MessageBox.Show($"'{memberName}' has an outstanding credit balance of {balance:0.00} and cannot be removed.\n\nOpen Credit Management to settle the balance first?", "Outstanding Balance", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                // The credit management form is opened modally for the named member, with this
                // form as its owner.
                using (Accounts_CreditManagement form = new Accounts_CreditManagement(memberName, AppServices.Default))
                {
                    form.ShowDialog(this);
                    // True means the credit form was opened and closed, not that the balance was
                    // settled; false means the user declined.
                    return true;
                }
            }
            return false;
        }

        bool IMemberSettingsView.ConfirmPermanentDelete(string memberName)
        {
            // Shown for a member with no history, and returns true only for Yes.
            return MessageBox.Show($"Member '{memberName}' has no history.\n\nPermanently delete? This frees up the name immediately.", "Confirm Permanent Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        bool IMemberSettingsView.ConfirmArchive(string memberName)
        {
            // Shown for a member with past history, and returns true only for Yes.
            return MessageBox.Show($"Member '{memberName}' has past history and cannot be permanently deleted.\n\nARCHIVE instead? Their name will be freed for reuse.", "Confirm Archive", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
        #endregion

        #region ICanteenSettingsView
        void ICanteenSettingsView.Notify(string title, string message, NotificationType type)
        {
            MessageBoxIcon icon = type switch { NotificationType.Warning => MessageBoxIcon.Warning, NotificationType.Error => MessageBoxIcon.Error, _ => MessageBoxIcon.Information };
            MessageBox.Show(message, title, MessageBoxButtons.OK, icon);
        }

        bool ICanteenSettingsView.ConfirmRemove(string itemName)
        {
            // The only removal confirmation the canteen controller gets from this form; it returns
            // true only for Yes.
            return MessageBox.Show($"Are you sure you want to remove '{itemName}'?", "Confirm Removal", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
        #endregion
        #region IUserSettingsView
        void IUserSettingsView.Notify(string title, string message, NotificationType type)
        {
            MessageBoxIcon icon = type switch
            {
                NotificationType.Warning => MessageBoxIcon.Warning,
                NotificationType.Error => MessageBoxIcon.Error,
                _ => MessageBoxIcon.Information
            };
            MessageBox.Show(message, title, MessageBoxButtons.OK, icon);
        }

        bool IUserSettingsView.ConfirmDelete(string username)
        {
            // Returns true only for Yes; the deletion itself is left to the user controller.
            return MessageBox.Show($"Are you sure you want to delete the user '{username}'?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose call, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

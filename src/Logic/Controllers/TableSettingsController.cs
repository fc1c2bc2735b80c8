using Snooker_Manager_POS.Logic.Helper;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Controllers;

/// <summary>
/// Add/edit/remove tables on the Table Settings page.
/// The form edits the tables collection, but persistence goes through
/// this controller first and the form mutates the collection only once the controller returns Success.
/// </summary>
public sealed class TableSettingsController
{
    private readonly ITableRepository _tables;

    public TableSettingsController(ITableRepository tables)
    {
        _tables = tables ?? throw new ArgumentNullException(nameof(tables));
    }

    /// <summary>
    /// Add a new table or update the selected table. Pass <paramref name="selectedTable" /> when editing
    /// in place; passing null triggers add mode. <paramref name="rawName"/> is the typed name and may include
    /// surrounding whitespace (trimmed before validation). The category and special-table flag are typed by the form
    /// and passed in here.
    /// </summary>
    /// <returns>Whether the table was added, updated, or nothing changed (validation failure or DB error was reported through <paramref name="view"/>).</returns>
    public TableSettingsOutcome AddOrUpdateTable(
        string? rawName,
        bool isSpecial,
        TableGameCategory category,
        SnookerTable? selectedTable,
        ITableSettingsView view)
    {
        if (view is null) throw new ArgumentNullException(nameof(view));

        // A null name becomes empty and fails the emptiness check below rather than throwing.
        string newName = rawName?.Trim() ?? string.Empty;

        if (string.IsNullOrWhiteSpace(newName))
        {
            view.Notify("Invalid Table Name", "Table name cannot be empty.", NotificationType.Warning);
            return TableSettingsOutcome.NoChange;
        }

        if (!InputValidators.IsAlphaAndSpaces(newName))
        {
            view.Notify("Invalid Table Name", "Table name may only contain letters and spaces.", NotificationType.Warning);
            return TableSettingsOutcome.NoChange;
        }

        // Check for duplicate at the DB level. Excludes the
        // table being edited so editing one's own name is allowed.
        SnookerTable? existingRecord = _tables.GetByExactName(newName);
        // In add mode, selectedTable is null and is compared as id 0, so any existing record with
        // that name counts as a duplicate. This includes archived tables, so a new table cannot
        // reuse an archived table's name.
        if (existingRecord is not null && existingRecord.Id != (selectedTable?.Id ?? 0))
        {
            string archivedTag = existingRecord.IsArchived == 1 ? " (Archived)" : string.Empty;
            view.Notify("Duplicate Name",
                $"A table with this name already exists{archivedTag}. Please use a unique name.",
                NotificationType.Warning);
            return TableSettingsOutcome.NoChange;
        }

        try
        {
            if (selectedTable is not null)
            {
                // The selected table is changed before Update runs. If Update throws, the
                // in-memory object keeps the new values even though NoChange is returned.
                selectedTable.Name = newName;
                selectedTable.IsSpecial = isSpecial;
                selectedTable.GameCategory = category;
                _tables.Update(selectedTable, transaction: null);

                view.Notify("Success", $"Table '{newName}' updated successfully.", NotificationType.Information);
                return TableSettingsOutcome.TableUpdated;
            }

            var newTable = new SnookerTable
            {
                Name = newName,
                IsSpecial = isSpecial,
                GameCategory = category,
                ActiveSessions = new List<PlayerSession>(),
                CompletedSessions = new List<PlayerSession>()
            };
            // The new table starts with empty session lists so later code can read ActiveSessions
            // without checking for null.
            _tables.Insert(newTable, transaction: null);

            view.Notify("Success", $"Table '{newName}' added successfully.", NotificationType.Information);
            return TableSettingsOutcome.TableAdded;
        }
        catch (Exception ex)
        {
            view.Notify("Database Error", $"Could not save table: {ex.Message}", NotificationType.Error);
            return TableSettingsOutcome.NoChange;
        }
    }

    /// <summary>
    /// Remove the selected table: deleted permanently when it has no history, archived otherwise.
    /// </summary>
    public TableSettingsOutcome RemoveTable(SnookerTable? selectedTable, ITableSettingsView view)
    {
        if (view is null) throw new ArgumentNullException(nameof(view));

        if (selectedTable is null)
        {
            view.Notify("Selection Needed", "Please select a table to remove.", NotificationType.Information);
            return TableSettingsOutcome.NoChange;
        }

        // A null ActiveSessions list counts as no active sessions, so removal goes ahead.
        if (selectedTable.ActiveSessions is not null && selectedTable.ActiveSessions.Count > 0)
        {
            view.Notify("Action Denied", "Cannot remove a table that has active player sessions.", NotificationType.Warning);
            return TableSettingsOutcome.NoChange;
        }

        // The reservation check uses the table name, while the history check below uses the id.
        if (_tables.HasFutureReservations(selectedTable.Name)
            && !view.ConfirmRemoveDespiteReservations(selectedTable.Name))
        {
            return TableSettingsOutcome.NoChange;
        }

        // A table with no history is deleted permanently. A table with history is archived
        // instead, so its past records keep a table to point to. Each path asks for its own
        // confirmation.
        if (!_tables.HasHistory(selectedTable.Id))
        {
            if (!view.ConfirmPermanentDelete(selectedTable.Name))
            {
                return TableSettingsOutcome.NoChange;
            }
            _tables.Delete(selectedTable.Id, transaction: null);
            view.Notify("Deleted", $"Table '{selectedTable.Name}' has been permanently deleted.", NotificationType.Information);
        }
        else
        {
            if (!view.ConfirmArchive(selectedTable.Name))
            {
                return TableSettingsOutcome.NoChange;
            }
            _tables.Archive(selectedTable.Id, transaction: null);
            view.Notify("Archived", $"Table '{selectedTable.Name}' has been archived and renamed.", NotificationType.Information);
        }

        return TableSettingsOutcome.TableRemoved;
    }
}

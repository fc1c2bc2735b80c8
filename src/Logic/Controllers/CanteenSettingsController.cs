using System;
using Snooker_Manager_POS.Logic.Helper;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Controllers;

/// <summary>
/// Presentation-free flow for adding, updating, and removing canteen catalog items.
/// No WinForms/UserControl dependencies - all database access through ICanteenRepository.
/// </summary>
public sealed class CanteenSettingsController
{
    private readonly ICanteenRepository _canteen;

    public CanteenSettingsController(ICanteenRepository canteen)
    {
        _canteen = canteen ?? throw new ArgumentNullException(nameof(canteen));
    }

    /// <summary>
    /// Adds a new canteen item or updates an existing one.
    /// Validates name is not empty, passes the name pattern check, and doesn't duplicate an existing name.
    /// Validates that sale price is greater than cost price.
    /// </summary>
    public CanteenSettingsOutcome AddOrUpdateItem(
        string rawName,
        decimal salePrice,
        decimal purchasePrice,
        int lowStockThreshold,
        CanteenItem? selectedItem,
        ICanteenSettingsView view)
    {
        ArgumentNullException.ThrowIfNull(view);

        // A null name becomes empty and is then rejected by the blank check below, rather than
        // throwing.
        var itemName = rawName?.Trim() ?? string.Empty;

        if (string.IsNullOrWhiteSpace(itemName))
        {
            view.Notify("Input Error", "Item name cannot be empty.", NotificationType.Warning);
            return CanteenSettingsOutcome.NoChange;
        }

        // The shown message lists digits, hyphens and parentheses, but acceptance depends only on
        // this validator.
        if (!InputValidators.IsAlphaAndSpaces(itemName))
        {
            view.Notify("Invalid Item Name",
                "Item name may only contain letters, digits, hyphens, parentheses and spaces (no quotes).",
                NotificationType.Warning);
            return CanteenSettingsOutcome.NoChange;
        }

        var existingByName = _canteen.GetItemByName(itemName);
        // An unchanged name finds the item being edited itself, which must not count as a
        // duplicate.
        var isUpdatingSameItem = selectedItem is not null && (existingByName is null || selectedItem.Id == existingByName.Id);

        // When a selected item is renamed to a name nobody uses, existingByName is null, so the
        // selected item is updated under its new name.
        if (existingByName is not null && !isUpdatingSameItem)
        {
            view.Notify("Duplicate Name",
                "An item with this name already exists. Use a different name or select the existing item to update it.",
                NotificationType.Error);
            return CanteenSettingsOutcome.NoChange;
        }

        // Validate sale price > purchase price
        if (salePrice <= purchasePrice)
        {
            view.Notify("Invalid Pricing",
                "Sale price must be greater than cost price.",
                NotificationType.Warning);
            return CanteenSettingsOutcome.NoChange;
        }

        try
        {
            if (isUpdatingSameItem)
            {
                selectedItem!.Name = itemName;
                selectedItem.SalePrice = salePrice;
                // StockQuantity is read-only on edit — kept exactly as-is
                selectedItem.StockQuantity = existingByName?.StockQuantity ?? selectedItem.StockQuantity;
                selectedItem.LowStockThreshold = lowStockThreshold;
                _canteen.UpdateItem(selectedItem);

                view.Notify("Item Updated", $"'{itemName}' has been updated successfully.", NotificationType.Information);
                return CanteenSettingsOutcome.ItemUpdated;
            }

            // New items start with no stock; stock arrives through recorded purchases.
            var newItem = new CanteenItem
            {
                Name = itemName,
                PurchasePrice = purchasePrice,
                SalePrice = salePrice,
                StockQuantity = 0,
                LowStockThreshold = lowStockThreshold,
            };

            _canteen.InsertItem(newItem);

            return CanteenSettingsOutcome.ItemAdded;
        }
        catch (Exception ex)
        {
            // Save failures become a notification and NoChange, so the caller never sees the
            // exception.
            view.Notify("Database Error", $"Error saving item: {ex.Message}", NotificationType.Error);
            return CanteenSettingsOutcome.NoChange;
        }
    }

    /// <summary>
    /// Removes a canteen item after view confirms.
    /// </summary>
    public CanteenSettingsOutcome RemoveItem(CanteenItem? item, ICanteenSettingsView view)
    {
        ArgumentNullException.ThrowIfNull(view);

        if (item is null)
        {
            view.Notify("Selection Needed", "Please select a canteen item to remove.", NotificationType.Information);
            return CanteenSettingsOutcome.NoChange;
        }

        // Nothing is deleted unless the view confirms; a null name is shown as empty.
        if (!view.ConfirmRemove(item.Name ?? ""))
        {
            return CanteenSettingsOutcome.NoChange;
        }

        try
        {
            _canteen.DeleteItem(item.Id);
            return CanteenSettingsOutcome.ItemRemoved;
        }
        catch (Exception ex)
        {
            view.Notify("Database Error", $"Error removing item: {ex.Message}", NotificationType.Error);
            return CanteenSettingsOutcome.NoChange;
        }
    }
}

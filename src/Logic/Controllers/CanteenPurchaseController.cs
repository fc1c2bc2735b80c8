using System;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Controllers;

/// <summary>
/// Presentation-free flow for recording new stock purchases and updating item cost price.
/// Calculates new purchase price (cost) based on selected cost method, validates against current sale price,
/// and persists updated stock.
/// No WinForms/UserControl dependencies - all database access through ICanteenRepository.
/// </summary>
public sealed class CanteenPurchaseController
{
    private readonly ICanteenRepository _canteen;

    public CanteenPurchaseController(ICanteenRepository canteen)
    {
        _canteen = canteen ?? throw new ArgumentNullException(nameof(canteen));
    }

    /// <summary>
    /// Records a new stock purchase, calculates updated cost price using selected method,
    /// and updates item stock. Validates that new purchase price is less than current sale price.
    /// </summary>
    /// <param name="itemId">ID of the canteen item being purchased.</param>
    /// <param name="purchasePrice">Cost price per unit for this purchase.</param>
    /// <param name="quantity">Number of units purchased.</param>
    /// <param name="costMethod">Cost calculation method (weighted average, last purchase, or manual override).</param>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if quantity or purchase price are invalid.</exception>
    /// <exception cref="InvalidOperationException">Thrown if item not found or new price is not less than sale price.</exception>
    public void RecordPurchase(int itemId, decimal purchasePrice, int quantity, CanteenPurchaseCostMethod costMethod)
    {
        // Quantity must be positive, so the stock total below only grows and the weighted-average
        // divisor stays above the old stock.
        if (quantity <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(quantity), "Purchase quantity must be greater than zero.");
        }

        if (purchasePrice <= 0m)
        {
            throw new ArgumentOutOfRangeException(nameof(purchasePrice), "Purchase price must be greater than zero.");
        }

        // The stored item is read fresh, so its current stock and cost feed the new cost rather
        // than any copy held by the caller.
        var item = _canteen.GetItemById(itemId)
                   ?? throw new InvalidOperationException("Selected canteen item does not exist.");

        // Calculate new purchase price (cost)
        var newPurchasePrice = CalculateNewPurchasePrice(item.StockQuantity, item.PurchasePrice, purchasePrice, quantity, costMethod);

        // Validate that new purchase price is less than current sale price
        if (item.SalePrice <= 0m)
        {
            // A sale price of zero or less gives no ceiling to test the new cost against, so the
            // purchase is refused before anything is saved.
            throw new InvalidOperationException("Item sale price is not set or invalid.");
        }

        // The check runs on the derived cost, not the entered price. For example, 10 units at 50
        // plus 10 at 130 averages 90, which passes a sale price of 100 even though 130 alone would
        // not.
        if (newPurchasePrice >= item.SalePrice)
        {
            throw new InvalidOperationException("Calculated purchase price must be less than sale price.");
        }

        // Update item with new purchase price (cost) and new stock quantity
        item.PurchasePrice = newPurchasePrice;
        // checked makes an int overflow of the stock total throw before the update, rather than
        // wrapping to a negative count.
        item.StockQuantity = checked(item.StockQuantity + quantity);
        // Cost and stock go out in one update, so a rejected purchase above changes neither.
        _canteen.UpdateItem(item);
    }

    /// <summary>
    /// Calculates the new purchase price (cost) based on the selected cost method.
    /// </summary>
    private static decimal CalculateNewPurchasePrice(
        int currentStock,
        decimal currentPurchasePrice,
        decimal newPurchasePrice,
        int additionalQuantity,
        CanteenPurchaseCostMethod costMethod)
    {
        // Last purchase and manual override give the same result here; only weighted average looks
        // at existing stock.
        return costMethod switch
        {
            // Weighted Average Cost: ((oldQty × oldPrice) + (addedQty × newPrice)) / (oldQty + addedQty)
            CanteenPurchaseCostMethod.WeightedAverageCost =>
                CalculateWeightedAverageCost(currentStock, currentPurchasePrice, newPurchasePrice, additionalQuantity),

            // Last Purchase Cost: Use new purchase price directly
            CanteenPurchaseCostMethod.LastPurchaseCost =>
                newPurchasePrice,

            // Manual Override: Use new purchase price directly
            CanteenPurchaseCostMethod.ManualOverride =>
                newPurchasePrice,

            _ => throw new ArgumentOutOfRangeException(nameof(costMethod), costMethod, "Unknown cost method.")
        };
    }

    /// <summary>
    /// Calculates weighted average cost when adding stock to existing inventory.
    /// Formula: ((oldQty × oldPrice) + (addedQty × newPrice)) / (oldQty + addedQty)
    /// </summary>
    private static decimal CalculateWeightedAverageCost(
        int currentStock,
        decimal currentPurchasePrice,
        decimal newPurchasePrice,
        int additionalQuantity)
    {
        var totalNewQuantity = checked(currentStock + additionalQuantity);
        
        // With zero or negative existing stock there is no meaningful old cost to blend, so the
        // new price is used as is.
        if (currentStock <= 0)
        {
            return newPurchasePrice;
        }

        // ((oldQty × oldPrice) + (addedQty × newPrice)) / (oldQty + addedQty)
        var oldTotalCost = (decimal)currentStock * currentPurchasePrice;
        // Casting to decimal before multiplying keeps the products in decimal, avoiding int
        // overflow and rounding.
        var newTotalCost = (decimal)additionalQuantity * newPurchasePrice;
        var totalCost = oldTotalCost + newTotalCost;

        // Example: 4 units at 2.00 plus 6 at 3.00 gives 8 + 18 = 26 over 10 units, so 2.60.
        return totalCost / totalNewQuantity;
    }
}

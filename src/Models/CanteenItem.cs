/*
 * A canteen stock item with purchase and sale prices, a stock count and a low-stock threshold,
 * plus a text form used when the item is shown in lists.
 */
using Newtonsoft.Json;

namespace Snooker_Manager_POS.Models;

public class CanteenItem
{
    public int Id { get; set; }
    public required string Name { get; set; }
    public decimal PurchasePrice { get; set; }

    // SalePrice backs the Price property.
    public decimal SalePrice { 
        get; 
        set; 
    }

    public int StockQuantity { get; set; }
    public int LowStockThreshold { get; set; } = 5;

    public static string? SelectedPlayerName { get; set; }

    /// <summary>
    /// Price is an alias for SalePrice, so writing either one changes both.
    /// </summary>
    public decimal Price 
    { 
        get => SalePrice; 
        set => SalePrice = value; 
    }

    public CanteenItem()
    {
        this.SalePrice = SalePrice;
    }

    [JsonIgnore]
    public string DisplayString => $"{Name} - {SalePrice:0.00} ({StockQuantity})";

    public override string ToString()
    {
        return DisplayString;
    }
}

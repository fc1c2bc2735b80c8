/*
 * One line in a canteen cart, with its own name, price and quantity, optionally pointing back to
 * the stocked item it came from.
 */
using System;

namespace Snooker_Manager_POS.Models;

public class CartItem
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public string Name { get; set; }
    public decimal Price { get; set; }
    public int Quantity { get; set; }
    public CanteenItem? OriginalItem { get; set; }
    public decimal CanteenDiscount { get; set; } = 0.0m;
}

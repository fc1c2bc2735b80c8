using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Pure canteen stock calculation logic with no UI or database dependencies.
    /// </summary>
    public static class CanteenStockCalculator
    {
        /// <summary>
        /// Calculate the effective available stock by subtracting the difference
        /// between the cart quantity and original held-bill quantity from the master stock.
        /// </summary>
        /// <param name="masterStock">Total stock currently in the canteen inventory.</param>
        /// <param name="quantityInCart">Number of this item reserved in the current cart (including held bill extras).</param>
        /// <param name="originalQuantity">Original quantity from the held bill (0 if no held bill).</param>
        /// <returns>Effective available stock; the result is not clamped and may be negative.</returns>
        public static int EffectiveAvailableStock(int masterStock, int quantityInCart, int originalQuantity)
        {
            // Only the quantity added beyond the held bill counts against stock, since the
            // original held quantity is assumed already deducted.
            int heldExtraInCart = checked(quantityInCart - originalQuantity);
            // Example: stock 10, cart 5, held 3 gives 10 - 2 = 8; removing items from a held bill
            // raises the result above master stock.
            return checked(masterStock - heldExtraInCart);
        }
    }
}

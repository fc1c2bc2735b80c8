using System;
using System.Collections.Generic;
using System.Linq;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Manages canteen-only sale history. All operations use the held-bill repository.
    /// </summary>
    public static class CanteenHistoryManager
    {
        /// <summary>
        /// Record a completed canteen-only sale to the history using the held-bill repository.
        /// </summary>
        /// <param name="cart">The canteen cart items.</param>
        /// <param name="customerName">Customer name for the sale.</param>
        /// <param name="totalBill">Total bill amount before discounts.</param>
        /// <param name="amountPaid">Amount received from customer.</param>
        /// <param name="discountApplied">Net discount after credit.</param>
        /// <param name="canteen">Held-bill repository for persisting the sale.</param>
        public static void AddCanteenSale(
            List<CartItem> cart,
            string customerName,
            decimal totalBill,
            decimal amountPaid,
            decimal discountApplied,
            ICanteenRepository canteen)
        {
            // The stored TotalBill is already net of the discount, e.g. 500 with a 50 discount is
            // stored as 450.
            HeldCanteenBill record = new HeldCanteenBill
            {
                Timestamp = DateTime.Now,
                CustomerName = customerName,
                TotalBill = totalBill - discountApplied,
                Discount = discountApplied,
                AmountPaid = amountPaid,
                Items = cart
            };

            canteen.InsertHeldBill(record);
        }
    }
}

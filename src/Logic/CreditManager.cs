using System;
using System.Linq;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Static utility class for managing member credit and balance transactions.
    /// </summary>
    public static class CreditManager
    {
        /// <summary>
        /// Add a transaction to a member's ledger and update their balance.
        /// </summary>
        /// <param name="member">Target member to process the transaction for.</param>
        /// <param name="amount">Transaction amount (must be positive).</param>
        /// <param name="type">Transaction type; <see cref="TransactionType.Credit"/> lowers the balance, all other types raise it.</param>
        /// <param name="description">Human-readable description for the ledger entry.</param>
        /// <returns>The created <see cref="Transaction"/> object, or <c>null</c> if amount is invalid or member is <c>null</c>.</returns>
        public static Transaction? AddTransactionToMember(Member member, decimal amount, TransactionType type, string description)
        {
            // Zero or negative amounts are rejected; the sign of the balance change comes only
            // from the type.
            if (member == null || amount <= 0) return null;

            Transaction newTransaction = new Transaction
            {
                MemberId = member.Id,
                Type = type,
                Amount = amount,
                Description = description
            };

            // Credit makes the balance more negative, so a negative balance means money owed by
            // the member.
            if (type == TransactionType.Credit)
            {
                member.Balance -= amount;
                return newTransaction;
            }

            // Payment, WaiveOff and any other type raise the balance toward or above zero.
            member.Balance += amount;
            return newTransaction;
        }

        /// <summary>
        /// Convenience wrapper that records credit usage by a member against their balance.
        /// </summary>
        /// <param name="member">Member using credit.</param>
        /// <param name="amount">Credit amount to record.</param>
        /// <param name="description">Charge description for the ledger.</param>
        /// <returns>The created <see cref="Transaction"/> object, or <c>null</c> if inputs are invalid.</returns>
        public static Transaction? AddCreditToMember(Member member, decimal amount, string description)
        {
            return AddTransactionToMember(member, amount, TransactionType.Credit, description);
        }

        /// <summary>
        /// Convenience wrapper that records a payment received from a member.
        /// </summary>
        /// <param name="member">Member making the payment.</param>
        /// <param name="amount">Payment amount to record.</param>
        /// <param name="description">Payment description for the ledger.</param>
        /// <returns>The created <see cref="Transaction"/> object, or <c>null</c> if inputs are invalid.</returns>
        public static Transaction? AddPaymentFromMember(Member member, decimal amount, string description)
        {
            return AddTransactionToMember(member, amount, TransactionType.Payment, description);
        }

        /// <summary>
        /// Waive or write off outstanding credit balance for a member by posting a write-off transaction
        /// that moves their negative balance toward zero.
        /// </summary>
        /// <param name="member">Member whose balance is being waived off.</param>
        /// <param name="amount">Amount to waive off (must be positive and not exceed their outstanding balance).</param>
        /// <param name="reason">Reason for the write-off (appended to the transaction description).</param>
        /// <returns>The created <see cref="Transaction"/> object, or <c>null</c> if inputs are invalid or exceed outstanding balance.</returns>
        public static Transaction? WaiveCreditBalance(Member member, decimal amount, string reason)
        {
            if (member == null || amount <= 0) return null;

            // Only a negative balance (credit owed) can be written off
            if (member.Balance >= 0)
            {
                // No credit balance to waive
                return null;
            }

            decimal outstandingAmount = Math.Abs(member.Balance);
            // Caps the waiver at the debt, so the balance can reach zero but never go positive;
            // e.g. balance -200 allows waivers up to 200.
            if (amount > outstandingAmount) return null; // Prevent over-waiver

            return AddTransactionToMember(
                member,
                amount,
                TransactionType.WaiveOff,
                "Credit Write-Off: " + reason
            );
        }
    }
}

using System;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.ViewModels
{
    public class TransactionViewModel
    {
        private readonly Transaction _transaction;

        public TransactionViewModel(Transaction transaction)
        {
            _transaction = transaction;
        }

        /// <summary>
        /// The "g" format gives short date and time in the current culture.
        /// </summary>
        public string Date => _transaction.Timestamp.ToString("g");
        /// <summary>
        /// WaiveOff is shown as "Write-Off". Every other type shows its enum name.
        /// </summary>
        public string Type => _transaction.TransactionType == TransactionType.WaiveOff ? "Write-Off" : _transaction.TransactionType.ToString();
        public decimal Amount => _transaction.Amount;
        public string Description => _transaction.Description;
    }
}

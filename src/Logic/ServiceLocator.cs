/*
 * Declares shared enums and service contracts: notification severity, the kinds of due reservation
 * actions, the reasons a session ends, a message-display service, and a database service for
 * setup, backup and canteen item links.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Snooker_Manager_POS.Models;
using Snooker_Manager_POS.Logic.Repositories;

namespace Snooker_Manager_POS.Logic
{
    public enum NotificationType
    {
        Information,
        Warning,
        Error
    }

    public enum DueActionType
    {
        HoldExpiredNoShowCandidate,
        UpcomingBookingAlert
    }

    public enum EndReason
    {
        EndAllOnTable,
        EndInPlace,
        Move
    }

    public interface INotificationService
    {
        void ShowMessage(string message, string title, NotificationType type);
    }

    public interface IDatabaseService
    {
        IDbConnection GetConnection();
        void InitializeDatabase();
        void BackupDatabase(string destinationPath);
        /// <summary>
        /// Session canteen items take an int item id, while held-bill items take string ids.
        /// </summary>
        void InsertPlayerSessionCanteenItem(string playerSessionId, int canteenItemId, int quantity);
        void InsertHeldCanteenBillItem(string heldCanteenBillId, string canteenItemId, int quantity);
        List<StandaloneCanteenSale> GetAllStandaloneCanteenSales(IDbTransaction transaction = null);
        void InsertStandaloneCanteenSale(StandaloneCanteenSale sale, IDbTransaction transaction = null);
        /// <summary>
        /// Three overloads differ only in id types, so a call with int arguments resolves to the
        /// int form and one with strings to the string form.
        /// </summary>
        void InsertStandaloneCanteenSaleItem(object saleItem);
        void InsertStandaloneCanteenSaleItem(string saleId, string itemId, int quantity);
        void InsertStandaloneCanteenSaleItem(int saleId, int canteenItemId, int quantity);
    }
}

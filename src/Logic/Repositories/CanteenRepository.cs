/*
 * Stores canteen stock items and canteen sales through Dapper on connections from the injected
 * factory. Held bills and standalone sales share one CanteenSales table and are told apart by the
 * Type and Status columns ('held'/'held' versus 'standalone'/'completed'). Their cart items are
 * kept as a JSON array in ItemsJson, and their dates are kept as round-trip "o" strings. With a
 * transaction, a write runs on the transaction's connection and leaves it open for the caller;
 * without one, a fresh connection is opened and disposed around the single command. Reads always
 * use their own connection, and inserts of sales and bills write the new row id back onto the
 * passed object.
 */
using Dapper;
using Snooker_Manager_POS.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;

namespace Snooker_Manager_POS.Logic.Repositories
{
    public sealed class CanteenRepository : ICanteenRepository
    {
        /// <summary>
        /// This shared select list aliases the Price and Stock columns to the SalePrice and
        /// StockQuantity properties so Dapper can map rows onto CanteenItem. The insert and update
        /// SQL bind those properties back to the same columns.
        /// </summary>
        private const string Cols = "Id, Name, Price as SalePrice, PurchasePrice, Stock as StockQuantity, LowStockThreshold";
        private readonly Func<IDbConnection> _connectionFactory;

        public CanteenRepository(Func<IDbConnection> connectionFactory)
        {
            _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
        }

        public void InsertItem(CanteenItem item, IDbTransaction? transaction = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            // Items must sell above cost, so equal prices are rejected too: a sale price of 10.00
            // against a purchase price of 10.00 throws before any connection is made.
            if (item.SalePrice <= item.PurchasePrice) throw new ArgumentException("Sale price must be greater than purchase price.", nameof(item));
            var connection = transaction?.Connection ?? _connectionFactory();
            const string sql = "INSERT INTO CanteenItems (Name, Price, PurchasePrice, Stock, LowStockThreshold) " +
                               "VALUES (@Name, @SalePrice, @PurchasePrice, @StockQuantity, @LowStockThreshold);";
            // Without a transaction, the using declaration disposes the factory connection when
            // this block ends. With one, the transaction's connection is only borrowed and must
            // stay open for the caller's commit.
            if (transaction is null)
            {
                using var conn = connection;
                conn.Open();
                conn.Execute(sql, item);
            }
            else
            {
                connection.Execute(sql, item, transaction);
            }
        }

        public CanteenItem? GetItemByName(string name)
        {
            using var connection = _connectionFactory();
            connection.Open();
            // Returns null when no row has that name. If several rows share the name, whichever
            // row the database yields first is returned.
            return connection.QueryFirstOrDefault<CanteenItem>(
                $"SELECT {Cols} FROM CanteenItems WHERE Name = @Name;", new { Name = name });
        }

        public CanteenItem? GetItemById(int id)
        {
            using var connection = _connectionFactory();
            connection.Open();
            return connection.QueryFirstOrDefault<CanteenItem>(
                $"SELECT {Cols} FROM CanteenItems WHERE Id = @Id;", new { Id = id });
        }

        public void UpdateItem(CanteenItem item, IDbTransaction? transaction = null)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (item.SalePrice <= item.PurchasePrice) throw new ArgumentException("Sale price must be greater than purchase price.", nameof(item));
            var connection = transaction?.Connection ?? _connectionFactory();
            const string sql = "UPDATE CanteenItems SET Name = @Name, Price = @SalePrice, PurchasePrice = @PurchasePrice, " +
                               "Stock = @StockQuantity, LowStockThreshold = @LowStockThreshold WHERE Id = @Id;";
            if (transaction is null)
            {
                using var conn = connection;
                conn.Open();
                conn.Execute(sql, item);
            }
            else
            {
                connection.Execute(sql, item, transaction);
            }
        }

        public void DeleteItem(int id, IDbTransaction? transaction = null)
        {
            // There is no existence check, so deleting an unknown id runs without error and
            // removes nothing.
            var connection = transaction?.Connection ?? _connectionFactory();
            const string sql = "DELETE FROM CanteenItems WHERE Id = @Id;";
            if (transaction is null)
            {
                using var conn = connection;
                conn.Open();
                conn.Execute(sql, new { Id = id });
            }
            else
            {
                connection.Execute(sql, new { Id = id }, transaction);
            }
        }

        public List<CanteenItem> GetAllItems()
        {
            using var connection = _connectionFactory();
            connection.Open();
            return connection.Query<CanteenItem>(
                "SELECT Id, Name, Price as SalePrice, PurchasePrice, Stock as StockQuantity, LowStockThreshold FROM CanteenItems;").ToList();
        }

        public List<CanteenItem> GetLowStockItems()
        {
            using var connection = _connectionFactory();
            connection.Open();
            // The comparison is inclusive: stock 5 with threshold 5 counts as low, while stock 6
            // does not.
            return connection.Query<CanteenItem>(
                "SELECT Id, Name, Price as SalePrice, PurchasePrice, Stock as StockQuantity, LowStockThreshold FROM CanteenItems WHERE Stock <= LowStockThreshold;").ToList();
        }

        // ==================== HELD BILLS ====================

        public void InsertHeldBill(HeldCanteenBill bill, IDbTransaction? transaction = null)
        {
            var connection = transaction?.Connection ?? _connectionFactory();
            // Type and Status are both written as 'held', which every held-bill query and the
            // update and delete filters require. last_insert_rowid() returns the new Id as a
            // 64-bit value within the same command. It is narrowed to int into bill.BillId so that
            // later UpdateHeldBill and DeleteHeldBill calls can target this row. A null Items list
            // is stored as an empty JSON array.
            const string sql = @"INSERT INTO CanteenSales (Type, Date, CustomerName, TotalAmount, ItemsJson, Status)
                                VALUES ('held', @Date, @CustomerName, @TotalAmount, @ItemsJson, 'held');
                                SELECT last_insert_rowid();";
            if (transaction is null)
            {
                using var conn = connection;
                conn.Open();
                bill.BillId = (int)conn.QuerySingle<long>(sql,
                    new
                    {
                        Date = bill.Timestamp.ToString("o"),
                        CustomerName = bill.CustomerName,
                        TotalAmount = bill.TotalBill,
                        ItemsJson = JsonConvert.SerializeObject(bill.Items ?? new List<CartItem>())
                    });
            }
            else
            {
                bill.BillId = (int)connection.QuerySingle<long>(sql,
                    new
                    {
                        Date = bill.Timestamp.ToString("o"),
                        CustomerName = bill.CustomerName,
                        TotalAmount = bill.TotalBill,
                        ItemsJson = JsonConvert.SerializeObject(bill.Items ?? new List<CartItem>())
                    }, transaction);
            }
        }

        public void UpdateHeldBill(HeldCanteenBill bill, IDbTransaction? transaction = null)
        {
            // A null bill is ignored without error.
            if (bill == null) return;
            var connection = transaction?.Connection ?? _connectionFactory();
            // The Type and Status filters mean only rows that are still held are changed. If the
            // id points at a standalone sale or a row whose status has moved on, nothing is
            // updated and no error is raised. TotalAmount is stored as given and is not recomputed
            // from Items.
            const string sql = @"UPDATE CanteenSales SET
                                Date = @Date,
                                CustomerName = @CustomerName,
                                TotalAmount = @TotalAmount,
                                ItemsJson = @ItemsJson
                                WHERE Id = @Id AND Type = 'held' AND Status = 'held';";
            if (transaction is null)
            {
                using var conn = connection;
                conn.Open();
                conn.Execute(sql, new
                {
                    Id = bill.BillId,
                    Date = bill.Timestamp.ToString("o"),
                    CustomerName = bill.CustomerName,
                    TotalAmount = bill.TotalBill,
                    ItemsJson = JsonConvert.SerializeObject(bill.Items ?? new List<CartItem>())
                });
            }
            else
            {
                connection.Execute(sql, new
                {
                    Id = bill.BillId,
                    Date = bill.Timestamp.ToString("o"),
                    CustomerName = bill.CustomerName,
                    TotalAmount = bill.TotalBill,
                    ItemsJson = JsonConvert.SerializeObject(bill.Items ?? new List<CartItem>())
                }, transaction);
            }
        }

        public void DeleteHeldBill(object billId, IDbTransaction? transaction = null)
        {
            // Null ids and ids whose text is empty are ignored without touching the database.
            if (billId == null) return;
            var id = billId.ToString() ?? string.Empty;
            if (string.IsNullOrEmpty(id)) return;
            var connection = transaction?.Connection ?? _connectionFactory();
            const string sql = "DELETE FROM CanteenSales WHERE Id = @BillId AND Type = 'held' AND Status = 'held';";
            // Ids that parse as integers are bound as int, so "42" or 42 both become 42. Any other
            // text, e.g. "H-7", is bound as that string. Rows outside the held type and status are
            // never deleted.
            object parameters = int.TryParse(id, out var numId) ? new { BillId = (object)numId } : new { BillId = (object)id };
            if (transaction is null)
            {
                using var conn = connection;
                conn.Open();
                conn.Execute(sql, parameters);
            }
            else
            {
                connection.Execute(sql, parameters, transaction);
            }
        }

        public List<HeldCanteenBill> GetAllHeldBills()
        {
            using var connection = _connectionFactory();
            connection.Open();
            // Dapper fills the value tuple by column position, so the SELECT order Id, Date,
            // CustomerName, TotalAmount, ItemsJson must match the tuple element order. The rows
            // are materialised before parsing, so the loop works on plain values.
            var rows = connection.Query<(int, string, string, decimal, string)>(
                "SELECT Id, Date, CustomerName, TotalAmount, ItemsJson FROM CanteenSales WHERE Type = 'held' AND Status = 'held';").ToList();
            var bills = new List<HeldCanteenBill>();
            foreach (var (id, date, customer, total, itemsJson) in rows)
            {
                // Only JsonException and FormatException are swallowed. Any other exception from a
                // row propagates and ends the whole read.
                try
                {
                    // The JSON text "null" deserializes to null, which is replaced here by an
                    // empty item list.
                    var items = JsonConvert.DeserializeObject<List<CartItem>>(itemsJson) ?? new List<CartItem>();
                    bills.Add(new HeldCanteenBill
                    {
                        BillId = id,
                        Timestamp = DateTime.Parse(date),
                        CustomerName = customer,
                        TotalBill = total,
                        Items = items,
                        BillJson = JsonConvert.SerializeObject(new { Id = id, Date = date, CustomerName = customer, TotalBill = total, Items = items })
                    });
                }
                catch (Exception ex) when (ex is JsonException or FormatException)
                {
                    // Skip malformed rows rather than crashing the application.
                }
            }
            return bills;
        }

        public List<HeldCanteenBill> GetHeldBillsByDateRange(DateTime from, DateTime to)
        {
            using var connection = _connectionFactory();
            connection.Open();
            // Both bounds are inclusive and are compared as text against the stored "o" strings.
            // That text order matches time order only when stored and bound dates share the same
            // DateTime kind and offset. A To value at midnight excludes anything later on that
            // day.
            var rows = connection.Query<(int, string, string, decimal, string)>(
                "SELECT Id, Date, CustomerName, TotalAmount, ItemsJson FROM CanteenSales WHERE Type = 'held' AND Status = 'held' AND Date >= @From AND Date <= @To;",
                new { From = from.ToString("o"), To = to.ToString("o") }).ToList();
            var bills = new List<HeldCanteenBill>();
            foreach (var (id, date, customer, total, itemsJson) in rows)
            {
                try
                {
                    var items = JsonConvert.DeserializeObject<List<CartItem>>(itemsJson) ?? new List<CartItem>();
                    bills.Add(new HeldCanteenBill
                    {
                        BillId = id,
                        Timestamp = DateTime.Parse(date),
                        CustomerName = customer,
                        TotalBill = total,
                        Items = items,
                        BillJson = JsonConvert.SerializeObject(new { Id = id, Date = date, CustomerName = customer, TotalBill = total, Items = items })
                    });
                }
                catch (Exception ex) when (ex is JsonException or FormatException)
                {
                    // Skip malformed rows rather than crashing the application.
                }
            }
            return bills;
        }

        // ==================== STANDALONE SALES ====================

        public void InsertStandaloneSale(StandaloneCanteenSale sale, IDbTransaction? transaction = null)
        {
            // Unlike the other writers, this one opens and disposes the connection explicitly. It
            // opens only when no transaction is given and disposes in the finally only in that
            // case, so a caller's transaction connection is never closed here. Passing a null
            // transaction to QuerySingle simply runs the command without one.
            var connection = transaction?.Connection ?? _connectionFactory();
            if (transaction is null) connection.Open();
            try
            {
                const string sql = @"INSERT INTO CanteenSales (Type, Date, CustomerName, TotalAmount, ItemsJson, Status)
                                    VALUES ('standalone', @Date, @CustomerName, @TotalAmount, @ItemsJson, 'completed');
                                    SELECT last_insert_rowid();";
                var saleId = connection.QuerySingle<long>(
                    sql,
                    new
                    {
                        Date = sale.Date != default ? sale.Date.ToString("o") : DateTime.Now.ToString("o"),
                        CustomerName = sale.CustomerName,
                        TotalAmount = sale.TotalAmount,
                        ItemsJson = JsonConvert.SerializeObject(sale.Items ?? new List<CartItem>())
                    }, transaction);
                // The new id is written back only after the insert succeeds. If QuerySingle
                // throws, SaleId keeps its prior value.
                sale.SaleId = (int)saleId;
            }
            finally
            {
                if (transaction is null) connection.Dispose();
            }
        }

        public List<StandaloneCanteenSale> GetAllStandaloneSales()
        {
            using var connection = _connectionFactory();
            connection.Open();
            // Only rows typed 'standalone' with status 'completed' are returned, so held bills in
            // the same table never appear among sales.
            var rows = connection.Query<(int, string, string, decimal, string)>(
                "SELECT Id, Date, CustomerName, TotalAmount, ItemsJson FROM CanteenSales WHERE Type = 'standalone' AND Status = 'completed';").ToList();
            var sales = new List<StandaloneCanteenSale>();
            foreach (var (id, date, customer, total, itemsJson) in rows)
            {
                try
                {
                    var items = JsonConvert.DeserializeObject<List<CartItem>>(itemsJson) ?? new List<CartItem>();
                    sales.Add(new StandaloneCanteenSale
                    {
                        SaleId = id,
                        Date = DateTime.Parse(date),
                        CustomerName = customer,
                        TotalAmount = total,
                        Items = items
                    });
                }
                catch (Exception ex) when (ex is JsonException or FormatException)
                {
                    // Skip malformed rows rather than crashing the application.
                }
            }
            return sales;
        }

        public List<StandaloneCanteenSale> GetStandaloneSalesByDateRange(DateTime from, DateTime to)
        {
            using var connection = _connectionFactory();
            connection.Open();
            // This uses the same inclusive text comparison of "o" strings as the held-bill range
            // query, with the same dependence on matching DateTime kind and offset.
            var rows = connection.Query<(int, string, string, decimal, string)>(
                "SELECT Id, Date, CustomerName, TotalAmount, ItemsJson FROM CanteenSales WHERE Type = 'standalone' AND Status = 'completed' AND Date >= @From AND Date <= @To;",
                new { From = from.ToString("o"), To = to.ToString("o") }).ToList();
            var sales = new List<StandaloneCanteenSale>();
            foreach (var (id, date, customer, total, itemsJson) in rows)
            {
                try
                {
                    var items = JsonConvert.DeserializeObject<List<CartItem>>(itemsJson) ?? new List<CartItem>();
                    sales.Add(new StandaloneCanteenSale
                    {
                        SaleId = id,
                        Date = DateTime.Parse(date),
                        CustomerName = customer,
                        TotalAmount = total,
                        Items = items
                    });
                }
                catch (Exception ex) when (ex is JsonException or FormatException)
                {
                    // Skip malformed rows rather than crashing the application.
                }
            }
            return sales;
        }
    }
}

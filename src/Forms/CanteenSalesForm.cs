/*
 * A canteen point-of-sale screen: clicking item buttons fills a cart (a BindingList bound to the
 * grid), and the cart can either be held under a customer name or handed to a payment dialog to
 * finalize the sale. The form shares three pieces of state: _cart, _loadedHeldBill (the held bill
 * the cart came from, or null for a fresh cart) and _currencyCulture. Holding writes the stock
 * changes and the held bill inside one database transaction: a new hold deducts the full cart
 * quantities, while an update applies only the difference from the loaded bill. Load must build
 * the currency culture before the grid is set up, and ClearCartAndForm resets the cart and loaded
 * bill after each hold or sale.
 */
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Helper;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Forms
{
    public partial class CanteenSalesForm : Form
    {
        /// <summary>
        /// Gateway to configuration, members, canteen items, held bills and database connections;
        /// every read and write on this form goes through it.
        /// </summary>
        private readonly IAppServices _services;
        /// <summary>
        /// Cart lines shown in dgvCart. Any ListChanged event recomputes the total. When a quantity
        /// is changed in place, the code calls ResetBindings so the grid and the total both
        /// refresh.
        /// </summary>
        private BindingList<CartItem> _cart = new BindingList<CartItem>();
        /// <summary>
        /// Held bill currently loaded into the cart, or null. BtnHoldBill_Click uses it to choose
        /// between updating a bill with stock differences and inserting a new one, and it is also
        /// passed to the payment form.
        /// </summary>
        private HeldCanteenBill? _loadedHeldBill;
        /// <summary>
        /// Copy of the current culture that carries the club's currency symbol. It is only assigned
        /// in Load, so SetupCartGrid, which uses it to format prices, must run after that point.
        /// </summary>
        private CultureInfo _currencyCulture = null!;

        public CanteenSalesForm(IAppServices services)
        {
            InitializeComponent();
            // The theme is applied after InitializeComponent because it works on controls that
            // must already exist.
            Logic.ThemeManager.ApplyThemeToForm(this);
            _services = services;
            // The footer shows the configured contact info, or stays empty when that config key is
            // missing.
            this.lblFooter.Text = _services.Configuration.GetConfigValue("ContactInfo") ?? string.Empty;

            this.Load += CanteenSalesForm_Load;

            dgvCart.UserDeletingRow += DgvCart_UserDeletingRow;
            dgvCart.CellValidating += DgvCart_CellValidating;
            // Every add, remove, clear or reset of the cart updates the total label.
            _cart.ListChanged += (s, e) => UpdateTotal();
        }

        private void CanteenSalesForm_Load(object? sender, EventArgs e)
        {
            // The culture is cloned so that setting CurrencySymbol changes only this form's number
            // formatting and not the thread's current culture.
            _currencyCulture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            _currencyCulture.NumberFormat.CurrencySymbol = _services.Configuration.GetClubConfiguration().CurrencySymbol;
            // The grid is set up here rather than in the constructor because its price column
            // needs _currencyCulture, which was just built.
            SetupCartGrid();
            PopulateItemButtons();
            RefreshHeldBillsList();
            SetupAutoComplete();
            // Starts with an empty cart, no loaded bill and the label "Player: (None)".
            ClearCartAndForm(true);
            // Deselect the first item that might get selected automatically
            lstHeldBills.ClearSelected();
            txtCustomerName.Focus();
        }

        private void SetupAutoComplete()
        {
            // Suggestion list for the customer name box, built from member names.
            AutoCompleteStringCollection source = new AutoCompleteStringCollection();

            // Add all non-archived members for autocomplete
            var members = _services.Members.GetAll()
                .Where(m => m.IsArchived == 0);

            foreach (var member in members)
            {
                // A member with a null name adds an empty suggestion instead of throwing.
                source.Add(member.Name ?? "");
            }

            txtCustomerName.AutoCompleteCustomSource = source;
            txtCustomerName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            // The custom source only takes effect once AutoCompleteSource is set to CustomSource.
            txtCustomerName.AutoCompleteSource = AutoCompleteSource.CustomSource;
        }

        private void SetupCartGrid()
        {
            // This local variable is not used; the price column formats through _currencyCulture
            // instead.
            string currencySymbol = _services.Configuration.GetClubConfiguration().CurrencySymbol;
            // Defines five fixed columns in order: Name, "-" button, Quantity, "+" button, Price.
            // The handlers match the column names "Quantity", "colDecrement" and "colIncrement" as
            // strings, so renaming a column breaks its handler.
            dgvCart.AutoGenerateColumns = false;
            dgvCart.Columns.Clear();
            dgvCart.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", Name = "Name", HeaderText = "Item Name", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            var decrementButtonCol = new DataGridViewButtonColumn { Name = "colDecrement", HeaderText = "", Text = "-", UseColumnTextForButtonValue = true, Width = 30 };
            Logic.AppTheme.ApplyDataGridViewButtonColumnStyle(decrementButtonCol);
            dgvCart.Columns.Add(decrementButtonCol);
            // Quantity is the only editable column, and DgvCart_CellValidating checks what the
            // user types into it.
            dgvCart.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Quantity", Name = "Quantity", HeaderText = "Qty", ReadOnly = false, Width = 50, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } });
            var incrementButtonCol = new DataGridViewButtonColumn { Name = "colIncrement", HeaderText = "", Text = "+", UseColumnTextForButtonValue = true, Width = 30 };
            Logic.AppTheme.ApplyDataGridViewButtonColumnStyle(incrementButtonCol);
            dgvCart.Columns.Add(incrementButtonCol);
            // "C2" with the cloned culture shows prices with two decimals and the club's currency
            // symbol, laid out in that culture's currency pattern.
            dgvCart.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Price", Name = "Price", HeaderText = $"Unit Price", ReadOnly = true, Width = 100, DefaultCellStyle = new DataGridViewCellStyle { Format = "C2", FormatProvider = _currencyCulture, Alignment = DataGridViewContentAlignment.MiddleRight } });
            dgvCart.DataSource = _cart;
            // With no new-row placeholder, grid row indexes match _cart indexes one to one, and
            // the cell handlers index _cart by e.RowIndex relying on that.
            dgvCart.AllowUserToAddRows = false;
            dgvCart.AllowUserToDeleteRows = true;
            dgvCart.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvCart.MultiSelect = false;
            dgvCart.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvCart.AutoGenerateColumns = false;
            dgvCart.RowHeadersVisible = false;
            dgvCart.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Rebuilds every item button from the canteen service, sorted by name, and discards the
        /// old buttons first. Each button's Tag holds the CanteenItem as it was read at rebuild
        /// time, and ItemButton_Click later checks stock against that snapshot.
        /// </summary>
        private void PopulateItemButtons()
        {
            availableItemsPanel.Controls.Clear();

            var availableItems = _services.Canteen.GetAllItems().OrderBy(i => i.Name).ToList();

            foreach (var item in availableItems)
            {
                // Button text has three lines: name, price and stock. For example, item "Cola"
                // with price 1.5, stock 12 and currency symbol "$" shows as "Cola", "($1.50" and
                // "(12))".
                Button itemButton = new Button
                {
                    BackColor = AppTheme.ButtonColor,
                    ForeColor = AppTheme.ButtonTextColor,
                    Text = $"{item.Name}\n({_services.Configuration.GetClubConfiguration().CurrencySymbol}{item.SalePrice:0.00}\n({item.StockQuantity}))",
                    Tag = item, // Store the CanteenItem object in the button's Tag
                    Size = new Size(100, 60),
                    Font = AppTheme.SmallBodyFont,
                    Name = $"btnItem_{item.Id}"
                };

                // AllowOverselling counts as true only when the config value parses as a boolean
                // true; a missing or unparsable value means false. The value is read again for
                // each item.
                bool allowOversellingForColor = bool.TryParse(_services.Configuration.GetConfigValue("AllowOverselling"), out bool result) && result;
                // With overselling off, out-of-stock items are greyed out and disabled. With it
                // on, they keep the normal colour and stay clickable.
                if (item.StockQuantity <= 0 && !allowOversellingForColor)
                {
                    itemButton.BackColor = System.Drawing.Color.Gray;
                    itemButton.Enabled = false;
                }
                else if (item.StockQuantity > 0 && item.StockQuantity <= item.LowStockThreshold)
                {
                    itemButton.BackColor = System.Drawing.Color.Orange;
                }

                itemButton.Click += ItemButton_Click;

                availableItemsPanel.Controls.Add(itemButton);
            }
        }

        /// <summary>
        /// Same button building as PopulateItemButtons, but keeps only items whose name contains
        /// the search text, ignoring case. An empty or null search matches every item.
        /// </summary>
        private void PopulateFilteredItemButtons(string itemName)
        {
            availableItemsPanel.Controls.Clear();

            var availableItems = _services.Canteen.GetAllItems()
                             .Where(i => i.Name.Contains(itemName ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                             .OrderBy(i => i.Name)
                             .ToList();

            foreach (var item in availableItems)
            {
                Button itemButton = new Button
                {
                    BackColor = AppTheme.ButtonColor,
                    ForeColor = AppTheme.ButtonTextColor,
                    Text = $"{item.Name}\n({_services.Configuration.GetClubConfiguration().CurrencySymbol}{item.SalePrice:0.00}\n({item.StockQuantity}))",
                    Tag = item, // Store the CanteenItem object in the button's Tag
                    Size = new Size(100, 60),
                    Font = AppTheme.SmallBodyFont,
                    Name = $"btnItem_{item.Id}"
                };

                bool allowOversellingForColor = bool.TryParse(_services.Configuration.GetConfigValue("AllowOverselling"), out bool result) && result;
                if (item.StockQuantity <= 0 && !allowOversellingForColor)
                {
                    itemButton.BackColor = System.Drawing.Color.Gray;
                    itemButton.Enabled = false;
                }
                else if (item.StockQuantity > 0 && item.StockQuantity <= item.LowStockThreshold)
                {
                    itemButton.BackColor = System.Drawing.Color.Orange;
                }

                itemButton.Click += ItemButton_Click;

                availableItemsPanel.Controls.Add(itemButton);
            }
        }
        private void RefreshHeldBillsList()
        {
            // The list items are HeldCanteenBill objects, so the selection handler can read
            // SelectedItem directly as a bill.
            var heldBills = _services.Canteen.GetAllHeldBills();
            // Binding a new DataSource can select the first entry and fire SelectedIndexChanged,
            // which would load that bill into the cart, so the handler is off while the list is
            // bound and the selection cleared.
            lstHeldBills.SelectedIndexChanged -= LstHeldBills_SelectedIndexChanged;
            if (heldBills != null)
            {
                // Bills are listed oldest hold first.
                lstHeldBills.DataSource = heldBills.OrderBy(b => b.HoldTime).ToList();
                lstHeldBills.Items.Equals(heldBills.Select(b => new { b.CustomerName, Total = b.Items.Sum(i => i.Price * i.Quantity) }).ToList());
                // Each entry shows only the customer name.
                lstHeldBills.DisplayMember = "CustomerName";
            }
            else
                lstHeldBills.DataSource = null;
            // Cleared while the handler is detached, so no bill gets loaded into the cart by the
            // refresh itself.
            lstHeldBills.ClearSelected();
            lstHeldBills.SelectedIndexChanged += LstHeldBills_SelectedIndexChanged;


        }

        private void UpdateTotal()
        {
            // Sums price times quantity over all lines. For example, 2 × 1.50 plus 1 × 3.00 gives
            // 6.00, shown as "$ 6.00" when the symbol is "$".
            decimal total = _cart.Sum(ci => ci.Price * ci.Quantity);
            lblTotal.Text = $"{_services.Configuration.GetClubConfiguration().CurrencySymbol} {total:0.00}";
        }

        private void ItemButton_Click(object? sender, EventArgs e)
        {
            // Only buttons whose Tag holds a CanteenItem reach the cart.
            if (!(sender is Button button && button.Tag is CanteenItem itemToAdd))
            {
                MessageBox.Show("Invalid item selection.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Basic stock check when adding to cart
            bool allowOverselling = bool.TryParse(_services.Configuration.GetConfigValue("AllowOverselling"), out bool overselling) && overselling;
            // This blocks adding an item when the stock snapshot on the button is zero or below
            // and overselling is off. PopulateItemButtons normally disables such buttons anyway.
            if (itemToAdd.StockQuantity <= 0 && !allowOverselling)
            {
                MessageBox.Show($"'{itemToAdd.Name}' is out of stock.", "Out of Stock", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Repeated clicks on the same item raise that line's quantity instead of adding a
            // duplicate line, which keeps item ids unique in the cart.
            var existingCartItem = _cart.FirstOrDefault(ci => ci.OriginalItem.Id == itemToAdd.Id);
            if (existingCartItem != null)
            {
                // Without overselling, a line's quantity is capped at the item's stock. For
                // example, with stock 3 and a cart quantity of 3, the next click is refused.
                if (!allowOverselling && existingCartItem.Quantity >= itemToAdd.StockQuantity)
                {
                    MessageBox.Show($"No more stock available for '{itemToAdd.Name}'.", "Out of Stock", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                existingCartItem.Quantity++;
                // The quantity was changed on an existing object, so ResetBindings is needed to
                // refresh the grid and the total.
                _cart.ResetBindings();
            }
            else
            {
                // OriginalItem is kept so later stock checks and stock writes can find the master
                // item by Id.
                _cart.Add(new CartItem { Name = itemToAdd.Name, Price = itemToAdd.SalePrice, Quantity = 1, OriginalItem = itemToAdd });
            }

            // Low stock warning for the remaining quantity after adding this item
            if (itemToAdd.StockQuantity > 0 && (itemToAdd.StockQuantity - _cart.First(ci => ci?.OriginalItem?.Id == itemToAdd.Id).Quantity) < itemToAdd.LowStockThreshold)
            {
                MessageBox.Show($"'{itemToAdd.Name}' is low on stock. Only {itemToAdd.StockQuantity - _cart.First(ci => ci?.OriginalItem?.Id == itemToAdd.Id).Quantity} left.", "Low Stock Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void BtnHoldBill_Click(object? sender, EventArgs e)
        {
            // Holding an empty cart does nothing and shows no message.
            if (!_cart.Any()) return;

            string customerName = txtCustomerName.Text.Trim();
            if (string.IsNullOrWhiteSpace(customerName))
            {
                MessageBox.Show("Please enter a customer name to hold the bill.", "Input Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // 1. Cancel if text inputed includes special characters
            if (!InputValidators.IsAlphaAndSpaces(customerName))
            {
                MessageBox.Show("Customer name may only contain letters, digits, hyphens, parentheses and spaces (no quotes).", "Invalid Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtCustomerName.Focus();
                return; // Exit the method without processing the invalid name.
            }


            // The cart came from a held bill whose stock was already deducted when it was held, so
            // only the changes since then are applied to stock.
            if (_loadedHeldBill != null)
            {
                // This is an existing held bill, so we need to update it.
                using (var conn = _services.Database.GetConnection())
                {
                    conn.Open();
                    using (var transaction = conn.BeginTransaction())
                    {
                        try
                        {
                            // Adjust stock levels based on differences
                            var originalQuantities = _loadedHeldBill.Items.ToDictionary(i => i.OriginalItem.Id, i => i.Quantity);
                            var currentQuantities = _cart.ToDictionary(i => i.OriginalItem.Id, i => i.Quantity);

                            var allItemIds = originalQuantities.Keys.Union(currentQuantities.Keys);
                            foreach (int itemId in allItemIds)
                            {
                                originalQuantities.TryGetValue(itemId, out int originalQty);
                                currentQuantities.TryGetValue(itemId, out int currentQty);
                                // A positive difference returns stock and a negative one takes
                                // more. For example, with original {7:3} and cart {7:1, 9:2}, item
                                // 7 gains 2 and item 9 loses 2. Items missing from either side
                                // count as quantity 0, because TryGetValue leaves the default
                                // value.
                                int quantityDiff = originalQty - currentQty;
                                if (quantityDiff != 0)
                                {
                                    // Stock is re-read from the service so the adjustment applies
                                    // to the stored value, not to the snapshot held in the cart
                                    // line.
                                    var masterItem = _services.Canteen.GetAllItems().FirstOrDefault(i => i.Id == itemId);
                                    if (masterItem != null)
                                    {
                                        masterItem.StockQuantity += quantityDiff;
                                        _services.Canteen.UpdateItem(masterItem, transaction);
                                    }
                                }
                            }

                            _loadedHeldBill.Items = _cart.ToList();
                            // Refreshing HoldTime moves the updated bill to the end of the list,
                            // which is ordered oldest first.
                            _loadedHeldBill.HoldTime = DateTime.Now;

                            // If the bill is now empty, delete it instead of updating it
                            if (_loadedHeldBill.Items.Any())
                            {
                                _services.Canteen.UpdateHeldBill(_loadedHeldBill, transaction);
                            }
                            else
                            {
                                _services.Canteen.DeleteHeldBill(_loadedHeldBill.BillId.ToString(), transaction);
                            }
                            // The stock writes and the bill write are committed together. If any
                            // of them fails, everything is rolled back and the cart is left as it
                            // was.
                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            transaction.Rollback();
                            MessageBox.Show($"Failed to update held bill. All changes have been reverted.\n\nError: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
            }
            else
            {
                // Only one held bill per customer name is allowed, compared without regard to
                // case. The check runs before any connection is opened.
                if (_services.Canteen.GetAllHeldBills().FirstOrDefault(b => b.CustomerName.Equals(customerName, StringComparison.OrdinalIgnoreCase)) != null)
                {
                    MessageBox.Show($"A held bill already exists for '{customerName}'. Please finalize or update the existing bill.", "Duplicate Held Bill", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                using (var conn = _services.Database.GetConnection())
                {
                    conn.Open();
                    using (var transaction = conn.BeginTransaction())
                    {
                        try
                        {
                            // Deduct stock from master list
                            foreach (var cartItem in _cart)
                            {
                                var itemInMasterList = _services.Canteen.GetAllItems().FirstOrDefault(ci => ci.Id == cartItem.OriginalItem.Id);
                                if (itemInMasterList != null)
                                {
                                    // A new hold deducts the full cart quantity of each item from
                                    // its stored stock.
                                    itemInMasterList.StockQuantity -= cartItem.Quantity;
                                    _services.Canteen.UpdateItem(itemInMasterList, transaction);
                                }
                            }

                            var newHeldBill = new HeldCanteenBill
                            {
                                CustomerName = customerName,
                                Items = _cart.ToList()
                            };
                            _services.Canteen.InsertHeldBill(newHeldBill, transaction);
                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            transaction.Rollback();
                            MessageBox.Show($"Failed to hold bill. All changes have been reverted.\n\nError: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
            }
            // These steps run only after a successful commit; on a failure the method returns
            // early and the cart stays in place for a retry.
            PopulateItemButtons(); // Refresh item button stock levels
            ClearCartAndForm(true); // Clear customer name as well after holding
            RefreshHeldBillsList();
        }

        private void BtnFinalizeSale_Click(object? sender, EventArgs e)
        {
            if (!_cart.Any()) return;

            // The name must pass the same empty and character checks as holding a bill before the
            // payment dialog opens.
            string playerName = txtCustomerName.Text.Trim();
            if (string.IsNullOrWhiteSpace(playerName))
            {
                MessageBox.Show("Please enter a customer name to finalize the sale.", "Input Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // 1 Cancel if text inputed includes special characters
            if (!InputValidators.IsAlphaAndSpaces(playerName))
            {
                MessageBox.Show("Customer name may only contain letters, digits, hyphens, parentheses and spaces (no quotes).", "Invalid Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtCustomerName.Focus();
                return; // Exit the method without processing the invalid name.
            }

            decimal billTotal = _cart.Sum(i => i.Price * i.Quantity);
            // The payment dialog gets a copy of the cart lines, the total (computed the same way
            // as UpdateTotal) and the loaded bill, if any.
            using (CanteenPaymentForm paymentForm = new CanteenPaymentForm(playerName, billTotal, _cart.ToList(), _services, this._loadedHeldBill))
            {
                // Only an OK result clears the cart and refreshes the list and stock buttons. Any
                // other result leaves the cart as it was.
                if (paymentForm.ShowDialog() == DialogResult.OK)
                {
                    ClearCartAndForm(true);
                    RefreshHeldBillsList();
                    PopulateItemButtons(); // Refresh item button stock levels after sale
                }
            }
        }

        private void DgvCart_CellValidating(object? sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only edits in the Quantity column of a real cart row are checked.
            if (e.RowIndex < 0 || e.RowIndex >= _cart.Count || dgvCart.Columns[e.ColumnIndex].Name != "Quantity") return;
            bool allowOverselling = bool.TryParse(_services.Configuration.GetConfigValue("AllowOverselling"), out bool overselling) && overselling;
            // The typed text must be a whole number above zero and, unless overselling is allowed,
            // no more than the item's stock. For example, "0", "abc" or 8 with a stock of 5 all
            // fail.
            if (!int.TryParse(Convert.ToString(e.FormattedValue), out int qty) || qty <= 0
                || (!allowOverselling && qty > _cart[e.RowIndex].OriginalItem.StockQuantity))
            {
                MessageBox.Show("Please enter a quantity above zero that does not exceed the available stock.", "Invalid Quantity", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Cancelling keeps the cell in edit mode, so the invalid value never reaches the
                // CartItem.
                e.Cancel = true;
            }
        }

        private void DgvCart_UserDeletingRow(object? sender, DataGridViewRowCancelEventArgs e)
        {
            // User pressed Delete key on the grid. Stock is deducted on Finalize/Hold, so nothing to restore here.
        }

        private void LstHeldBills_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // The selected bill is captured before ClearCartAndForm runs. That call also clears
            // the list selection, which re-enters this handler with nothing selected, so the
            // re-entered call does nothing.
            if (lstHeldBills.SelectedItem is HeldCanteenBill selectedBill)
            {
                ClearCartAndForm(false);
                // This is set after the clear, because ClearCartAndForm resets _loadedHeldBill to
                // null.
                _loadedHeldBill = selectedBill;
                txtCustomerName.Text = selectedBill.CustomerName;
                lblPlayerName.Text = $"Player: {selectedBill.CustomerName}";
                // Each line is copied into a new CartItem so that cart edits don't change the
                // bill's own Items. BtnHoldBill_Click reads those Items as the original quantities
                // when it computes stock differences.
                foreach (var item in selectedBill.Items)
                    _cart.Add(new CartItem { Name = item.Name, Price = item.Price, Quantity = item.Quantity, OriginalItem = item.OriginalItem });
            }
        }

        private void ClearCartAndForm(bool clearCustomerName)
        {
            // Clearing raises ListChanged, which sets the total label to zero.
            _cart.Clear();
            _loadedHeldBill = null;
            // Passing false keeps the typed name, which is used when a held bill is being loaded.
            if (clearCustomerName)
            {
                txtCustomerName.Clear();
                lblPlayerName.Text = "Player: (None)";
            }
            lstHeldBills.ClearSelected(); // Deselect any selected bill
            txtCustomerName.Focus();
        }

        /// <summary>
        /// Strips any trailing groups in parentheses from a display string. For example, "Table
        /// Guest (A) (B)" becomes "Table Guest". Null or whitespace input is returned unchanged.
        /// </summary>
        public static string ExtractMemberName(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
                return input;

            // Remove all trailing chunks that are enclosed in parentheses.
            string name = input.Trim();
            while (name.EndsWith(")"))
            {
                int open = name.LastIndexOf('(');
                // If a ")" has no matching "(", the loop stops. For example, "Guest)" is returned
                // as is.
                if (open == -1)
                    break; // mismatched parentheses

                name = name.Substring(0, open).Trim();
            }

            return name;
        }

        private void DgvCart_CellContentClick(object? sender, DataGridViewCellEventArgs e)
        {
            // Only clicks on the "+" or "-" button cells of data rows are handled.
            if (e.RowIndex < 0 || !(dgvCart.Columns[e.ColumnIndex] is DataGridViewButtonColumn)) return;

            if (_cart.Count <= e.RowIndex) return;
            var cartItem = _cart[e.RowIndex];
            CanteenItem originalItem = cartItem.OriginalItem; // Get the original item
            string action = dgvCart.Columns[e.ColumnIndex].Name;

            var config = _services.Configuration.GetClubConfiguration();

            if (action == "colIncrement")
            {
                // Check stock before incrementing
                if (originalItem.StockQuantity > cartItem.Quantity || config.AllowOverselling)
                {
                    cartItem.Quantity++;
                }
                else
                {
                    MessageBox.Show($"No more stock available for '{originalItem.Name}'.", "Out of Stock", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else if (action == "colDecrement")
            {
                cartItem.Quantity--;
                // Dropping to zero removes the line. For example, pressing "-" at quantity 1
                // removes the item from the cart.
                if (cartItem.Quantity <= 0)
                {
                    _cart.Remove(cartItem);
                    // Stock is deducted when held/finalized, so nothing to restore here.
                }
            }

            _cart.ResetBindings(); // Update grid
            // The buttons are rebuilt here, but the stock figures they show only change after a
            // hold or a sale.
            PopulateItemButtons(); // Refresh item button stock levels
        }
        private void TxtCustomerName_KeyDown(object? sender, KeyEventArgs e)
        {
            // Enter either loads the held bill matching the name or starts an empty cart for that
            // name.
            if (e.KeyCode == Keys.Enter)
            {
                string customerName = txtCustomerName.Text.Trim();
                if (string.IsNullOrWhiteSpace(customerName))
                {
                    MessageBox.Show("Please enter a customer name.", "Input Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.SuppressKeyPress = true; // Prevent the 'beep' sound on Enter
                    return;
                }
                // Cancel if text inputed includes special characters
                if (!InputValidators.IsAlphaAndSpaces(customerName))
                {
                    MessageBox.Show("Customer name may only contain letters, digits, hyphens, parentheses and spaces (no quotes).", "Invalid Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.SuppressKeyPress = true; // Prevent the 'beep' sound on Enter and move cursor.
                    txtCustomerName.Focus(); // Keep focus on the textbox for correction.
                    return;
                }

                // Find a held bill that matches the entered name, ignoring case
                var existingBill = _services.Canteen.GetAllHeldBills().FirstOrDefault(b => b.CustomerName.Equals(customerName, StringComparison.OrdinalIgnoreCase));

                if (existingBill != null)
                {
                    // If a matching bill is found, select it in the UI
                    lstHeldBills.SelectedItem = existingBill;
                    e.SuppressKeyPress = true; // Prevent the 'beep' sound on Enter
                }
                else
                {
                    // Start a fresh cart for a customer without a held bill
                    _cart.Clear();
                    _loadedHeldBill = null;
                    lblPlayerName.Text = $"Player: {customerName}";
                }
            }
        }

        private void DgvCart_KeyDownHandler(object? sender, KeyEventArgs e)
        {
            // These shortcuts only fire while the cart grid has keyboard focus. H and F match the
            // hints shown under the buttons.
            if (e.KeyCode == Keys.Delete)
            {
                if (dgvCart.SelectedRows.Count > 0)
                {
                    // FullRowSelect with MultiSelect off means at most one row is selected, and
                    // its bound CartItem is the one removed.
                    CartItem? itemToRemove = dgvCart.SelectedRows[0].DataBoundItem as CartItem;
                    if (itemToRemove != null)
                    {
                        // Stock is deducted when held/finalized, so just remove from cart.
                        _cart.Remove(itemToRemove);
                    }
                }
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.H)
            {
                // PerformClick runs the same validation and saving as a mouse click.
                btnHoldBill.PerformClick();
            }
            else if (e.KeyCode == Keys.F)
            {
                btnFinalizeSale.PerformClick();
            }
        }

        private void txtCustomerName_Enter(object? sender, EventArgs e)
        {
            // Select the text in the textbox when it gets focus
            txtCustomerName.SelectAll();
        }

        private void txtItemSearch_TextChanged(object? sender, EventArgs e)
        {
            // Every keystroke rebuilds the button panel from the service, filtered by the current
            // text.
            string txt = txtItemSearch.Text;
            PopulateFilteredItemButtons(txt);
        }
    }
}

using System.ComponentModel;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Forms;

/// <summary>
/// A form that allows users to add canteen items to a player's bill.
/// </summary>
public partial class AddCanteenItemForm : Form
{
    /// <summary>
    /// Holds copies of the session's CartItem objects, so +/- in the grid changes only the copies
    /// before confirm. Only the item list is reassigned on confirm; Escape closes without it.
    /// </summary>
    private readonly BindingList<CartItem> _internalCart = new();
    private readonly PlayerSession _session;

    /// <summary>
    /// Dictionary to store the quantity of each item when the form opens,
    /// Allowing you to calculate the difference (delta) later.
    /// The Key is the Item ID, the Value is the original quantity in the cart.
    /// </summary>
    private readonly Dictionary<int, int> _originalCartState = new();

    /// <summary>
    /// Maps item ID to its button for the current panel contents. Cleared and refilled on each
    /// repopulate, so after a filter only visible items are refreshed.
    /// </summary>
    private readonly Dictionary<int, Button> _itemButtons = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="AddCanteenItemForm"/> class.
    /// </summary>
    /// <param name="session">- player's session that is <see cref="PlayerSession"/>.</param>
    public AddCanteenItemForm(PlayerSession session)
    {
        InitializeComponent();

        ThemeManager.ApplyThemeToForm(this);

        AppTheme.ApplyLabelStyle(lblBillingPlayerName);

        AppTheme.ApplyLabelStyle(lblFooter);

        _session = session;
        lblBillingPlayerName.Text = "Billing Items To: " + _session.PlayerName;
        // An absent ContactInfo value gives an empty footer instead of null text.
        lblFooter.Text = AppServices.Default.Configuration.GetConfigValue("ContactInfo")
                         ?? string.Empty;

        InitializeEventHandlers();
    }

    private void InitializeEventHandlers()
    {
        Load += AddCanteenItemForm_Load;
        addToBillButton.Click += AddToBillButton_Click;
        removeSelectedItemButton.Click += RemoveSelectedItemButton_Click;
        dgvCart.CellContentClick += dgvCart_CellContentClick;
        dgvCart.KeyDown += dgvCart_KeyDown;
        // The designer also subscribes this handler, so Escape runs it twice; the second Close on
        // an already closing form makes no further change.
        KeyDown += AddCanteenItemForm_KeyDown;
    }


    private void AddCanteenItemForm_Load(object? sender, EventArgs e)
    {
        // Grid columns must exist before the cart list is filled from the session, and buttons
        // must exist before availability is computed for them.
        SetupCartGrid();
        PopulateItemButtons();


        // 2. Populate the cart with existing player data
        foreach (var cartItem in _session.CanteenItems)
        {
            // Add item to binding list to show in cart grid
            // Also, store its initial quantity for delta calculation later
            _internalCart.Add(new CartItem
                {Name = cartItem.Name, Price = cartItem.Price, Quantity = cartItem.Quantity, OriginalItem = cartItem.OriginalItem});
            // Snapshot of the quantity already billed when the form opened. Confirm subtracts it
            // from the final quantity so stock already taken on an earlier visit is not taken
            // twice.
            _originalCartState[cartItem.OriginalItem.Id] = cartItem.Quantity;
        }

        // Run after the cart and snapshot are loaded; for items already billed, original and
        // current quantities match, so the DB stock is shown unchanged.
        UpdateAllButtonQuantities();
        txtItemsFilter.Focus();
    }

    private void SetupCartGrid()
    {
        // Only the four explicit columns appear; auto-generation would add columns for every
        // CartItem property.
        dgvCart.AutoGenerateColumns = false;

        dgvCart.Columns.Add(new DataGridViewTextBoxColumn
            {DataPropertyName = "Name", HeaderText = "Item", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill});

        dgvCart.Columns.Add(new DataGridViewButtonColumn
            {Name = "colDecrement", HeaderText = "", Text = "-", UseColumnTextForButtonValue = true, Width = 30});

        dgvCart.Columns.Add(new DataGridViewTextBoxColumn
        {
            DataPropertyName = "Quantity",
            HeaderText = "Qty",
            ReadOnly = true,
            Width = 40,
            DefaultCellStyle = new DataGridViewCellStyle {Alignment = DataGridViewContentAlignment.MiddleCenter}
        });

        dgvCart.Columns.Add(new DataGridViewButtonColumn
            {Name = "colIncrement", HeaderText = "", Text = "+", UseColumnTextForButtonValue = true, Width = 30});

        // Bound last, after the columns are defined, so rows map to Name and Quantity by
        // DataPropertyName.
        dgvCart.DataSource = _internalCart;
    }

    private void PopulateItemButtons()
    {
        availableItemsPanel.Controls.Clear();
        _itemButtons.Clear();
        // A null result leaves the panel empty rather than failing.
        var items = AppServices.Default.Canteen.GetAllItems();

        if (items == null)
        {
            return;
        }

        foreach (var item in items.OrderBy(i => i.Name))
        {
            var button = new Button
            {
                BackColor = AppTheme.ButtonColor,
                ForeColor = AppTheme.ButtonTextColor,
                Text = $"{item.Name}\n({item.SalePrice:0.00}\n({item.StockQuantity}))", // Shows Name and Quantity
                Tag = item, // Store the full item object in the button's Tag property
                Size = new Size(140, 80),
                Font = AppTheme.SubHeaderFont,
                Margin = new Padding(5)
            };
            // Use a single, shared click handler
            button.Click += ItemButton_Click;
            availableItemsPanel.Controls.Add(button);
            // Keyed by ID, so a later item with the same ID replaces the earlier entry and only
            // that button gets stock refreshes.
            _itemButtons[item.Id] = button;
        }

        // Overwrites the price and stock text set above with the live "Avail" figure, which
        // accounts for what is already in the cart.
        UpdateAllButtonQuantities();
    }

    private void PopulateFilteredItemButtons(string filterItem)
    {
        availableItemsPanel.Controls.Clear();
        _itemButtons.Clear();

        // Filter the items based on the filter text (case-insensitive)
        var items = AppServices.Default.Canteen.GetAllItems()
            .Where(i => string.IsNullOrEmpty(filterItem) ||
                        i.Name.Contains(filterItem, StringComparison.OrdinalIgnoreCase));

        if (items == null)
        {
            return;
        }

        // Sorted by name so the button order stays the same across filter changes.
        foreach (var item in items.OrderBy(i => i.Name))
        {
            var button = new Button
            {
                BackColor = AppTheme.ButtonColor,
                ForeColor = AppTheme.ButtonTextColor,
                Text = $"{item.Name}\n({item.SalePrice:0.00}\n({item.StockQuantity}))", // Shows Name and Quantity
                Tag = item, // Store the full item object in the button's Tag property
                Size = new Size(140, 80),
                Font = AppTheme.SubHeaderFont,
                Margin = new Padding(5)
            };
            // Use a single, shared click handler
            button.Click += ItemButton_Click;
            availableItemsPanel.Controls.Add(button);
            _itemButtons[item.Id] = button;
        }

        UpdateAllButtonQuantities();
    }

    private void UpdateAllButtonQuantities()
    {
        foreach (var kvp in _itemButtons)
        {
            var button = kvp.Value;

            // 1. Cast the Tag back to CanteenItem before accessing its properties.
            var masterItem = (CanteenItem) button.Tag!;

            // 1. Get current quantity in the cart for this item
            var cartQuantity = _internalCart.FirstOrDefault(ci => ci.OriginalItem.Id == masterItem.Id)?.Quantity ?? 0;

            // 2. Get original DB quantity, defaulting to 0 if this is a new item in the cart
            var originalQuantity = _originalCartState.TryGetValue(masterItem.Id, out var q) ? q : 0;

            // 3. Calculate available stock using the centralized, consistent formula:
            //    Available = DB stock + original cart qty - current display qty
            // Note: the UI calculates this so the user sees instant live feedback. The DB stock is
            //       only decremented in AddToBillButton_Click after the user confirms OK.
            var availableStock =
                CanteenStockCalculator.EffectiveAvailableStock(masterItem.StockQuantity, cartQuantity, originalQuantity);

            // 1. Update button text
            button.Text = $"{masterItem.Name}\n(Avail: {availableStock})";

            // 2. Change button color based on stock level
            if (availableStock > masterItem.LowStockThreshold)
            {
                // Healthy stock
                button.Enabled = true;
                // Green is used only above LowStockThreshold. At or below it the button turns
                // orange, or gray and disabled when nothing is left and overselling is off.
                button.BackColor = Color.Green;
                button.ForeColor = Color.White;
                // Restored because the click handler reads the item back from Tag and ignores
                // buttons whose Tag is not a CanteenItem.
                button.Tag = masterItem; // CRITICAL: Keep the item object stored in the button's Tag for the click handler
                button.Margin = new Padding(5);
                button.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            }
            else
            {
                // Low stock
                if (availableStock <= 0 && !(bool.TryParse(AppServices.Default.Configuration.GetConfigValue("AllowOverselling"), out var allowOverselling) && allowOverselling))

                {
                    // Out of stock with AllowOverselling missing, unparsable or false: the button
                    // cannot be clicked. Items already in the cart can still be raised with + in
                    // the grid.
                    button.BackColor = Color.Gray;
                    button.Enabled = false; // Disable the button if out of stock and overselling is not allowed
                }
                else
                {
                    // Overselling is allowed, show a warning color but keep the button enabled
                    button.Enabled = true;
                    // Low (but not exhausted) stock - show warning color
                    button.BackColor = availableStock <= masterItem.LowStockThreshold
                        ? Color.Orange
                        : SystemColors.Control;
                }
            }
        }
    }

    /// <summary>
    /// Handles clicks on ANY of the item buttons in the flow panel.
    /// This is the key to avoiding many separate event handlers.
    /// </summary>
    private void ItemButton_Click(object? sender, EventArgs e)
    {
        // 1. Cast the sender back to a Button to access the Tag
        if (sender is not Button clickedButton) return;

        // 2. Retrieve the CanteenItem from the Tag property
        if (clickedButton.Tag is not CanteenItem itemToAdd) return;

        // 3. Add the item to the cart
        var existingItem = _internalCart.FirstOrDefault(ci => ci.OriginalItem?.Id == itemToAdd.Id);

        // One cart row per item ID; repeat clicks raise the quantity instead of adding a second
        // row, which keeps the ID-keyed dictionary on confirm free of duplicate keys.
        if (existingItem != null)
        {
            existingItem.Quantity++;
            // Raising Quantity on an existing CartItem does not notify the BindingList, so the
            // grid is reset to show the new value.
            _internalCart.ResetBindings();
        }
        else
            _internalCart.Add(new CartItem
                {Name = itemToAdd.Name, Price = itemToAdd.SalePrice, Quantity = 1, OriginalItem = itemToAdd});

        UpdateAllButtonQuantities();
    }

    /// <summary>
    /// Handles clicks on the + and - buttons within the cart DataGridView.
    /// This event is hooked up via the DataGridView's CellContentClick event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dgvCart_CellContentClick(object? sender, DataGridViewCellEventArgs e)
    {
        // Check if a button column was clicked and if we're clicking on valid data
        if (e.RowIndex < 0 || dgvCart.Columns[e.ColumnIndex] is not DataGridViewButtonColumn)
            return;

        // Get the CartItem that was clicked (this is safe because we use a BindingList)
        var clickedCartItem = _internalCart[e.RowIndex];
        // Column names tell + from -; both are button columns, so the type test above cannot
        // separate them.
        var columnName = dgvCart.Columns[e.ColumnIndex].Name;

        if (columnName == "colIncrement")
            clickedCartItem.Quantity++;
        else if (columnName == "colDecrement")
        {
            // Below 1 the row is removed; confirm then sees a final quantity of 0 and returns the
            // original quantity to stock.
            clickedCartItem.Quantity--;
            // If quantity drops to zero or less, remove it from the cart entirely
            if (clickedCartItem.Quantity <= 0) _internalCart.Remove(clickedCartItem);
        }

        // Since BindingList doesn't auto-refresh after a manual quantity change,
        // we force the grid to refresh its view of the data.
        _internalCart.ResetBindings();
        // Available stock shown on each button depends on cart quantities, so it must be
        // recalculated after every cart change or buttons would show stale counts and enabled
        // state.
        UpdateAllButtonQuantities(); // Recalculate available stock after cart changes
    }

    private void RemoveSelectedItemButton_Click(object? sender, EventArgs e)
    {
        if (dgvCart.CurrentRow == null ||
            dgvCart.CurrentRow.DataBoundItem is not CartItem selectedCartItem)
            return;

        // Removing the row returns its whole original quantity to stock on confirm, since the
        // final quantity for that ID becomes 0.
        _internalCart.Remove(selectedCartItem);

        UpdateAllButtonQuantities();
    }

    /// <summary>
    /// Handle the Add function button click event.
    /// This will save the cart items to the session and close the form with a DialogResult of OK.
    /// </summary>
    private void AddToBillButton_Click(object? sender, EventArgs e)
    {
        //  Capture the final quantities the user committed to in the cart.
        var finalCartQuantities = _internalCart
            .Where(ci => ci.OriginalItem != null)
            .ToDictionary(ci => ci.OriginalItem!.Id, ci => ci.Quantity);

        // Process Stock Deductions for the committed items

        // All IDs to consider are the union of original items and final items.
        // This handles: (1) decreased or removed items, (2) newly added items.
        var allItemIdsToConsider = _originalCartState.Keys.Union(finalCartQuantities.Keys);

        // 2. Fetch all master canteen items once for efficiency and easy lookup.
        var masterCanteenItems = AppServices.Default.Canteen.GetAllItems()
            .ToDictionary(i => i.Id);

        // Each ID that was in the cart on open or at confirm is visited once, so stock moves only
        // by the net change: final 3 against original 5 gives deltaNet -2 and returns 2 to stock.
        // An item removed entirely has final 0, so its whole original quantity goes back.
        foreach (var masterItemId in allItemIdsToConsider)
        {
            // Get the quantity the player had before opening the form (default to 0)
            _originalCartState.TryGetValue(masterItemId, out var originalQuantity);

            // Get the quantity the player committed to in the cart (default to 0)
            finalCartQuantities.TryGetValue(masterItemId, out int finalQuantity);


            // 2. Calculate the true net change required.
            var deltaNet = finalQuantity - originalQuantity;


            // 3. Only process if there was a net change in the player's bill
            if (deltaNet != 0 && masterCanteenItems.TryGetValue(masterItemId, out var masterItem))
            {
                // The amount to deduct from the master stock is the NET DELTA.
                // If deltaNet is +10, we deduct 10. If deltaNet is -5, we deduct -5 (i.e., add 5).
                masterItem.StockQuantity -= deltaNet;

                // Persist the updated stock to the database
                AppServices.Default.Canteen.UpdateItem(masterItem);
            }
        }


        // 3. Persist the changes back to the PlayerSession
        // We only want to save items that actually have a quantity > 0
        _session.CanteenItems = _internalCart.Where(ci => ci.Quantity > 0).ToList();

        // Stock has already been written for each changed item by this point, so the caller sees
        // OK only after those updates.
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Handle the Escape key to close the form without saving changes.
    /// </summary>
    private void AddCanteenItemForm_KeyDown(object? sender, KeyEventArgs e)
    {
        // Check if the Escape key was pressed
        if (e.KeyCode != Keys.Escape) return;

        // Closing without confirm writes no stock and leaves the session item list unassigned.
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void dgvCart_KeyDown(object? sender, KeyEventArgs e)
    {
        // Check if the Delete key was pressed and a row is selected
        if (e.KeyCode != Keys.Delete || dgvCart.CurrentRow == null) return;
        // Get the selected CartItem object from the BindingList
        if (dgvCart.CurrentRow.DataBoundItem is CartItem selectedCartItem)
        {
            // Remove the item from the cart
            _internalCart.Remove(selectedCartItem);

            // Recalculate availability
            UpdateAllButtonQuantities();
        }

        // Suppress the key press to prevent any unwanted sounds
        e.SuppressKeyPress = true;
    }


    private void txtItemsFilter_TextChanged(object? sender, EventArgs e)
    {
        // Call the method to filter and repopulate the item buttons based on the filter text
        PopulateFilteredItemButtons(txtItemsFilter.Text);
    }

    private void txtItemsFilter_Enter(object? sender, EventArgs e)
    {
        // Select all text in the filter textbox when it gains focus
        txtItemsFilter.SelectAll();
    }
}

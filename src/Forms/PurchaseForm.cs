/*
 * Lists canteen items in a grid and records a stock purchase for the chosen one through
 * CanteenPurchaseController. Selecting a row loads the item into _selectedItem and resets the
 * detail inputs. Clicking the button, or pressing Enter in the quantity box, validates the inputs,
 * asks for confirmation if the price changed, calls the controller and re-reads the item. It may
 * then write a cashbook outflow before reloading the grid with the same item still current.
 */
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Controllers;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Forms;

/// <summary>
/// Dialog for recording a new purchase of stock, which updates the item's
/// stock quantity and purchase price.
/// </summary>
public partial class PurchaseForm : Form
{
    private readonly IAppServices _services;
    private readonly CanteenPurchaseController _purchaseController;
    /// <summary>
    /// Null when no row is current, and the record handler then refuses to run; it is re-fetched
    /// after each purchase.
    /// </summary>
    private CanteenItem? _selectedItem;

    public PurchaseForm(IAppServices services)
    {
        InitializeComponent();

        ThemeManager.ApplyThemeToForm(this);

        _services = services;
        _purchaseController = new CanteenPurchaseController(_services.Canteen);

        lblFooter.Text = _services.Configuration.GetConfigValue("ContactInfo") ?? string.Empty;

        InitializeEventHandlers();
    }

    private void InitializeEventHandlers()
    {
        this.Load += PurchaseForm_Load;
        dgvCanteenItems.SelectionChanged += DgvCanteenItems_SelectionChanged;
        btnRecordPurchase.Click += BtnRecordPurchase_Click;

    }

    private void PurchaseForm_Load(object? sender, EventArgs e)
    {
        // Index 2 is "Manual Override" in the combo's item list, which the click handler maps to
        // ManualOverride.
        cmbCostMethod.SelectedIndex = 2;
        RefreshGrid();
    }

    /// <summary>
    /// Reloads canteen items, preserving and restoring the current selection.
    /// </summary>
    private void RefreshGrid()
    {
        // Read before rebinding, since rebinding can raise SelectionChanged, which replaces or
        // clears _selectedItem.
        int? currentId = _selectedItem?.Id;

        dgvCanteenItems.DataSource = null;
        // The projection's property names become the column names "Id" and "Name" that the
        // selection code looks up by string.
        dgvCanteenItems.DataSource = _services.Canteen.GetAllItems()
            .OrderBy(i => i.Name)
            .Select(i => new
            {
                i.Id,
                Name = i.Name,
                Stock = i.StockQuantity,
                Price = i.PurchasePrice
            })
            .ToList();

        if (dgvCanteenItems.Columns["Id"] != null)
        {
            dgvCanteenItems.Columns["Id"].Visible = false;
        }

         // Restore selection
        if (currentId.HasValue)
        {
            foreach (DataGridViewRow row in dgvCanteenItems.Rows)
            {
                if ((int)row.Cells["Id"].Value == currentId.Value)
                {
                    // As the current row, which the purchase reads, not only highlighted.
                    dgvCanteenItems.CurrentCell = row.Cells["Name"];
                    // If no row has the old Id, the grid keeps whichever row binding made current.
                    return;
                }
            }
        }

    }

    private void DgvCanteenItems_SelectionChanged(object? sender, EventArgs e)
    {
        // With no current row, the detail inputs are disabled so nothing can be submitted.
        if (dgvCanteenItems.CurrentRow?.DataBoundItem != null)
        {
            var id = (int)dgvCanteenItems.CurrentRow.Cells["Id"].Value;
            _selectedItem = _services.Canteen.GetItemById(id);

            if (_selectedItem != null)
            {
                lblSelectedItem.Text = $"Selected Item: {_selectedItem.Name}";
                // Pre-fill the form with the item's current price for convenience
                nudPurchasePrice.Value = _selectedItem.PurchasePrice;
                // Each new selection resets the method to Manual Override and the quantity to 1.
                cmbCostMethod.SelectedIndex = 2;
                nudQuantity.Value = 1;
                gbPurchaseDetails.Enabled = true;
            }
        }
        else
        {
            _selectedItem = null;
            gbPurchaseDetails.Enabled = false;
            lblSelectedItem.Text = "Selected Item: (None)";
        }
    }

    private void BtnRecordPurchase_Click(object? sender, EventArgs e)
    {
        if (_selectedItem == null)
        {
            MessageBox.Show("Please select an item from the list first.", "No Item Selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        var purchasePrice = nudPurchasePrice.Value;
        var quantity = (int)nudQuantity.Value;
        // Index 0, or -1 when nothing is selected, falls through to weighted average.
        var costMethod = cmbCostMethod.SelectedIndex switch
        {
            1 => CanteenPurchaseCostMethod.LastPurchaseCost,
            2 => CanteenPurchaseCostMethod.ManualOverride,
            _ => CanteenPurchaseCostMethod.WeightedAverageCost
        };

        if (quantity <= 0)
        {
            MessageBox.Show("Purchase quantity must be greater than zero.", "Invalid Quantity", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            nudQuantity.Focus();
            return;
        }

        if (purchasePrice <= 0)
        {
            MessageBox.Show("Purchase price must be greater than zero.", "Invalid Price", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            nudPurchasePrice.Focus();
            return;
        }

        // Confirm if the price has changed
        if (purchasePrice != _selectedItem.PurchasePrice)
        {
            var confirmResult = MessageBox.Show(
                "The purchase price has changed. This will update the cost basis for this item and affect future reporting. Do you want to continue?",
                "Confirm Price Change",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            if (confirmResult == DialogResult.No)
                return;
        }

        try
        {
            // Only these two exception types are shown to the user; any other exception propagates
            // out of the handler.
            _purchaseController.RecordPurchase(_selectedItem.Id, purchasePrice, quantity, costMethod);
        }
        catch (Exception ex) when (ex is ArgumentOutOfRangeException or InvalidOperationException)
        {
            MessageBox.Show(ex.Message, "Purchase Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        // Refresh the selected item to show the new stock level
        _selectedItem = _services.Canteen.GetItemById(_selectedItem.Id);

        var resultPriceLabel = costMethod == CanteenPurchaseCostMethod.WeightedAverageCost
            ? "New Average Cost"
            : "Updated Cost";

        var confirmationMessage = $"Successfully recorded purchase of {quantity} x '{_selectedItem.Name}'." +
            $"{Environment.NewLine}{Environment.NewLine}" +
            $"{resultPriceLabel}: {_selectedItem.PurchasePrice:C}" +
            $"{Environment.NewLine}" +
            $"New Stock Level: {_selectedItem.StockQuantity}";

        var autoCashbook = _services.Configuration.GetConfigValue("CanteenAutoCashbookEntry");

        // If the config option is absent, default to true (enabled).
        if (!bool.TryParse(autoCashbook, out var autoCashbookEnabled) || autoCashbookEnabled)
        {
            // Automatically add a cashbook entry for the purchase
            _services.Cashbook.Insert(new CashbookEntry
            {
                FlowType = CashFlowType.Out,
                Amount = quantity * purchasePrice,
                Category = "Stock Purchase",
                Description = $"Purchased {quantity} x '{_selectedItem.Name}'"
            });
        }

        MessageBox.Show(confirmationMessage, "Purchase Recorded", MessageBoxButtons.OK, MessageBoxIcon.Information);

        // Refresh the grid to show new stock
        RefreshGrid();
    }
    private void nudQuantity_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            // Goes through the same validation as a mouse click, and SuppressKeyPress keeps the
            // Enter key from being processed further.
            btnRecordPurchase.PerformClick();
            e.SuppressKeyPress = true;
        }
    }
}

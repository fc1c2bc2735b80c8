using System.ComponentModel;
using System.Reflection;
using Snooker_Manager_POS.Forms;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Models;

namespace SnookerManagerPOS.Tests;

public class CanteenSalesTests
{
    /// <summary>
    /// Read back by name so the returned item has its stored Id, which the tests use for the item
    /// button name and for re-reading stock.
    /// </summary>
    private static CanteenItem AddTea(IAppServices services, int stock)
    {
        services.Canteen.InsertItem(new CanteenItem { Name = "Tea", PurchasePrice = 30m, SalePrice = 50m, StockQuantity = stock });
        return services.Canteen.GetItemByName("Tea");
    }

    /// <summary>
    /// A one-line cart priced at the sale price, with OriginalItem pointing back at the stock item.
    /// </summary>
    private static List<CartItem> Cart(CanteenItem item, int quantity) =>
        new() { new CartItem { Name = item.Name, Price = item.SalePrice, Quantity = quantity, OriginalItem = item } };

    /// <summary>
    /// Single throws if the control is missing or the name matches twice, so a renamed control
    /// fails the test.
    /// </summary>
    private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

    /// <summary>
    /// Handlers are private instance methods, so they are called by reflection with
    /// EventArgs.Empty; a renamed handler makes GetMethod return null and the call throw.
    /// </summary>
    private static void Call(Form form, string handler, object sender = null) =>
        form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, new[] { sender, EventArgs.Empty });

    /// <summary>
    /// Pays on the payment form as the cashier does: picks the method, may change the amounts,
    /// presses Pay.
    /// </summary>
    private static DialogResult Pay(IAppServices services, string name, List<CartItem> cart, HeldCanteenBill held, string method, Action<CanteenPaymentForm> edit = null)
    {
        // The amount passed is the undiscounted cart total; any discount is entered on the form.
        using var form = new CanteenPaymentForm(name, cart.Sum(i => i.Price * i.Quantity), cart, services, held);
        // The radio button is "rb" plus the method, e.g. rbCash, rbCredit or rbSplit.
        Find<RadioButton>(form, "rb" + method).Checked = true;
        edit?.Invoke(form);
        Call(form, "BtnPay_Click");
        // Anything other than OK means the payment was refused.
        return form.DialogResult;
    }

    [Fact]
    public void WalkInCashSaleLowersTheStockAndBooksTheDiscountedTotal()
    {
        using var test = new TestServices();
        var services = test.Services;
        var tea = AddTea(services, 20);

        // 3 × 50 = 150, less the 10 discount, gives 140. 200 cash is tendered, but only the 140
        // sale is booked.
        Assert.Equal(DialogResult.OK, Pay(services, "Guest", Cart(tea, 3), null, "Cash", f =>
        {
            Find<NumericUpDown>(f, "nudDiscount").Value = 10m;
            Find<NumericUpDown>(f, "nudCash").Value = 200m;
        }));

        // 20 − 3 = 17.
        Assert.Equal(17, services.Canteen.GetItemById(tea.Id).StockQuantity);
        var entry = Assert.Single(services.Cashbook.GetAll());
        Assert.Equal((140m, CashFlowType.In), (entry.Amount, entry.FlowType));
        Assert.Equal(140m, Assert.Single(services.Canteen.GetAllStandaloneSales()).TotalAmount);
    }

    [Fact]
    public void MembersSaleOnCreditIsChargedToTheirBalance()
    {
        using var test = new TestServices();
        var services = test.Services;
        var tea = AddTea(services, 20);
        var ali = services.Members.Insert(new Member { Name = "Ali", MembershipId = "M1" });

        Assert.Equal(DialogResult.OK, Pay(services, "Ali", Cart(tea, 2), null, "Credit"));

        // 2 × 50 = 100 is charged. Debt is stored as a negative balance.
        Assert.Equal(-100m, services.Members.GetById(ali.Id).Balance);
        Assert.Equal(TransactionType.Credit, Assert.Single(services.Members.GetAllTransactions()).Type);
        // A credit sale books nothing in the cashbook.
        Assert.Empty(services.Cashbook.GetAll());
        Assert.Equal(18, services.Canteen.GetItemById(tea.Id).StockQuantity);
    }

    [Fact]
    public void HeldBillReloadedAndPaidIsSettledAndLeavesTheHeldList()
    {
        using var test = new TestServices();
        var services = test.Services;
        var tea = AddTea(services, 20);
        using var sales = new CanteenSalesForm(services);
        sales.Show();
        var teaButton = Find<Button>(sales, "btnItem_" + tea.Id);
        Find<TextBox>(sales, "txtCustomerName").Text = "Sam";
        // Two clicks on the same item give one cart line with quantity 2.
        Call(sales, "ItemButton_Click", teaButton);
        Call(sales, "ItemButton_Click", teaButton);
        Call(sales, "BtnHoldBill_Click");

        // Holding the bill already takes the stock: 20 − 2 = 18.
        Assert.Equal(18, services.Canteen.GetItemById(tea.Id).StockQuantity);
        var grid = Find<DataGridView>(sales, "dgvCart");
        Assert.Empty((BindingList<CartItem>)grid.DataSource);
        // Selecting the held bill reloads its name and cart. The loaded bill is read by reflection
        // so the payment form can settle it.
        Find<ListBox>(sales, "lstHeldBills").SelectedIndex = 0;
        var held = (HeldCanteenBill)typeof(CanteenSalesForm).GetField("_loadedHeldBill", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(sales);
        Assert.Equal("Sam", Find<TextBox>(sales, "txtCustomerName").Text);
        // One more tea is added to the reloaded bill. Stock then ends at 17, so the two held teas
        // are not taken a second time.
        Call(sales, "ItemButton_Click", Find<Button>(sales, "btnItem_" + tea.Id));
        var cart = ((BindingList<CartItem>)grid.DataSource).ToList();
        Assert.Equal(3, Assert.Single(cart).Quantity);

        // 100 cash + 50 bank covers 3 × 50 = 150.
        Assert.Equal(DialogResult.OK, Pay(services, "Sam", cart, held, "Split", f =>
        {
            Find<NumericUpDown>(f, "nudCash").Value = 100m;
            Find<NumericUpDown>(f, "nudBank").Value = 50m;
        }));

        Assert.Empty(services.Canteen.GetAllHeldBills());
        Assert.Equal(17, services.Canteen.GetItemById(tea.Id).StockQuantity);
        // Ordered by FlowType so the check does not depend on insert order. This expects In to
        // sort before BankIn.
        Assert.Equal(new[] { (100m, CashFlowType.In), (50m, CashFlowType.BankIn) },
            services.Cashbook.GetAll().OrderBy(e => e.FlowType).Select(e => (e.Amount, e.FlowType)));
    }

    [Fact]
    public void WalkInCannotBuyOnCreditAndNothingIsBooked()
    {
        using var test = new TestServices();
        var services = test.Services;
        var tea = AddTea(services, 20);

        // No member is named Guest, so a credit sale is refused.
        Assert.NotEqual(DialogResult.OK, Pay(services, "Guest", Cart(tea, 1), null, "Credit"));

        Assert.Contains("non-registered", test.Notifications.Shown.Single(m => m.Type == NotificationType.Error).Message);
        Assert.Equal(20, services.Canteen.GetItemById(tea.Id).StockQuantity);
        Assert.Empty(services.Cashbook.GetAll());
        Assert.Empty(services.Canteen.GetAllStandaloneSales());
    }

    [Fact]
    public void ItemOutOfStockIsSoldOnlyWhenOversellingIsOn()
    {
        using var test = new TestServices();
        var services = test.Services;
        var tea = AddTea(services, 0);
        // The setting is stored as the strings "True" and "False". A fresh form is opened after
        // each change.
        services.Configuration.SetConfigValue("AllowOverselling", "False");
        using (var sales = new CanteenSalesForm(services))
        {
            sales.Show();
            // With no stock and overselling off, the item button is disabled.
            Assert.False(Find<Button>(sales, "btnItem_" + tea.Id).Enabled);
        }

        services.Configuration.SetConfigValue("AllowOverselling", "True");
        using (var sales = new CanteenSalesForm(services))
        {
            sales.Show();
            Assert.True(Find<Button>(sales, "btnItem_" + tea.Id).Enabled);
        }
        Assert.Equal(DialogResult.OK, Pay(services, "Guest", Cart(tea, 1), null, "Cash"));
        // The sale at zero stock drives the stock negative: 0 − 1 = −1.
        Assert.Equal(-1, services.Canteen.GetItemById(tea.Id).StockQuantity);
    }
}

/*
 * UI tests drive the running app as client 1 through the points overview, the voucher redemption
 * list, the list of redeemed vouchers and the invoice scanner, and check screen texts against the
 * shop server's answers. The constructor logs the client in, starts the app and waits for Home's
 * data. Dispose clears the camera code the scanner reads, closes popups and wipes the saved
 * settings, so the next test logs in afresh. OpenPoints runs first in the points tests and again
 * afterwards to read the changed totals. Every read and tap goes through Phone, which runs it on
 * the app's main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using draritra.Phone;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace draritra.Tests
{
    /// <summary>Points and vouchers, and the invoice QR code, for client 1 who logged in earlier on this phone.</summary>
    public class LoyaltyTests : IDisposable
    {
        /// <summary>
        /// The app started for this test; every helper reads its current screen through it.
        /// </summary>
        readonly App app;

        public LoyaltyTests()
        {
            Phone.LogIn(1);
            app = Phone.StartApp();
            var home = Phone.Screen(app);
            // Waiting for a Home item's name keeps the tests from touching Home before its data
            // has arrived.
            Phone.WaitUntil(() => Phone.Texts(home).Contains("Samsung Split AC 1.5HP"), "Home's latest items");
        }

        public void Dispose()
        {
            // Without this, a scanner opened by a later test would still get this test's invoice
            // code.
            PhoneDevice.CameraCode = null;
            // Popups still shown are removed one by one on the main thread until the stack is
            // empty.
            Phone.OnMainThread(() =>
            {
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(false);
            });
            // Clears the settings that LogIn wrote, so the next constructor sets them up again.
            UserSettings.ClearAllData();
        }

        void OpenFromMenu(string name) => InformationTests.OpenFromMenu(app, name);

        /// <summary>Opens the points and vouchers overview and waits for its numbers: (points, vouchers).</summary>
        (int points, int vouchers) OpenPoints()
        {
            OpenFromMenu("Payment");
            var page = Assert.IsType<PaymentPage>(Phone.Screen(app));
            var numbers = new List<int>();
            Phone.WaitUntil(() =>
            {
                var texts = Phone.Texts(page);
                // Only texts after the "Your Points" label are kept, in screen order: the first
                // number is the points and the second the voucher count.
                numbers = texts.Skip(texts.IndexOf("Your Points")).Where(t => int.TryParse(t, out _)).Select(int.Parse).ToList();
                // The wait ends only when exactly two numbers show, the points are above zero and
                // the sync spinner has stopped, so values read during a refresh are not returned.
                return numbers.Count == 2 && numbers[0] > 0 && !page.FindByName<ActivityIndicator>("syncIndicator").IsRunning;
            }, "the client's points and vouchers");
            return (numbers[0], numbers[1]);
        }

        /// <summary>
        /// Fires the view's single tap recognizer; Single throws if the view has none or more than
        /// one.
        /// </summary>
        static void Tap(Element view) =>
            Phone.OnMainThread(() => ((View)view).GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped((View)view));

        /// <summary>The voucher rows of the redeem list: each voucher and its "Redeem" link.</summary>
        static List<(Voucher voucher, Label redeem)> RedeemRows(RedeemVoucherPage page)
        {
            var list = page.FindByName<ListView>("VoucherList");
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            List<(Voucher voucher, Label redeem)> rows = null;
            // Cells are read on the main thread; each row pairs the cell's bound voucher with the
            // one label in it that reads "Redeem".
            Phone.OnMainThread(() => rows = Enumerable.Range(0, cells.Count)
                .Select(i => ((Voucher)cells[i].BindingContext, Phone.Views(cells[i]).OfType<Label>().Single(l => l.Text == "Redeem")))
                .ToList());
            return rows;
        }

        [Fact]
        public void RedeemsAVoucherWithPointsAndListsItInMyVouchers()
        {
            var (points, vouchers) = OpenPoints();
            var overview = Phone.Screen(app);

            // The overview holds a single "Redeem" label, and tapping it pushes the redeem page.
            Tap(Phone.Views(overview).OfType<Label>().Single(l => l.Text == "Redeem"));
            var redeemPage = Assert.IsType<RedeemVoucherPage>(overview.Navigation.NavigationStack.Last());
            var rows = RedeemRows(redeemPage);
            Assert.Equal(new[] { "500 EGP off", "10% off" }, rows.Select(r => r.voucher.Title));
            // A voucher's Redeem link shows exactly when its point cost is within the client's
            // points.
            Assert.All(rows, r => Assert.Equal(r.voucher.Points <= points, r.redeem.IsVisible));

            var tenPercent = rows.Single(r => r.voucher.Title == "10% off");
            Assert.True(tenPercent.redeem.IsVisible);
            Tap(tenPercent.redeem);
            Phone.WaitUntil(() => overview.Navigation.NavigationStack.Last() == overview, "the overview after redeeming");
            // Example: with 400 points and 2 vouchers before, the overview must show 150 and 3
            // after the 250-point voucher.
            Phone.WaitUntil(() => Phone.Texts(overview).Contains((points - 250).ToString()) && Phone.Texts(overview).Contains((vouchers + 1).ToString()),
                "the points less the voucher's 250 and one voucher more");

            Tap(Phone.Views(overview).OfType<Label>().Single(l => l.Text == "Redeem"));
            var rowsAfterRedeem = RedeemRows(Assert.IsType<RedeemVoucherPage>(overview.Navigation.NavigationStack.Last()));
            // On the reopened redeem list, the link of the voucher just redeemed is hidden.
            Assert.False(rowsAfterRedeem.Single(r => r.voucher.Title == "10% off").redeem.IsVisible);
            Phone.OnMainThread(() => overview.Navigation.PopAsync());

            // The link to the client's vouchers is the overview's only StackLayout with a gesture
            // recognizer.
            var myVouchersLink = Phone.Views(overview).OfType<StackLayout>().Single(s => s.GestureRecognizers.Count > 0);
            Tap(myVouchersLink);
            var myVouchers = Assert.IsType<MyVoucherPage>(overview.Navigation.NavigationStack.Last());
            var mine = myVouchers.FindByName<ListView>("myVoucherList").ItemsSource.Cast<ClientVoucher>().ToList();
            Assert.Equal(vouchers + 1, mine.Count);
            // The list must hold the new voucher, valid for more than two months from now.
            Assert.Contains(mine, v => v.Voucher.Title == "10% off" && v.ValidTill > DateTime.Now.AddMonths(2));
        }

        [Fact]
        public void ScannedInvoiceCodeAddsItsPointsOnce()
        {
            var (before, _) = OpenPoints();

            // Set before the menu opens the scanner, so this is the code the scanner hands back to
            // the app.
            PhoneDevice.CameraCode = "INV-2024-0002";
            OpenFromMenu("Scan QR Code");
            Phone.WaitUntil(() => Phone.Screen(app) is ScanQRPage, "the scanned invoice");
            var scanPage = Phone.Screen(app);
            Assert.Contains("INV-2024-0002", Phone.Texts(scanPage));
            var getPoints = Phone.Views(scanPage).OfType<Label>().Single(l => l.Text == "Get Invoice Points");
            Tap(getPoints);
            // Each claim answers with one popup; it is closed before the second tap so the next
            // wait sees only the new one.
            Phone.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 1, "the result");
            Assert.Contains("Success!", Phone.Texts(PopupNavigation.Instance.PopupStack[0]).Select(t => t.Trim()));
            Phone.OnMainThread(() => PopupNavigation.Instance.PopAsync(false));

            // The same invoice a second time: the server's reason shows and no points are added.
            Tap(getPoints);
            Phone.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 1, "the second result");
            Assert.Contains("Sorry, An error occurred!" + System.Environment.NewLine + "عذرا، حدث خطأ!" + System.Environment.NewLine + "The points of this invoice have already been collected.", Phone.Texts(PopupNavigation.Instance.PopupStack[0]).Select(t => t.Trim()));

            // Two claims of the same invoice raise the points by 75 only once.
            Assert.Equal(before + 75, OpenPoints().points);
        }

        [Fact]
        public void ClosingTheScannerWithoutACodeOpensNothing()
        {
            var home = Phone.Screen(app);
            // With no camera code the scanner returns nothing, and Home stays the current page.
            PhoneDevice.CameraCode = null;
            OpenFromMenu("Scan QR Code");
            Assert.Same(home, Phone.Screen(app));
        }
    }
}

/*
 * Drives the pallet-move screen end to end through the Terminal helper. Each test starts the
 * "presun" screen, feeds scans into named text boxes, clicks buttons, answers message boxes and
 * checks the texts and list rows shown. The expected pallets, positions and goods are those of the
 * warehouse data the screen's service loads, with three planned moves in the order Paleta1,
 * Paleta2, Paleta3. Every test ends by clicking butPrerusit.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace TalriVel.Tests
{
    public class FrmPlanPrPaletTests
    {
        /// <summary>
        /// These are the 18-digit pallet numbers of the three planned moves, in the order the
        /// screen loads them.
        /// </summary>
        private const string Paleta1 = "385940000000000017";
        private const string Paleta2 = "385940000000000024";
        private const string Paleta3 = "385940000000000031";

        [Fact]
        public void ScanningThePalletAndItsTargetConfirmsTheMoveAndShowsTheNext()
        {
            DialogResult result = Terminal.Run("presun", t =>
            {
                // The first planned move loads by itself once the screen opens, so the test waits
                // for it before reading any field.
                t.WaitFor(() => t.Text("txtPaleta") == Paleta1);
                Assert.Equal("R-01-01", t.Text("txtZ"));
                t.Scan("txtPaleta", Paleta1);
                // Scanning the right target confirms the move, and the next planned move, Paleta2
                // to A-01-02, is then loaded.
                t.Scan("txtDo", "A-01-01");
                t.WaitFor(() => t.Text("txtPaleta") == Paleta2);
                Assert.Equal("A-01-02", t.Text("txtDo"));
                t.Scan("txtPaleta", Paleta2);
                // Focus moving to txtDo shows the pallet scan was accepted. The test then leaves
                // without confirming this second move.
                t.WaitFor(() => t.Focused("txtDo"));
                t.Click("butPrerusit");
            });
            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void AWrongPalletOrTargetIsRefused()
        {
            Terminal.Run("presun", t =>
            {
                t.WaitFor(() => t.Text("txtPaleta") == Paleta1);
                t.Scan("txtPaleta", Paleta2);
                // The expected text is the CisChyba entry for code 12.
                Assert.Equal("Naskenovaná paleta nepatří k přesunu.", t.Answer(DialogResult.OK));
                t.Scan("txtPaleta", Paleta1);
                t.Scan("txtDo", "A-02-02");
                // A wrong target gets the screen's own message rather than a coded error, and the
                // move stays loaded until the right target is scanned.
                Assert.Equal("Naskenujte správný kód pozice", t.Answer(DialogResult.OK));
                t.Scan("txtDo", "A-01-01");
                t.WaitFor(() => t.Text("txtPaleta") == Paleta2);
                t.Click("butPrerusit");
            });
        }

        [Fact]
        public void PalletInfoListsItsGoodsUntilZeroIsPressed()
        {
            Terminal.Run("presun", t =>
            {
                t.WaitFor(() => t.Text("txtPaleta") == Paleta1);
                t.Click("butInfo");
                Form info = t.Open<FormInfo_Big>();
                Assert.Equal("Paleta " + Paleta1 + " na pozici R-01-01", t.Text("lblInfo", info));
                // Each row holds GTIN, name, quantity and unit, so 120 pieces of one item are on
                // Paleta1.
                Assert.Equal(new[] { "08594000000011 | Minerální voda 1,5 l | 120 | ks" }, t.Rows("lstInfo", info));
                t.Key('0', info);
                t.WaitFor(() => !info.Modal);
                t.Click("butPrerusit");
            });
        }

        [Fact]
        public void TheMoveChosenFromTheListIsLoaded()
        {
            Terminal.Run("presun", t =>
            {
                t.WaitFor(() => t.Text("txtPaleta") == Paleta1);
                t.Click("btnSeznamPal");
                Form list = t.Open<FrmSeznamPalet>();
                // The list shows all three planned moves, each with its current and target
                // position.
                Assert.Equal(
                    new[] { Paleta1 + " | R-01-01 | A-01-01", Paleta2 + " | R-01-02 | A-01-02", Paleta3 + " | R-02-01 | A-02-01" },
                    t.Rows("lstPalety", list));
                // Cancelling the list keeps the move that was already loaded, as the next
                // assertion checks.
                t.Key('0', list);
                t.WaitFor(() => !list.Modal);
                Assert.Equal(Paleta1, t.Text("txtPaleta"));

                t.Click("btnSeznamPal");
                list = t.Open<FrmSeznamPalet>();
                // Item 2 is the third row, Paleta3. Choosing it makes the screen load that move in
                // place of Paleta1.
                t.Ui(() => ((ListView)list.Controls.Find("lstPalety", true)[0]).Items[2].Selected = true);
                t.Click("butVybrat", list);
                t.WaitFor(() => t.Text("txtPaleta") == Paleta3);
                t.Scan("txtPaleta", Paleta3);
                t.WaitFor(() => t.Focused("txtDo"));
                t.Click("butPrerusit");
            });
        }

        [Fact]
        public void ALostServiceIsReportedOnEachButtonAndTheScreenGoesOn()
        {
            DialogResult result = Terminal.Run("presun", t =>
            {
                t.WaitFor(() => t.Text("txtPaleta") == Paleta1);
                // LoseService returns the action that brings the service back. Until that action
                // runs, each of the four buttons must report the lost signal and leave the screen
                // open.
                Action restore = t.LoseService();
                foreach (string button in new[] { "butInfo", "btnSeznamPal", "btnZrusitPresun", "butPrerusit" })
                {
                    t.Click(button);
                    // Cancelling a move asks for confirmation first. It is answered Yes so that
                    // the request is actually attempted.
                    if (button == "btnZrusitPresun")
                    {
                        t.Answer(DialogResult.Yes);
                    }
                    // Each click raises two message boxes closed with OK, and the second one
                    // carries the lost-signal text.
                    t.Answer(DialogResult.OK);
                    Assert.Equal("Není signál. Nelze zpracovat požadavek.", t.Answer(DialogResult.OK));
                }
                restore();
                // Once the service is back, the same move, Paleta1, still accepts its pallet scan.
                t.Click("butStorno");
                t.Scan("txtPaleta", Paleta1);
                t.WaitFor(() => t.Focused("txtDo"));
                t.Click("butPrerusit");
            });
            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void CancellingAMoveAsksFirstThenLoadsTheNext()
        {
            Terminal.Run("presun", t =>
            {
                t.WaitFor(() => t.Text("txtPaleta") == Paleta1);
                t.Click("btnZrusitPresun");
                // Answering No leaves the move loaded.
                Assert.Equal("Chcete opravdu zrušit přesun?", t.Answer(DialogResult.No));
                Assert.Equal(Paleta1, t.Text("txtPaleta"));
                t.Click("btnZrusitPresun");
                t.Answer(DialogResult.Yes);
                t.WaitFor(() => t.Text("txtPaleta") == Paleta2);
                t.Click("btnZrusitPresun");
                t.Answer(DialogResult.Yes);
                t.WaitFor(() => t.Text("txtPaleta") == Paleta3);
                t.Click("btnZrusitPresun");
                t.Answer(DialogResult.Yes);
                // With all three moves cancelled, loading the next one gives code 10; its text is
                // shown and the pallet field is cleared.
                Assert.Equal("Není žádný plánovaný přesun.", t.Answer(DialogResult.OK));
                t.WaitFor(() => t.Text("txtPaleta") == "");
                t.Click("butPrerusit");
            });
        }
    }
}

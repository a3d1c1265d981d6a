/*
 * Drives the receipt screen through Terminal.Run as a user at the scanner would. Each test scans
 * codes into fields once they have the focus, clicks buttons or presses menu keys on a second
 * thread, answers message boxes and checks the result the dialog ends with. A receipt number comes
 * first, then a pallet label, then a goods code. Saving a pallet clears the pallet field but keeps
 * the receipt, so the next pallet can follow.
 */
using System.Windows.Forms;
using Xunit;

namespace TalriVel.Tests
{
    public class FrmPrijemMraTests
    {
        // SSCC pallet labels: "00", the 18-digit pallet number, "90" and the rest.
        private const string Paleta1 = "0038594000000000012390";
        private const string Paleta2 = "0038594000000000013090";

        [Fact]
        public void GoodsAreSavedPalletByPalletAndTheCompleteReceiptCloses()
        {
            DialogResult result = Terminal.Run("prijem", t =>
            {
                t.Scan("txtPrijemka", "PR0001");
                t.WaitFor(() => t.Focused("txtPaleta"));
                Assert.Equal("Příjemka PR0001: naskenuj paletu", t.Text("lblInfo"));
                t.Scan("txtPaleta", Paleta1);
                t.WaitFor(() => t.Focused("txtZbozi"));
                // The screen keeps only the 18 digits between the label's leading 00 and its
                // closing 90.
                Assert.Equal("385940000000000123", t.Text("txtPaleta"));
                t.Scan("txtZbozi", "0208594000000011\u001d3724");
                t.WaitFor(() => t.Text("txtKus") == "24");
                Assert.Equal("0208594000000011 3724", t.Text("txtZbozi"));
                t.Click("butUlozPaletu");
                t.WaitFor(() => t.Text("txtPaleta") == "");
                Assert.Equal("PR0001", t.Text("txtPrijemka"));
                t.Scan("txtPaleta", Paleta2);
                t.Scan("txtZbozi", "0208594000000028\u001d3712");
                t.WaitFor(() => t.Text("txtKus") == "12");
                // Key 2 after the second pallet closes the receipt without any message box, so the
                // dialog ends with OK.
                t.Key('2');
            });
            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void ALostServiceWhileSavingIsReportedAndTheGoodsStay()
        {
            DialogResult result = Terminal.Run("prijem", t =>
            {
                t.Scan("txtPrijemka", "PR0001");
                t.Scan("txtPaleta", Paleta1);
                t.Scan("txtZbozi", "0208594000000011\u001d3724");
                t.WaitFor(() => t.Text("txtKus") == "24");
                // The service is not brought back, so saving fails with a caught error, the
                // scanned goods stay in the field, and key 0 then leaves with Cancel.
                t.LoseService();
                t.Click("butUlozPaletu");
                Assert.StartsWith("Zachycena chyba: ", t.Answer(DialogResult.OK));
                Assert.Equal("0208594000000011 3724", t.Text("txtZbozi"));
                t.Key('0');
            });
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void AShortReceiptClosesOnlyWhenTheUserConfirms()
        {
            DialogResult result = Terminal.Run("prijem", t =>
            {
                t.Scan("txtPrijemka", "PR0002");
                t.WaitFor(() => t.Focused("txtPaleta"));
                // PR0002 is closed with nothing received, so key 2 asks first. No keeps the screen
                // on the same receipt, and Yes on the second try ends the dialog with OK.
                t.Key('2');
                Assert.Equal("Přijaté množství nesouhlasí s příjemkou. Chcete příjemku přesto uzavřít?", t.Answer(DialogResult.No));
                Assert.Equal("PR0002", t.Text("txtPrijemka"));
                t.Key('2');
                t.Answer(DialogResult.Yes);
            });
            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void InterruptingEndsTheScreenWithCancel()
        {
            DialogResult result = Terminal.Run("prijem", t =>
            {
                t.Scan("txtPrijemka", "PR0001");
                t.WaitFor(() => t.Focused("txtPaleta"));
                // Key 1 ends the screen at once with Cancel, with no box to answer.
                t.Key('1');
            });
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void CodesOfTheWrongKindAreRefused()
        {
            DialogResult result = Terminal.Run("prijem", t =>
            {
                t.Scan("txtPrijemka", "PR9999");
                Assert.Equal("Příjemka neexistuje.", t.Answer(DialogResult.OK));
                t.WaitFor(() => t.Text("txtPrijemka") == "");
                t.Scan("txtPrijemka", "PR0001");
                // The pallet field needs the whole 22-character label. A bare 18-digit number, or
                // a label ending in 91, gets the same refusal.
                t.Scan("txtPaleta", "385940000000000123");
                Assert.Equal("Kód není paletový kód SSCC: musí začínat 00 a mít 90 na 21. znaku.", t.Answer(DialogResult.OK));
                t.Scan("txtPaleta", "0038594000000000012391");
                Assert.Equal("Kód není paletový kód SSCC: musí začínat 00 a mít 90 na 21. znaku.", t.Answer(DialogResult.OK));
                t.Scan("txtPaleta", Paleta1);
                // A goods code must start with 02. A well-formed code whose item is not on the
                // receipt is refused as well and leaves txtKus empty.
                t.Scan("txtZbozi", "0108594000000011\u001d3724");
                Assert.Equal("Kód není kód zboží: musí začínat 02 a mít aspoň 21 znaků.", t.Answer(DialogResult.OK));
                t.Scan("txtZbozi", "0208594000000042\u001d3710");
                Assert.Equal("Zboží není na příjemce.", t.Answer(DialogResult.OK));
                Assert.Equal("", t.Text("txtKus"));
                t.Key('0');
            });
            Assert.Equal(DialogResult.Cancel, result);
        }
    }
}

/*
 * A full-screen cancel-only dialog that lists the rows of the first table of a caller-supplied
 * DataSet, with the caller's text shown in a label above the list. The caller sets dsZbozi and
 * optionally szInfo, then shows the form. On Load the form goes full screen and ReadZbozi fills
 * the list. Key presses from the form, list and button are routed to SetKey, where '0' (or Enter
 * on the Storno button) closes the dialog with Cancel.
 */
namespace TalriVel
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormInfo_Big : Form
    {
        /// <summary>
        /// Receives the integer value of each row's first column, in the same order as the items
        /// added to lstInfo.
        /// </summary>
        private ArrayList _lstInfo = new ArrayList();
        private Button butStorno;
        private DataSet _dsZbozi;
        private ColumnHeader Jednotky;
        private Label lblInfo;
        private ListView lstInfo;
        private ColumnHeader Mnozstvi;
        private ColumnHeader Nazev;
        private ColumnHeader Zbozi;

        public FormInfo_Big()
        {
            this.InitializeComponent();
        }

        private void butStorno_Click(object sender, EventArgs e)
        {
            // Cancel is the dialog's only result, so a ShowDialog caller always sees Cancel.
            base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void FormInfo_KeyPress(object sender, KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            this.SetKey(cText, e);
        }

        private void FormInfo_Load(object sender, EventArgs e)
        {
            // Sizing runs before filling, so dsZbozi must already be set when the form is shown.
            this.NastavVelikostFormulare();
            this.ReadZbozi(this.dsZbozi);
        }

        private void InitializeComponent()
        {
            this.butStorno = new System.Windows.Forms.Button();
            this.lstInfo = new System.Windows.Forms.ListView();
            this.Zbozi = new System.Windows.Forms.ColumnHeader();
            this.Nazev = new System.Windows.Forms.ColumnHeader();
            this.Mnozstvi = new System.Windows.Forms.ColumnHeader();
            this.Jednotky = new System.Windows.Forms.ColumnHeader();
            this.lblInfo = new System.Windows.Forms.Label();
            base.SuspendLayout();
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15f, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(500, 353);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(135, 69);
            this.butStorno.TabIndex = 2;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new KeyPressEventHandler(this.but_KeyPress);
            this.lstInfo.Columns.Add(this.Zbozi);
            this.lstInfo.Columns.Add(this.Nazev);
            this.lstInfo.Columns.Add(this.Mnozstvi);
            this.lstInfo.Columns.Add(this.Jednotky);
            this.lstInfo.Font = new System.Drawing.Font("Tahoma", 15f, System.Drawing.FontStyle.Regular);
            this.lstInfo.FullRowSelect = true;
            this.lstInfo.Location = new System.Drawing.Point(8, 82);
            this.lstInfo.Name = "lstInfo";
            this.lstInfo.Size = new System.Drawing.Size(627, 265);
            this.lstInfo.TabIndex = 1;
            this.lstInfo.View = System.Windows.Forms.View.Details;
            this.lstInfo.KeyPress += new KeyPressEventHandler(this.but_KeyPress);
            this.Zbozi.Text = "Zboží";
            this.Zbozi.Width = 200;
            this.Nazev.Text = "Název";
            this.Nazev.Width = 200;
            this.Mnozstvi.Text = "Množství";
            this.Mnozstvi.Width = 100;
            this.Jednotky.Text = "Jednotky";
            this.Jednotky.Width = 100;
            this.lblInfo.ForeColor = System.Drawing.Color.Black;
            this.lblInfo.Location = new System.Drawing.Point(8, 4);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(627, 48);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            base.ClientSize = new System.Drawing.Size(638, 425);
            base.ControlBox = false;
            base.Controls.Add(this.lblInfo);
            base.Controls.Add(this.lstInfo);
            base.Controls.Add(this.butStorno);
            base.MaximizeBox = false;
            base.Name = "FormInfo_Big";
            this.Text = "Info o paletě";
            base.Load += new EventHandler(this.FormInfo_Load);
            base.KeyPress += new KeyPressEventHandler(this.FormInfo_KeyPress);
            base.ResumeLayout(false);
        }

        private void NastavVelikostFormulare()
        {
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            // After switching to full screen, the height is cut by 20 pixels, for example from 320
            // to 300.
            this.Size = new Size(base.Size.Width, base.Size.Height - 20);
        }

        private void but_KeyPress(object sender, KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            // Backspace is ignored and never reaches SetKey.
            if (c != '\b')
            {
                // Enter on the Storno button is mapped to '0', so it closes the dialog just as the
                // '0' key does.
                if ((c == '\r') && (sender.GetType() == typeof(Button)))
                {
                    Button button = (Button)sender;
                    if (button == this.butStorno)
                    {
                        c = '0';
                    }
                }
                this.SetKey(c, e);
            }
        }

        public void SetKey(char cText, KeyPressEventArgs e)
        {
            // Only '0' is acted on, and other keys are left unhandled for normal processing.
            switch (cText)
            {
                case '0':
                {
                    this.butStorno.Focus();
                    this.butStorno_Click(this.butStorno, e);
                    // Marking the event handled stops the '0' from being processed further.
                    e.Handled = true;
                    break;
                }
            }
        }

        private void txtInfo_KeyPress(object sender, KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            this.SetKey(cText, e);
        }

        /// <summary>
        /// Returns true after filling, or false after showing any exception, such as a first column
        /// that can't convert to int.
        /// </summary>
        private bool ReadZbozi(DataSet dsZbozi)
        {
            try
            {
                this.lstInfo.Items.Clear();
                this._lstInfo.Clear();
                Cursor.Current = Cursors.WaitCursor;
                if (dsZbozi.Tables.Count > 0)
                {
                    DataTable table = dsZbozi.Tables[0];
                    foreach (DataRow row in table.Rows)
                    {
                        int length = row.ItemArray.Length;
                        ListViewItem item = new ListViewItem();
                        // For a row [17, "A", "B", 3, "ks"], 17 goes to _lstInfo, "A" becomes the
                        // item text, and "B", "3" and "ks" become subitems under the remaining
                        // headers.
                        for (int i = 0; i < length; i++)
                        {
                            object cell = row[i];
                            if (i == 0)
                            {
                                this._lstInfo.Add(Convert.ToInt32(cell));
                            }
                            else if (i == 1)
                            {
                                if (cell != null)
                                {
                                    item.Text = cell.ToString();
                                }
                                else
                                {
                                    item.Text = "";
                                }
                            }
                            else if (cell != null)
                            {
                                item.SubItems.Add(cell.ToString());
                            }
                            else
                            {
                                item.SubItems.Add("");
                            }
                        }
                        this.lstInfo.Items.Add(item);
                    }
                    // The first row is selected and focused so that arrow keys work at once.
                    if (this.lstInfo.Items.Count > 0)
                    {
                        this.lstInfo.Focus();
                        this.lstInfo.Items[0].Selected = true;
                        this.lstInfo.Items[0].Focused = true;
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Chybný parametr. " + exception.Message, "!!! Chyba !!!");
                return false;
            }
            finally
            {
                // The wait cursor is reset on both success and failure.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Only read once, on Load, so later changes don't refresh the list.
        /// </summary>
        public DataSet dsZbozi
        {
            get
            {
                return this._dsZbozi;
            }
            set
            {
                this._dsZbozi = value;
            }
        }

        /// <summary>
        /// Reads and writes the label text directly, with no stored copy.
        /// </summary>
        public string szInfo
        {
            get
            {
                return this.lblInfo.Text;
            }
            set
            {
                this.lblInfo.Text = value;
            }
        }
    }
}

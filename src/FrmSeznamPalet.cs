/*
 * Shows the rows of the first table of SeznamPalDataset in a three-column list. Vybrat or Enter
 * returns the integer from column 0 of the selected row in IDPresunLotoPal and closes with OK,
 * while Storno or the key '0' closes with Cancel. The Load handler fills _lstPalety in step with
 * the list items, so a selected item's index maps back to its row's ID. Key presses from the form,
 * the list and the cancel button all go through but_KeyPress into SetKey.
 */
namespace TalriVel
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// List of the planned pallet moves; the chosen move's ID is returned in IDPresunLotoPal.
    /// </summary>
    public class FrmSeznamPalet : Form
    {
        /// <summary>
        /// Holds column 0 of each row in the same order as the list items. The two must stay
        /// aligned, because the selected item's index is used to read this list.
        /// </summary>
        private ArrayList _lstPalety = new ArrayList();
        private Button butStorno;
        private Button butVybrat;
        private ColumnHeader Do;
        private Label lblInfo;
        private ListView lstPalety;
        private ColumnHeader Paleta;
        private ColumnHeader Z;

        /// <summary>
        /// The list comes from SeznamPalDataset, which the caller fills from the service.
        /// </summary>
        public FrmSeznamPalet(CallWebServicesProject.TerminalWebService terminalWS)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Must be set before the form is shown, because the Load handler reads its first table.
        /// </summary>
        public DataSet SeznamPalDataset { get; set; }

        /// <summary>
        /// Stays 0 unless a row is chosen with Vybrat or Enter.
        /// </summary>
        public int IDPresunLotoPal { get; private set; }

        private void butStorno_Click(object sender, EventArgs e)
        {
            base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            base.Close();
        }

        private void butVybrat_Click(object sender, EventArgs e)
        {
            // With nothing selected, Vybrat does nothing and the form stays open.
            if (this.lstPalety.SelectedIndices.Count > 0)
            {
                // Column 0 of each row is kept in _lstPalety at the index of its list item.
                this.IDPresunLotoPal = (int)this._lstPalety[this.lstPalety.SelectedIndices[0]];
                base.DialogResult = System.Windows.Forms.DialogResult.OK;
                base.Close();
            }
        }

        private void FrmSeznamPalet_Load(object sender, EventArgs e)
        {
            this.NastavVelikostFormulare();
            // For a table of ID, Paleta, Z and Do, each item shows Paleta, with Z and Do as
            // subitems, matching the three column headers.
            foreach (DataRow row in this.SeznamPalDataset.Tables[0].Rows)
            {
                // Convert.ToInt32 throws on DBNull or on a non-numeric value, so column 0 must
                // hold a number.
                this._lstPalety.Add(Convert.ToInt32(row[0]));
                ListViewItem item = new ListViewItem(Convert.ToString(row[1]));
                for (int i = 2; i < row.ItemArray.Length; i++)
                {
                    item.SubItems.Add(Convert.ToString(row[i]));
                }
                this.lstPalety.Items.Add(item);
            }
            // Selecting the first item lets Enter choose it at once. An empty table leaves nothing
            // selected, so Enter then does nothing.
            if (this.lstPalety.Items.Count > 0)
            {
                this.lstPalety.Focus();
                this.lstPalety.Items[0].Selected = true;
                this.lstPalety.Items[0].Focused = true;
            }
        }

        private void InitializeComponent()
        {
            this.butStorno = new System.Windows.Forms.Button();
            this.butVybrat = new System.Windows.Forms.Button();
            this.lstPalety = new System.Windows.Forms.ListView();
            this.Paleta = new System.Windows.Forms.ColumnHeader();
            this.Z = new System.Windows.Forms.ColumnHeader();
            this.Do = new System.Windows.Forms.ColumnHeader();
            this.lblInfo = new System.Windows.Forms.Label();
            base.SuspendLayout();
            this.butStorno.Location = new System.Drawing.Point(124, 220);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(107, 41);
            this.butStorno.TabIndex = 3;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new KeyPressEventHandler(this.but_KeyPress);
            this.butVybrat.Location = new System.Drawing.Point(3, 220);
            this.butVybrat.Name = "butVybrat";
            this.butVybrat.Size = new System.Drawing.Size(108, 41);
            this.butVybrat.TabIndex = 2;
            this.butVybrat.Text = "Vybrat";
            this.butVybrat.Click += new EventHandler(this.butVybrat_Click);
            this.lstPalety.Columns.Add(this.Paleta);
            this.lstPalety.Columns.Add(this.Z);
            this.lstPalety.Columns.Add(this.Do);
            this.lstPalety.FullRowSelect = true;
            this.lstPalety.HideSelection = false;
            this.lstPalety.Location = new System.Drawing.Point(3, 34);
            this.lstPalety.MultiSelect = false;
            this.lstPalety.Name = "lstPalety";
            this.lstPalety.Size = new System.Drawing.Size(228, 180);
            this.lstPalety.TabIndex = 1;
            this.lstPalety.View = System.Windows.Forms.View.Details;
            this.lstPalety.KeyPress += new KeyPressEventHandler(this.but_KeyPress);
            this.Paleta.Text = "Paleta";
            this.Paleta.Width = 126;
            this.Z.Text = "Z";
            this.Z.Width = 50;
            this.Do.Text = "Do";
            this.Do.Width = 50;
            this.lblInfo.ForeColor = System.Drawing.Color.Black;
            this.lblInfo.Location = new System.Drawing.Point(3, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(228, 31);
            this.lblInfo.Text = "Vyber paletu k přesunu";
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            base.ClientSize = new System.Drawing.Size(234, 263);
            base.ControlBox = false;
            base.Controls.Add(this.lblInfo);
            base.Controls.Add(this.lstPalety);
            base.Controls.Add(this.butVybrat);
            base.Controls.Add(this.butStorno);
            base.MaximizeBox = false;
            base.Name = "FrmSeznamPalet";
            this.Text = "Seznam palet";
            base.Load += new EventHandler(this.FrmSeznamPalet_Load);
            base.KeyPress += new KeyPressEventHandler(this.but_KeyPress);
            base.ResumeLayout(false);
        }

        private void NastavVelikostFormulare()
        {
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            // The bottom 20 pixels stay free for the system bar, as on the other screens.
            this.Size = new Size(base.Size.Width, base.Size.Height - 20);
        }

        private void but_KeyPress(object sender, KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            // Enter on the cancel button cancels like the hardware key '0'.
            if ((c == '\r') && (sender == this.butStorno))
            {
                c = '0';
            }
            this.SetKey(c, e);
        }

        /// <summary>
        /// '0' cancels; Enter chooses the selected row.
        /// </summary>
        public void SetKey(char cText, KeyPressEventArgs e)
        {
            // Any other key is left unhandled, so the control that received it processes it as
            // usual.
            switch (cText)
            {
                case '0':
                    this.butStorno.Focus();
                    this.butStorno_Click(this.butStorno, e);
                    e.Handled = true;
                    break;
                // Enter reaches the Vybrat handler from the list or the form. From the cancel
                // button it has already been turned into '0'.
                case '\r':
                    this.butVybrat_Click(this.butVybrat, e);
                    e.Handled = true;
                    break;
            }
        }
    }
}

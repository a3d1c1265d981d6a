/*
 * Drives a handheld-terminal goods receipt as a sequence of scans: a receipt code, then a pallet
 * code, then a goods code. Each scan is checked through one web-service call, BHTKontrolaPrijemky,
 * which takes an EnumPrijem step as its operation. The box that has focus decides which step a
 * scan performs, and each successful step moves focus to the next box. The receipt ID returned by
 * the first call and the pallet value returned by the pallet check are kept in fields and passed
 * to every later call. Buttons, or the digit keys 0 to 2, then store the pallet, close the receipt
 * with an optional confirmation, or interrupt it. Load must run first: it builds the service
 * client from the IP address and service name properties, and it attaches the scan handler only
 * after the version check passes.
 */
using System;
using System.Windows.Forms;
using System.Data; 
using Scanner.InterfaceDevice; 
using DevTerminal.Library;  


namespace TalriVel
{
    /// <summary>
    /// Formulář příjmu zboží.
    /// </summary>
    public class FrmPrijemMra : System.Windows.Forms.Form
    {
        /// <summary>
        /// Operation codes for BHTKontrolaPrijemky. Each member is cast to int and sent as the step
        /// argument, so its numeric value, not its name, decides what a call asks for. The first
        /// three are sent from scans. UlozeniZbozi is sent from both save paths, Uzavrit and
        /// OpravduUzavrit when closing, and PreruseniPrijmu when interrupting.
        /// </summary>
        private enum EnumPrijem
        {
            KontrolaPrijemky = 1,
            KontrolaPalety = 2,
            KontrolaZbozi = 3,
            UlozeniZbozi = 4,
            Uzavrit = 5,
            OpravduUzavrit = 6,
            PreruseniPrijmu = 7
        }

        /// <summary>
        /// Pallet value that the pallet check returns in its szChyba out parameter. It is passed to
        /// every later call. It is emptied when a new receipt scan starts, after a pallet is
        /// stored, and by ClearForm.
        /// </summary>
        private string m_szPaleta;
        private string m_szHeslo;
        private string m_szUser;
        private System.Int32 m_nIDUser;
        private System.Int32 m_nIDBht;
        /// <summary>
        /// Receipt ID. It stays 0 until the receipt check writes it back through its last ref
        /// parameter, and every later call sends it. ClearForm does not reset it, so the next
        /// receipt check receives the previous ID as input.
        /// </summary>
        private System.Int32 m_nIDPrijem; 
        private System.Int32 m_nIDTask;
        private System.Int32 m_nTyp;                    
        private string m_szSluzba; 
        private string m_szIPAdresa;
        /// <summary>
        /// Turns numeric status codes from the service into the text of every error message box.
        /// </summary>
        private DevTerminal.Library.CisChyba m_cisChyba;

        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button butUlozit;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Button butPrerusit;
        private System.Windows.Forms.Label label5; 
        /// <summary>
        /// Created empty in Load once the version check passes; nothing shown here fills it.
        /// </summary>
        public System.Data.DataSet m_dsCisSkoda;
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.TextBox txtZbozi;
        private System.Windows.Forms.TextBox txtPaleta;
        private System.Windows.Forms.TextBox txtPrijemka;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtKus;
        private System.Windows.Forms.Button butUlozPaletu;
        private DevTerminal.Library.ValidVersion m_ValidVersion;

        /// <summary>
        /// Built in Load from m_szIPAdresa and m_szSluzba; every service step goes through it.
        /// </summary>
        private CallWebServicesProject.TerminalWebService terminalWS;
        /// <summary>
        /// Created in the constructor. Its Done event is attached in Load and detached on close,
        /// and the bar is disabled while a scan is being handled.
        /// </summary>
        private IScanner _scanner;


        /// <summary>
        /// Resets the receipt ID, task ID and pallet, builds the controls, then creates and
        /// prepares the scanner. The scan handler is attached in Load, not here, so scans reach
        /// this form only after the version check passes.
        /// </summary>
        public FrmPrijemMra()
        {
            m_nIDPrijem = 0;
            m_nIDTask = 0;
            m_cisChyba = new DevTerminal.Library.CisChyba();
            m_szPaleta = "";

            InitializeComponent();
            _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            _scanner.RegisteredEventScanner();            
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.butUlozit = new System.Windows.Forms.Button();
            this.txtZbozi = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.txtPrijemka = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.butStorno = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtKus = new System.Windows.Forms.TextBox();
            this.butUlozPaletu = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // butUlozit
            // 
            this.butUlozit.Location = new System.Drawing.Point(54, 237);
            this.butUlozit.Name = "butUlozit";
            this.butUlozit.Size = new System.Drawing.Size(56, 20);
            this.butUlozit.TabIndex = 11;
            this.butUlozit.Text = "&2 Uzavři";
            this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
            this.butUlozit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtZbozi
            // 
            this.txtZbozi.Location = new System.Drawing.Point(52, 180);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.ReadOnly = true;
            this.txtZbozi.Size = new System.Drawing.Size(180, 23);
            this.txtZbozi.TabIndex = 7;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(0, 176);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(48, 32);
            this.label6.Text = "Číslo zboží";
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(4, 3);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(228, 93);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Location = new System.Drawing.Point(114, 237);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(60, 20);
            this.butPrerusit.TabIndex = 12;
            this.butPrerusit.Text = "&1 Přeruš";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 140);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 32);
            this.label1.Text = "Číslo palety";
            // 
            // txtPaleta
            // 
            this.txtPaleta.Location = new System.Drawing.Point(52, 148);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(180, 23);
            this.txtPaleta.TabIndex = 9;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtPrijemka
            // 
            this.txtPrijemka.Location = new System.Drawing.Point(52, 112);
            this.txtPrijemka.Name = "txtPrijemka";
            this.txtPrijemka.ReadOnly = true;
            this.txtPrijemka.Size = new System.Drawing.Size(180, 23);
            this.txtPrijemka.TabIndex = 8;
            this.txtPrijemka.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(0, 100);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(52, 32);
            this.label5.Text = "Číslo příjemky";
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(176, 237);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(56, 20);
            this.butStorno.TabIndex = 2;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 216);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 16);
            this.label2.Text = "Množství";
            // 
            // txtKus
            // 
            this.txtKus.Enabled = false;
            this.txtKus.Location = new System.Drawing.Point(52, 208);
            this.txtKus.Name = "txtKus";
            this.txtKus.ReadOnly = true;
            this.txtKus.Size = new System.Drawing.Size(180, 23);
            this.txtKus.TabIndex = 1;
            // 
            // butUlozPaletu
            // 
            this.butUlozPaletu.Location = new System.Drawing.Point(4, 237);
            this.butUlozPaletu.Name = "butUlozPaletu";
            this.butUlozPaletu.Size = new System.Drawing.Size(48, 20);
            this.butUlozPaletu.TabIndex = 10;
            this.butUlozPaletu.Text = "&3 Ulož";
            this.butUlozPaletu.Click += new System.EventHandler(this.butUlozPaletu_Click);
            // 
            // FrmPrijemMra
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtKus);
            this.Controls.Add(this.butStorno);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtZbozi);
            this.Controls.Add(this.txtPrijemka);
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.butUlozPaletu);
            this.Controls.Add(this.butUlozit);
            this.Controls.Add(this.butPrerusit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmPrijemMra";
            this.Text = "Příjem zboží";
            this.Closed += new System.EventHandler(this.FrmPrijemMra_Closed);
            this.Load += new System.EventHandler(this.FrmPrijemMra_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// Shared KeyPress handler for the Uzavři and Přeruš buttons and the receipt and pallet
        /// boxes. Backspace is dropped. Enter on a button is turned into that button's digit, so
        /// Enter acts like a click. Any key in a text box is ignored here. Any other key on a
        /// button goes to SetKey unchanged, so pressing 1 while Uzavři has focus still interrupts.
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            System.Windows.Forms.Button but;

            if (cText == 8)
                return;

            if (cText == 13 && sender.GetType() == typeof(System.Windows.Forms.Button))
            {
                but = (System.Windows.Forms.Button)sender;

                if (ReferenceEquals(but, butUlozit))
                    cText = '2';
                else if (ReferenceEquals(but, butPrerusit))
                    cText = '1';
                else if (ReferenceEquals(but, butStorno))
                    cText = '0';
            }
            else if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {
                return;
            }

            SetKey(cText, e);
        }

        /// <summary>
        /// Maps the digit shortcuts printed on the buttons: 0 is storno, 1 is interrupt and 2 is
        /// close. Focus moves to the matching button before its click handler runs, and Handled
        /// keeps the digit from being typed. For 0 the dialog result is set to Cancel before
        /// clearing, which closes a form shown as a dialog; clicking Storno only clears. Other
        /// characters are left unhandled.
        /// </summary>
        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
            switch (cText)
            {
                case '0':
                    this.DialogResult = DialogResult.Cancel;
                    butStorno.Focus();
                    butStorno_Click(butStorno, e);
                    e.Handled = true;
                    break;
                case '1':
                    butPrerusit.Focus();
                    butPrerusit_Click(butPrerusit, e);
                    e.Handled = true;
                    break;
                case '2':
                    butUlozit.Focus();
                    butUlozit_Click(butUlozit, e);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Form-level shortcut path: each key the form receives goes to SetKey, which ignores
        /// anything other than 0, 1 or 2.
        /// </summary>
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cText = e.KeyChar;

            SetKey(cText, e);
        }

        /// <summary>
        /// Service name that Load uses to configure the web-service client, so it must be set
        /// before the form loads.
        /// </summary>
        public string szSluzba
        {
            get { return m_szSluzba; }
            set { m_szSluzba = value; }
        }

        public string szUser
        {
            get { return m_szUser; }
            set { m_szUser = value; }
        }

        /// <summary>
        /// User ID, sent as the first argument of every service call.
        /// </summary>
        public System.Int32 nIDUser
        {
            get { return m_nIDUser; }
            set { m_nIDUser = value; }
        }

        /// <summary>
        /// Terminal ID, sent with every service call.
        /// </summary>
        public System.Int32 nIDBht
        {
            get { return m_nIDBht; }
            set { m_nIDBht = value; }
        }

        public System.Int32 nTyp
        {
            get { return m_nTyp; }
            set { m_nTyp = value; }
        }

        /// <summary>
        /// IP address that Load uses to configure the web-service client, so it must be set before
        /// the form loads.
        /// </summary>
        public string szIPAdresa
        {
            get { return m_szIPAdresa; }
            set { m_szIPAdresa = value; }
        }

        public string szHeslo
        {
            get { return m_szHeslo; }
            set { m_szHeslo = value; }
        }

        public System.Int32 nIDTask
        {
            get { return m_nIDTask; }
            set { m_nIDTask = value; }
        }

        public DevTerminal.Library.CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }

        /// <summary>
        /// Reads or replaces the text of the information label, which also shows the service
        /// message after each successful scan.
        /// </summary>
        public string szInfo
        {
            get { return this.lblInfo.Text; }
            set { this.lblInfo.Text = value; }
        }

        /// <summary>
        /// Not used by this screen.
        /// </summary>
        public System.Globalization.CultureInfo CultureInfo
        {
            get;
            set;
        }
        #region Handlery
        //=================================================================
        //***********************    Handlery ******************************
        //=================================================================
        private void FrmPrijemMra_Load(object sender, System.EventArgs e)
        {
            int iStatus;

            //Změna velikosti formuláře pro PPC-3190
            
            NastavVelikostFormulare();

            // The client must be built and initialised before the version check, because
            // ValidVersion is given this client.
            terminalWS = new CallWebServicesProject.TerminalWebService();
            terminalWS.IPAdress = m_szIPAdresa;
            terminalWS.ServiceName = m_szSluzba;
            terminalWS.InitializeWebService();

            //Kontrola platnosti verze
            m_ValidVersion = new DevTerminal.Library.ValidVersion(terminalWS);
            System.Reflection.Assembly MyAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            iStatus = m_ValidVersion.CheckVersion(MyAssembly);

            // Only status 0 or 3 lets the form run; 3 continues exactly like 0. Any other result
            // sets Cancel and closes the form, so in that branch the scan handler is not attached
            // and the bar is not enabled.
            if (iStatus != 0 && iStatus != 3)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            else
            {
                m_dsCisSkoda = new System.Data.DataSet();
                // Focus on the receipt box makes the first scan take the receipt branch of
                // _scanner_Done.
                this.txtPrijemka.Focus();
                RegisterEventScanner();
                _scanner.EnableBar();

            }
        }
        #endregion

        /// <summary>
        /// Switches the form to full screen, then reduces its height by 20 pixels. The height is
        /// read after the full-screen call, so the reduction applies to the size that call leaves.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            #region FullScreen

            //Volání knihovny pro plnou obrazovku FullScreen
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            // Odečítáme 20px kvůli liště na spodu obrazovky; PPC-3190
            System.Drawing.Size velikostEkranu = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
            this.Size = velikostEkranu;
            #endregion

        }

        /// <summary>
        /// Handles one scan. The bar is disabled while the scan is handled and re-enabled in
        /// finally, even after an exception, so the scanner is off during the service call and
        /// re-armed afterwards. Focus picks the branch: the receipt box (only while it is empty),
        /// then the pallet box, then the goods box. With focus anywhere else, a scan only toggles
        /// the bar.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            int iStatus = 0;
            string szChyba = "";
            string szZprava = "";
            double dAlar = 0;
            int nKOD_Kos = 0;
            int nPocetBal = 0;
            string szKod;
            string szPrefix;
            string szAI;
            char CharToReplace;
            char Replacement;

            try
            {
                _scanner.DisableBar();

                // A receipt scan is accepted only while the box is empty, so a new receipt needs
                // ClearForm first. The pallet is emptied because a new receipt starts with no
                // pallet.
                if (txtPrijemka.Focused && txtPrijemka.Text.Length == 0)
                {
                    m_szPaleta = "";

                    txtPrijemka.Text = e.ScannerCode;

                    // m_nIDPrijem is passed both as an input and as the last ref argument, so the
                    // returned receipt ID overwrites it.
                    iStatus = terminalWS.WebServiceTerminal.BHTKontrolaPrijemky(m_nIDUser, m_nIDPrijem, m_nIDBht, txtPrijemka.Text, (int)EnumPrijem.KontrolaPrijemky, m_szPaleta, ref szChyba, ref szZprava, ref dAlar, ref m_nIDPrijem);

                    // A failed receipt check wipes the whole form and returns focus to the receipt
                    // box for another scan.
                    if (iStatus != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(iStatus));
                        ClearForm();
                    }
                    else
                    {
                        txtPaleta.Focus();
                        // A disabled box cannot hold focus, so later scans skip the receipt branch
                        // until ClearForm enables the box again.
                        txtPrijemka.Enabled = false;
                        lblInfo.Text = szZprava;
                    }
                }
                else if (txtPaleta.Focused)
                {
                    szKod = e.ScannerCode;

                    // The length is checked before the substrings because indexes 20 and 21 must
                    // exist. A 22-character code that starts with 00 and has 90 at index 20
                    // passes. A 21-character code fails with message 58 and never reaches
                    // Substring.
                    if (szKod.Length < 22)
                    {
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(58));
                        txtPaleta.Focus();
                    }
                    else
                    {
                        szPrefix = szKod.Substring(0, 2);
                        szAI = szKod.Substring(20, 2);

                        if (szPrefix != "00" || szAI != "90")
                        {
                            System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(58));
                            txtPaleta.Focus();
                        }
                        else
                        {
                            txtPaleta.Text = e.ScannerCode;

                            // On success, the pallet check's szChyba out value, not the scanned
                            // code, becomes the current pallet and replaces the text in the box.
                            iStatus = terminalWS.WebServiceTerminal.BHTKontrolaPrijemky(m_nIDUser, m_nIDPrijem, m_nIDBht, txtPaleta.Text, (int)EnumPrijem.KontrolaPalety, m_szPaleta, ref szChyba, ref szZprava, ref dAlar, ref nKOD_Kos);

                            if (iStatus != 0)
                            {
                                System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(iStatus));
                                txtPaleta.Focus();
                            }
                            else
                            {
                                lblInfo.Text = szZprava;
                                m_szPaleta = szChyba;
                                txtPaleta.Text = szChyba;
                                txtZbozi.Focus();
                            }
                        }
                    }
                }
                else if (txtZbozi.Focused)
                {
                    szKod = e.ScannerCode;

                    // The || short-circuits, so codes shorter than 21 characters never reach
                    // Substring. For example, a 20-character code starting with 02 is rejected
                    // with message 67, and so is any code that does not start with 02.
                    if (szKod.Length < 21 || szKod.Substring(0, 2) != "02")
                    {
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(67));
                        txtZbozi.Focus();
                    }
                    else
                    {
                        txtZbozi.Text = e.ScannerCode;
                        // Control character 29 is replaced by spaces before the text is shown and
                        // sent. The goods check and both later save calls therefore receive the
                        // replaced text from txtZbozi.
                        CharToReplace = Convert.ToChar(29);
                        Replacement = ' ';
                        txtZbozi.Text = txtZbozi.Text.Replace(CharToReplace, Replacement);
                        iStatus = terminalWS.WebServiceTerminal.BHTKontrolaPrijemky(m_nIDUser, m_nIDPrijem, m_nIDBht, txtZbozi.Text, (int)EnumPrijem.KontrolaZbozi, m_szPaleta, ref szChyba, ref szZprava, ref dAlar, ref nPocetBal);

                        if (iStatus != 0)
                        {
                            System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(iStatus));
                            txtZbozi.Focus();
                        }
                        else
                        {
                            lblInfo.Text = szZprava;
                            // The value the goods check returns in dAlar is shown in the quantity
                            // box.
                            txtKus.Text = dAlar.ToString();
                            butUlozPaletu.Focus();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception, including one from a service call, is shown in a message box
                // instead of escaping the scanner event.
                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + exc.Message, "!!! tmrRead_Tick !!!");
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Returns the form to its starting state. It empties all boxes, the info label and the
        /// pallet, then enables and focuses the receipt box so the next scan is read as a receipt.
        /// The receipt and task IDs are left unchanged.
        /// </summary>
        private void ClearForm()
        {
            lblInfo.Text = "";
            txtPrijemka.Text = "";
            txtPaleta.Text = "";
            txtZbozi.Text = "";
            txtKus.Text = "";
            m_szPaleta = "";
            txtPrijemka.Enabled = true;
            txtPrijemka.Focus();
        }

        /// <summary>
        /// Closes the current receipt. Goods waiting on a pallet are stored first with
        /// UlozeniZbozi, and a failure there stops before the close; with no pallet scanned, the
        /// close is sent directly. Status 35 from Uzavrit opens a Yes/No question that defaults to
        /// No, and only Yes sends OpravduUzavrit; No leaves the form unchanged. A plain success
        /// clears the form and sets OK, which closes a form shown as a dialog.
        /// </summary>
        private void butUlozit_Click(object sender, System.EventArgs e)
        {
            int iStatus = 0;
            string szChyba = "";
            string szZprava = "";
            double dPotvrzena = 0;
            int iKodKos = 0;

            try
            {
                // A pallet without goods stops the close before any service call.
                if (txtPaleta.Text.Length != 0 && txtZbozi.Text.Length == 0)
                {
                    System.Windows.Forms.MessageBox.Show("Naskenujte zboží!");
                    txtZbozi.Focus();
                    return;
                }

                if (txtPaleta.Text.Length != 0 && txtZbozi.Text.Length != 0)
                {
                    iStatus = terminalWS.WebServiceTerminal.BHTKontrolaPrijemky(m_nIDUser, m_nIDPrijem, m_nIDBht, txtZbozi.Text, (int)EnumPrijem.UlozeniZbozi, m_szPaleta, ref szChyba, ref szZprava, ref dPotvrzena, ref iKodKos);

                    if (iStatus != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(iStatus));
                        txtZbozi.Focus();
                        return;
                    }
                }

                // The close call sends an empty code together with the receipt ID, user, terminal
                // and current pallet.
                iStatus = terminalWS.WebServiceTerminal.BHTKontrolaPrijemky(m_nIDUser, m_nIDPrijem, m_nIDBht, "", (int)EnumPrijem.Uzavrit, m_szPaleta, ref szChyba, ref szZprava, ref dPotvrzena, ref iKodKos);

                if (iStatus == 35)
                {
                    System.Windows.Forms.MessageBoxButtons ButtonType = System.Windows.Forms.MessageBoxButtons.YesNo;
                    System.Windows.Forms.DialogResult Result = System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(iStatus), "Příjem zboží", ButtonType, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2);

                    if (Result == DialogResult.Yes)
                    {
                        iStatus = terminalWS.WebServiceTerminal.BHTKontrolaPrijemky(m_nIDUser, m_nIDPrijem, m_nIDBht, "", (int)EnumPrijem.OpravduUzavrit, m_szPaleta, ref szChyba, ref szZprava, ref dPotvrzena, ref iKodKos);

                        // The form is cleared and the dialog result set to OK only when the
                        // confirmed close succeeds.
                        if (iStatus != 0) System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(iStatus));
                        else
                        {
                            ClearForm();
                            this.DialogResult = DialogResult.OK;
                        }
                    }
                }
                else if (iStatus != 0)
                {
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(iStatus));
                    butUlozit.Focus();
                }
                else
                {
                    ClearForm();
                    this.DialogResult = DialogResult.OK;
                }

            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + exc.Message, "!!! butUlozit_Click !!!");
            }
        }

        /// <summary>
        /// Sends PreruseniPrijmu for the current receipt and clears the form on success. Cancel is
        /// then set in every case, even after an error message or a caught exception, so a form
        /// shown as a dialog closes either way.
        /// </summary>
        private void butPrerusit_Click(object sender, System.EventArgs e)
        {
            int iStatus = 0;
            string szChyba = "";
            string szZprava = "";
            double dPotvrzena = 0;
            int iKodKos = 0;

            try
            {

                iStatus = terminalWS.WebServiceTerminal.BHTKontrolaPrijemky(m_nIDUser, m_nIDPrijem, m_nIDBht, "", (int)EnumPrijem.PreruseniPrijmu, m_szPaleta, ref szChyba, ref szZprava, ref dPotvrzena, ref iKodKos);
                if (iStatus != 0)
                {
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(iStatus));
                }
                else
                    ClearForm();
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + exc.Message, "!!! butPrerusit_Click !!!");
            }

            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Only clears the form; no service call is made here.
        /// </summary>
        private void butStorno_Click(object sender, System.EventArgs e)
        {
            ClearForm();
        }

        /// <summary>
        /// Stores the scanned goods on the current pallet and prepares the form for the next
        /// pallet; it does nothing if the pallet or goods box is empty. On success, the pallet,
        /// goods, quantity and info are cleared but the receipt stays, and focus moves to the
        /// pallet box so the next scan is read as a pallet. On failure the fields are kept, so the
        /// save can be tried again.
        /// </summary>
        private void butUlozPaletu_Click(object sender, System.EventArgs e)
        {
            int iStatus = 0;
            string szChyba = "";
            string szZprava = "";
            double dAlarm = 0;
            int nIDKOD_KOSU = 0;

            try
            {
                if (txtPaleta.Text.Length != 0 && txtZbozi.Text.Length != 0)
                {
                    iStatus = terminalWS.WebServiceTerminal.BHTKontrolaPrijemky(m_nIDUser, m_nIDPrijem, m_nIDBht, txtZbozi.Text, (int)EnumPrijem.UlozeniZbozi, m_szPaleta, ref szChyba, ref szZprava, ref dAlarm, ref nIDKOD_KOSU);

                    if (iStatus != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(iStatus));
                        return;
                    }
                    else
                    {
                        txtZbozi.Text = "";
                        lblInfo.Text = "";
                        txtPaleta.Text = "";
                        txtKus.Text = "";
                        m_szPaleta = "";
                        txtPaleta.Focus();
                    }
                
                }
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + exc.Message, "!!! butUlozPaletu_Click !!!");
            }
        }

        /// <summary>
        /// Called once from Load. Adding the handler twice would run _scanner_Done twice for each
        /// scan.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Detaches the scan handler and disables the bar, so scans made after the form closes no
        /// longer reach it.
        /// </summary>
        private void FrmPrijemMra_Closed(object sender, System.EventArgs e)
        {
            UnRegisterEventScanner();
            _scanner.DisableBar();
        }
    }
}

/*
 * Runs a handheld-terminal screen for moving planned pallets between positions, with every step
 * sent to one web-service method, BHTPreskladPalet_Plan, which is told what to do by an action
 * number. Load connects to the service, checks the assembly version and fetches the first move.
 * Scans arrive through the scanner's Done event and are routed by which text box has focus: first
 * a pallet check, then a destination check that confirms the move and loads the next one. The
 * buttons ask for pallet info, a list of open pallets to pick from, cancelling a move or ending
 * work. The ID of the move on screen is kept in one field and sent with each call that acts on
 * that move.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;



namespace TalriVel
{
  /// <summary>
  /// Modal form whose DialogResult tells the caller how it ended: Cancel when the version check
  /// fails, OK after a successful end-of-work request.
  /// </summary>
  public class FrmPlanPrPalet : System.Windows.Forms.Form
  {
    private string m_szHeslo;
    private string m_szUser;
    /// <summary>
    /// Sent, with m_nIDBht, as the first two arguments of every BHTPreskladPalet_Plan call; the
    /// caller sets both through nIDUser and nIDBht before the form loads.
    /// </summary>
    private int m_nIDUser;
    private int m_nIDBht;
    private int m_nIDTask;
    private int m_nTyp;
    private string m_szSluzba;
    /// <summary>
    /// Read once in Load, together with m_szSluzba, to configure the web-service client, so both
    /// must be set before the form is shown.
    /// </summary>
    private string m_szIPAdresa;
    /// <summary>
    /// Error-code table: every nonzero nChyba returned by the service is turned into a message
    /// through GetErrText.
    /// </summary>
    private DevTerminal.Library.CisChyba m_cisChyba;
    /// <summary>
    /// ID of the move currently on screen. It is overwritten by the nIDPresun result after each
    /// successful action-1 load, taken from the list form's selection, or reset to zero. It is sent
    /// with actions 2 to 7 so the server knows which move they refer to.
    /// </summary>
    private int _IDPresunLotoPalOut;

    /// <summary>
    /// Built in Load from the service client and given the running assembly to check.
    /// </summary>
    private DevTerminal.Library.ValidVersion m_ValidVersion;
    /// <summary>
    /// Created and initialized in Load, then used by every handler and handed to the list form.
    /// </summary>
    private CallWebServicesProject.TerminalWebService terminalWS;
    /// <summary>
    /// The bar is disabled while a scan or a modal dialog is being handled and enabled again
    /// afterwards.
    /// </summary>
    private Scanner.InterfaceDevice.IScanner _scanner;
    private TextBox txtPaleta;
    private TextBox txtPocet;
    private TextBox txtJednotka;
    private TextBox txtZ;
    private Label label2;
    private TextBox txtDo;
    private Label label1;
    private Label lblInfo;
    private Label label6;
    private Label label4;
    private Label label5;
    private TextBox txtZbozi;
    private Button butInfo;
    private Button butPrerusit;
    private Button butStorno;
    private Button btnSeznamPal;
    private Button btnZrusitPresun;
    private IContainer components = null;


    private System.Globalization.CultureInfo m_cultureInfo;

    /// <summary>
    /// The controls must exist before the scanner is hooked up, because the Done handler reads
    /// their focus and text. The device-level registration comes first, then this form subscribes
    /// its own handler; FrmPlanPrPalet_Closed undoes both.
    /// </summary>
    public FrmPlanPrPalet()
    {
      m_cisChyba = new DevTerminal.Library.CisChyba();

      this.InitializeComponent();

      _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();

      _scanner.RegisteredEventScanner();

      this.RegisterEventScanner();
    }

    public string szSluzba
    {
      get
      {
        return this.m_szSluzba;
      }
      set
      {
        this.m_szSluzba = value;
      }
    }

    public string szUser
    {
      get
      {
        return this.m_szUser;
      }
      set
      {
        this.m_szUser = value;
      }
    }

    public int nIDUser
    {
      get
      {
        return this.m_nIDUser;
      }
      set
      {
        this.m_nIDUser = value;
      }
    }

    public int nIDBht
    {
      get
      {
        return this.m_nIDBht;
      }
      set
      {
        this.m_nIDBht = value;
      }
    }

    public int nTyp
    {
      get
      {
        return this.m_nTyp;
      }
      set
      {
        this.m_nTyp = value;
      }
    }

    public string szIPAdresa
    {
      get
      {
        return this.m_szIPAdresa;
      }
      set
      {
        this.m_szIPAdresa = value;
      }
    }

    public string szHeslo
    {
      get
      {
        return this.m_szHeslo;
      }
      set
      {
        this.m_szHeslo = value;
      }
    }

    public int nIDTask
    {
      get
      {
        return this.m_nIDTask;
      }
      set
      {
        this.m_nIDTask = value;
      }
    }

    /// <summary>
    /// Read-only; the table is created once in the constructor.
    /// </summary>
    public DevTerminal.Library.CisChyba cisChyba
    {
      get
      {
        return this.m_cisChyba;
      }
    }

    /// <summary>
    /// Reads and writes the status label directly, so a caller can set the prompt with no backing
    /// field.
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

    public System.Globalization.CultureInfo CultureInfo
    {
      get
      {

        return this.m_cultureInfo;
      }
      set
      {
        this.m_cultureInfo = value;
      }
    }

    /// <summary>
    /// The steps depend on each other in order: the client needs the IP address and service name,
    /// the version check needs the client, and the move fetch needs the check to pass.
    /// </summary>
    private void FrmPlanPrPalet_Load(object sender, System.EventArgs e)
    {
      try
      {
        this.NastavVelikostFormulare();

        this.terminalWS = new CallWebServicesProject.TerminalWebService();
        this.terminalWS.IPAdress = this.m_szIPAdresa;
        this.terminalWS.ServiceName = this.m_szSluzba;

        // Called only after IPAdress and ServiceName are assigned, so the client starts with them.
        this.terminalWS.InitializeWebService();

        this.m_ValidVersion = new DevTerminal.Library.ValidVersion(this.terminalWS);

        System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();

        int iStatus = this.m_ValidVersion.CheckVersion(executingAssembly);

        // Only status 0 or 3 lets the screen continue. Any other value closes the form with Cancel
        // before the bar is enabled or any move is fetched.
        if (iStatus != 0 && iStatus != 3)
        {
          this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.Close();
          return;
        }

        // The bar is enabled only once the version check has passed.
        _scanner.EnableBar();

        this.txtPocet.Text = "";

        this.lblInfo.Text = "Naskenuj číslo palety";

        string text = "";
        string szPaleta = "";
        string szZ = "";
        string szDo = "";
        string szZbozi = "";
        string szJednotka = "";
        double dPocet = 0.0;
        int nChyba = 0;
        int nIDPresun = 0;
        string szOUT = "";
        // Action 1 loads the next planned move. The move ID argument is 0 here, so the server
        // chooses the move and returns its ID in nIDPresun.
        this.terminalWS.WebServiceTerminal.BHTPreskladPalet_Plan(this.nIDUser, this.nIDBht, this.txtPaleta.Text,
                                    this.txtDo.Text, 1, 1, 0, ref text, ref nIDPresun, ref szPaleta, ref szZ, ref szDo, ref szZbozi, ref szJednotka, ref dPocet, ref nChyba, ref szOUT);

        // On a nonzero code the fields are cleared, and _IDPresunLotoPalOut keeps its default of
        // zero, so later actions send zero until a load succeeds.
        if (nChyba != 0)
        {
          System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(nChyba));
          this.ClearForm();
          this.txtPaleta.Focus();
        }
        else
        {
          this.txtPaleta.Focus();
          this.lblInfo.Text = text;
          this.txtPaleta.Text = szPaleta;
          this.txtZbozi.Text = szZbozi;
          // ToString gets no format provider, so the quantity uses the device's current culture;
          // 2.5 shows as "2,5" under a culture with a comma decimal separator.
          this.txtPocet.Text = dPocet.ToString();
          this.txtJednotka.Text = szJednotka;
          this.txtZ.Text = szZ;
          this.txtDo.Text = szDo;

          // Remembers which move the server chose, so later scans and buttons act on it.
          this._IDPresunLotoPalOut = nIDPresun;

          this.txtPaleta.Focus();
        }
      }
      catch (System.Exception ex)
      {
        // Any failure, including one from a server call, shows the raw message and then a
        // no-signal notice, and the form closes.
        System.Windows.Forms.MessageBox.Show(ex.Message);
        System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
        this.Close();
      }
    }

    /// <summary>
    /// Switches to full screen, then shrinks the height by 20 pixels and keeps the width.
    /// </summary>
    private void NastavVelikostFormulare()
    {
      NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
      System.Drawing.Size size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
      this.Size = size;
    }

    /// <summary>
    /// Resets all six fields and the prompt but not _IDPresunLotoPalOut, so later calls still send
    /// the previous move ID.
    /// </summary>
    private void ClearForm()
    {
      this.txtPaleta.Text = "";
      this.txtZbozi.Text = "";
      this.txtPocet.Text = "";
      this.txtJednotka.Text = "";
      this.txtZ.Text = "";
      this.txtDo.Text = "";
      this.lblInfo.Text = "Naskenuj číslo palety";
      this.txtPaleta.Focus();
    }


    #region Události scanneru

    /// <summary>
    /// Called from the constructor and again after each modal dialog. Adding the same handler twice
    /// would run it twice per scan, so each call must follow an UnRegisterEventScanner.
    /// </summary>
    void RegisterEventScanner()
    {
      _scanner.Done += _scanner_Done;
    }

    void UnRegisterEventScanner()
    {
      _scanner.Done -= _scanner_Done;
    }

    /// <summary>
    /// Handles one scan. Focus on txtPaleta makes it a pallet check, and focus on txtDo makes it a
    /// destination check; with neither focused, nothing is sent. The outer finally enables the bar
    /// again even after the inner catch has reported an error, so this handler does not leave the
    /// scanner disabled.
    /// </summary>
    private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
    {
      try
      {

        try
        {
          _scanner.DisableBar();

          string text = "";
          string szPaleta = "";
          string szZ = "";
          string szDo = "";
          string szZbozi = "";
          string szJednotka = "";
          double dPocet = 0.0;
          int nIDPresun = 0;
          int nChyba = 0;
          string szOUT = "";
          if (this.txtPaleta.Focused)
          {
            // Action 6 checks the scanned pallet code against the current move.
            this.terminalWS.WebServiceTerminal.BHTPreskladPalet_Plan(this.nIDUser, this.nIDBht, this.txtPaleta.Text, e.ScannerCode,
                                                               6, 1, _IDPresunLotoPalOut, ref text, ref nIDPresun, ref szPaleta, ref szZ, ref szDo, ref szZbozi, ref szJednotka, ref dPocet, ref nChyba, ref szOUT);

            // A rejected pallet keeps focus on txtPaleta, so the next scan is checked as a pallet
            // again. An accepted one moves focus to txtDo, so the next scan is treated as the
            // destination.
            if (nChyba != 0)
            {
              _scanner.ErrorBeep();
              System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(nChyba));
              this.txtPaleta.Focus();
            }
            else
            {
              this.txtDo.Focus();
            }
          }
          else if (this.txtDo.Focused)
          {
            // The destination step needs a pallet on screen; without one, the user is sent back to
            // the pallet field and no request is sent.
            if (this.txtPaleta.Text.Length == 0)
            {
              System.Windows.Forms.MessageBox.Show("Zadejte číslo palety!");
              this.txtPaleta.Focus();
            }
            else
            {
              nChyba = 0;
              // The scanned code must equal the displayed destination exactly. String == is
              // ordinal and case-sensitive, so a code that differs only in letter case or by a
              // trailing space gets the wrong-position message and sends nothing.
              if (this.txtDo.Text == e.ScannerCode)
              {
                // Action 2 is sent with the displayed pallet and destination and the current move
                // ID.
                this.terminalWS.WebServiceTerminal.BHTPreskladPalet_Plan(this.nIDUser, this.nIDBht, this.txtPaleta.Text, this.txtDo.Text,
                                                               2, 1, _IDPresunLotoPalOut, ref text, ref nIDPresun, ref szPaleta, ref szZ, ref szDo, ref szZbozi, ref szJednotka, ref dPocet, ref nChyba, ref szOUT);
                if (nChyba != 0)
                {
                  System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(nChyba));
                  this.txtDo.Text = "";
                  this.txtDo.Focus();
                }
                else
                {
                  // After action 2 succeeds, action 1 with ID zero loads the next planned move
                  // into the same ref variables and overwrites what action 2 returned in them;
                  // only this second call's results reach the screen.
                  this.terminalWS.WebServiceTerminal.BHTPreskladPalet_Plan(this.nIDUser, this.nIDBht, this.txtPaleta.Text, this.txtDo.Text,
                                                               1, 1, 0, ref text, ref nIDPresun, ref szPaleta, ref szZ, ref szDo, ref szZbozi, ref szJednotka, ref dPocet, ref nChyba, ref szOUT);
                  if (nChyba != 0)
                  {
                    System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(nChyba));
                    // If no next move can be loaded, the screen is cleared, but the confirmed
                    // move's ID stays in _IDPresunLotoPalOut.
                    this.ClearForm();
                    this.txtPaleta.Focus();
                  }
                  else
                  {
                    this.txtPaleta.Focus();
                    this.lblInfo.Text = text;
                    this.txtPaleta.Text = szPaleta;
                    this.txtZbozi.Text = szZbozi;
                    this.txtPocet.Text = dPocet.ToString();
                    this.txtJednotka.Text = szJednotka;
                    this.txtZ.Text = szZ;
                    this.txtDo.Text = szDo;

                    this._IDPresunLotoPalOut = nIDPresun;
                    this.txtPaleta.Focus();
                  }
                }
              }
              else
              {
                System.Windows.Forms.MessageBox.Show("Naskenujte správný kód pozice");
                this.txtDo.Focus();
              }
            }
          }
        }
        catch (System.Exception ex)
        {
          // Errors here are reported but the form stays open; the finally still enables the bar.
          System.Windows.Forms.MessageBox.Show(ex.Message);
          System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
        }
      }
      finally
      {
        _scanner.EnableBar();
      }


    }
    #endregion


    /// <summary>
    /// Action 3 returns a DataSet that, with the returned text, fills an info dialog. While the
    /// dialog is open, this form's Done handler is removed and the bar disabled, so scans made in
    /// the dialog do not reach this form. Both are restored after it closes.
    /// </summary>
    private void butInfo_Click(object sender, EventArgs e)
    {
      try
      {
        FormInfo_Big formInfo = new FormInfo_Big();
        string text = "";
        string szPaleta = "";
        string szZ = "";
        string szDo = "";
        string szZbozi = "";
        string szJednotka = "";
        double dPocet = 0.0;
        int nChyba = 0;
        int nIDPresun = 0;
        string szOUT = "";
        DataSet ds = this.terminalWS.WebServiceTerminal.BHTPreskladPalet_Plan(this.nIDUser, this.nIDBht, this.txtPaleta.Text, this.txtDo.Text,
                                                                 3, 1, _IDPresunLotoPalOut, ref text, ref nIDPresun, ref szPaleta, ref szZ, ref szDo, ref szZbozi, ref szJednotka, ref dPocet, ref nChyba, ref szOUT);
        // An error clears the screen but does not reset the move ID.
        if (nChyba != 0)
        {
          System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(nChyba));
          this.ClearForm();
          this.txtPaleta.Focus();
        }
        else
        {
          this.UnRegisterEventScanner();
          _scanner.DisableBar();
          formInfo.szInfo = text;
          formInfo.dsZbozi = ds;
          formInfo.ShowDialog();
          this.RegisterEventScanner();
          _scanner.EnableBar();
        }
        this.txtPaleta.Focus();
        formInfo.Dispose();
      }
      catch (System.Exception ex)
      {
        System.Windows.Forms.MessageBox.Show(ex.Message);
        System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
      }
    }

    /// <summary>
    /// Přeruší přesun palety
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void butPrerusit_Click(object sender, EventArgs e)
    {
      try
      {
        string text = "";
        string szPaleta = "";
        string szZ = "";
        string szDo = "";
        string szZbozi = "";
        string szJednotka = "";
        double dPocet = 0.0;
        int nIDPresun = 0;
        int nChyba = 0;
        string szOUT = "";
        // Action 7 is sent for the current move. Success sets DialogResult to OK, which ends the
        // caller's ShowDialog with OK; an error clears the screen and keeps the form open.
        this.terminalWS.WebServiceTerminal.BHTPreskladPalet_Plan(this.nIDUser, this.nIDBht, this.txtPaleta.Text, this.txtDo.Text,
                                                                 7, 1, _IDPresunLotoPalOut, ref text, ref nIDPresun, ref szPaleta, ref szZ, ref szDo, ref szZbozi, ref szJednotka, ref dPocet, ref nChyba, ref szOUT);
        if (nChyba != 0)
        {
          System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(nChyba));
          this.ClearForm();
          this.txtPaleta.Focus();
        }
        else
          DialogResult = DialogResult.OK;

      }
      catch (System.Exception ex)
      {
        System.Windows.Forms.MessageBox.Show(ex.Message);
        System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
      }
    }

    /// <summary>
    /// zobrazí seznam neuskladnených palet a umožní caltění
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnSeznamPal_Click(object sender, EventArgs e)
    {
      try
      {

        // The list form gets this form's service client, so it uses the same connection settings.
        FrmSeznamPalet formPalety = new FrmSeznamPalet(terminalWS);

        //Vytvoření proměnných pro uložení dat
        string text = "";
        string szPaleta = "";
        string szZ = "";
        string szDo = "";
        string szZbozi = "";
        string szJednotka = "";
        double dPocet = 0.0;
        int nChyba = 0;
        int nIDPresun = 0;
        string szOUT = "";

        //Odeslání 4 zobrazí seznam neuskladnených palet
        DataSet ds = this.terminalWS.WebServiceTerminal.BHTPreskladPalet_Plan(
            this.nIDUser, this.nIDBht, this.txtPaleta.Text, this.txtDo.Text,
             4, 1, _IDPresunLotoPalOut, ref text, ref nIDPresun, ref szPaleta, ref szZ, ref szDo, ref szZbozi, ref szJednotka, ref dPocet, ref nChyba, ref szOUT
            );


        // Assigned and read only in the success branch.
        DialogResult dialogResult;

        //Je li chybný kód tak informuje uživatele a vyčistí formulář
        if (nChyba != 0)
        {
          System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(nChyba));
          this.ClearForm();
          this.txtPaleta.Focus();
        }
        else
        {
          this.UnRegisterEventScanner();  //Odregistruje scanner - jinak skener neustále generuje akci
          _scanner.DisableBar();
          formPalety.SeznamPalDataset = ds;
          dialogResult = formPalety.ShowDialog();
          this.RegisterEventScanner(); //Zaregistruje zachycení událostí scanneru

          // OK means a pallet was chosen. Its move ID replaces the current one, and action 1 is
          // sent with that ID rather than zero.
          if (dialogResult == DialogResult.OK)
          {
            _IDPresunLotoPalOut = formPalety.IDPresunLotoPal;

            this.terminalWS.WebServiceTerminal.BHTPreskladPalet_Plan(this.nIDUser, this.nIDBht, this.txtPaleta.Text, this.txtDo.Text,
                                                                     1, 1, _IDPresunLotoPalOut, ref text, ref nIDPresun, ref szPaleta, ref szZ, ref szDo, ref szZbozi, ref szJednotka, ref dPocet, ref nChyba, ref szOUT);


            //Je li chybný kód tak informuje uživatele a vyčistí formulář
            if (nChyba != 0)
            {
              System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(nChyba));
              this.ClearForm();
              this.txtPaleta.Focus();
            }
            else
            {
              this.txtPaleta.Focus();
              this.lblInfo.Text = text;
              this.txtPaleta.Text = szPaleta;
              this.txtZbozi.Text = szZbozi;
              this.txtPocet.Text = dPocet.ToString();
              this.txtJednotka.Text = szJednotka;
              this.txtZ.Text = szZ;
              this.txtDo.Text = szDo;

              this._IDPresunLotoPalOut = nIDPresun;

              this.txtPaleta.Focus();
            }
          }
          else
          {
            // If the list closes without a choice, an empty pallet field means no move is on
            // screen. The ID is then reset to zero and the next planned move is fetched; with a
            // pallet shown, the current move stays and only focus returns.
            if (String.IsNullOrEmpty(txtPaleta.Text))
            {
              _IDPresunLotoPalOut = 0;

              this.terminalWS.WebServiceTerminal.BHTPreskladPalet_Plan(this.nIDUser, this.nIDBht, this.txtPaleta.Text, this.txtDo.Text,
                                                                       1, 1, _IDPresunLotoPalOut, ref text, ref nIDPresun, ref szPaleta, ref szZ, ref szDo, ref szZbozi, ref szJednotka, ref dPocet, ref nChyba, ref szOUT);


              //Je li chybný kód tak informuje uživatele a vyčistí formulář
              if (nChyba != 0)
              {
                System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(nChyba));
                this.ClearForm();
                this.txtPaleta.Focus();
              }
              else
              {
                this.txtPaleta.Focus();
                this.lblInfo.Text = text;
                this.txtPaleta.Text = szPaleta;
                this.txtZbozi.Text = szZbozi;
                this.txtPocet.Text = dPocet.ToString();
                this.txtJednotka.Text = szJednotka;
                this.txtZ.Text = szZ;
                this.txtDo.Text = szDo;

                this._IDPresunLotoPalOut = nIDPresun;

                this.txtPaleta.Focus();

              }
            }
            else
            {
              txtPaleta.Focus();
            }
          }

          // Reached after any outcome of the dialog. The catch also enables the bar, because an
          // exception may come after DisableBar.
          _scanner.EnableBar();
        }
        formPalety.Dispose();
      }
      catch (System.Exception ex)
      {
        System.Windows.Forms.MessageBox.Show(ex.Message);
        System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
        _scanner.EnableBar();
      }
    }

    /// <summary>
    /// The Storno button only refocuses the pallet field, so the next scan is a pallet check; the
    /// fields and move ID are left as they are.
    /// </summary>
    private void butSmazani_Click(object sender, EventArgs e)
    {
      this.txtPaleta.Focus();
    }

    /// <summary>
    /// Asks for confirmation with No as the default button. On Yes, action 5 is sent for the
    /// current move, and if it succeeds, action 1 with ID zero loads the next planned move.
    /// Declining only returns focus to the pallet field.
    /// </summary>
    private void btnZrusitPresun_Click(object sender, EventArgs e)
    {
      try
      {
        if (System.Windows.Forms.MessageBox.Show("Chcete opravdu zrušit přesun?", "Zrušit přesun", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2)
        == System.Windows.Forms.DialogResult.Yes)
        {
          string text = "";
          string szPaleta = "";
          string szZ = "";
          string szDo = "";
          string szZbozi = "";
          string szJednotka = "";
          double dPocet = 0.0;
          int nIDPresun = 0;
          int nChyba = 0;
          string szOUT = "";
          this.terminalWS.WebServiceTerminal.BHTPreskladPalet_Plan(this.nIDUser, this.nIDBht, this.txtPaleta.Text, this.txtDo.Text,
                                                                   5, 1, _IDPresunLotoPalOut, ref text, ref nIDPresun, ref szPaleta, ref szZ, ref szDo, ref szZbozi, ref szJednotka, ref dPocet, ref nChyba, ref szOUT);

          // A failed action 5 clears the screen and skips loading a new move.
          if (nChyba != 0)
          {
            System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(nChyba));
            ClearForm();
            this.txtPaleta.Focus();
          }
          else
          {
            this.terminalWS.WebServiceTerminal.BHTPreskladPalet_Plan(this.nIDUser, this.nIDBht, this.txtPaleta.Text, this.txtDo.Text,
                                                                     1, 1, 0, ref text, ref nIDPresun, ref szPaleta, ref szZ, ref szDo, ref szZbozi, ref szJednotka, ref dPocet, ref nChyba, ref szOUT);

            if (nChyba != 0)
            {
              System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(nChyba));
              ClearForm();
              this.txtPaleta.Focus();
            }
            else
            {
              this.txtPaleta.Focus();
              this.lblInfo.Text = text;
              this.txtPaleta.Text = szPaleta;
              this.txtZbozi.Text = szZbozi;
              this.txtPocet.Text = dPocet.ToString();
              this.txtJednotka.Text = szJednotka;
              this.txtZ.Text = szZ;
              this.txtDo.Text = szDo;

              this._IDPresunLotoPalOut = nIDPresun;

              this.txtPaleta.Focus();
            }
          }
        }
        else
          this.txtPaleta.Focus();
      }
      catch (System.Exception ex)
      {
        System.Windows.Forms.MessageBox.Show(ex.Message);
        System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
      }
    }

    /// <summary>
    /// Undoes the constructor's scanner setup: the device-level registration, the bar and this
    /// form's Done subscription.
    /// </summary>
    private void FrmPlanPrPalet_Closed(object sender, System.EventArgs e)
    {
      _scanner.UnRegisteredEventScanner();
      _scanner.DisableBar();

      UnRegisterEventScanner();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Every text box is read-only, so values come only from service responses. The quantity, unit,
    /// source and goods boxes are also disabled, leaving txtPaleta and txtDo as the only text boxes
    /// that can take focus, which the scan handler relies on. ControlBox is off, so there is no
    /// title-bar close button, and the Load and Closed handlers are wired here.
    /// </summary>
    private void InitializeComponent()
    {

      this.txtPaleta = new System.Windows.Forms.TextBox();

      this.txtPocet = new System.Windows.Forms.TextBox();

      this.txtJednotka = new System.Windows.Forms.TextBox();

      this.txtZ = new System.Windows.Forms.TextBox();

      this.label2 = new System.Windows.Forms.Label();

      this.txtDo = new System.Windows.Forms.TextBox();

      this.label1 = new System.Windows.Forms.Label();

      this.lblInfo = new System.Windows.Forms.Label();

      this.label6 = new System.Windows.Forms.Label();

      this.label4 = new System.Windows.Forms.Label();

      this.label5 = new System.Windows.Forms.Label();

      this.txtZbozi = new System.Windows.Forms.TextBox();

      this.butInfo = new System.Windows.Forms.Button();

      this.butPrerusit = new System.Windows.Forms.Button();

      this.butStorno = new System.Windows.Forms.Button();

      this.btnSeznamPal = new System.Windows.Forms.Button();

      this.btnZrusitPresun = new System.Windows.Forms.Button();

      this.SuspendLayout();

      //txtPaleta

      this.txtPaleta.AcceptsTab = true;
      this.txtPaleta.Location = new System.Drawing.Point(80, 38);
      this.txtPaleta.Name = "txtPaleta";
      this.txtPaleta.ReadOnly = true;
      this.txtPaleta.Size = new System.Drawing.Size(151, 23);
      this.txtPaleta.TabIndex = 15;


      //
      // txtPocet
      //
      this.txtPocet.AcceptsTab = true;
      this.txtPocet.Enabled = false;
      this.txtPocet.Location = new System.Drawing.Point(80, 87);
      this.txtPocet.Name = "txtPocet";
      this.txtPocet.ReadOnly = true;
      this.txtPocet.Size = new System.Drawing.Size(65, 23);
      this.txtPocet.TabIndex = 16;
      //
      // txtJednotka
      //
      this.txtJednotka.AcceptsTab = true;
      this.txtJednotka.Enabled = false;
      this.txtJednotka.Location = new System.Drawing.Point(157, 87);
      this.txtJednotka.Name = "txtJednotka";
      this.txtJednotka.ReadOnly = true;
      this.txtJednotka.Size = new System.Drawing.Size(74, 23);
      this.txtJednotka.TabIndex = 17;
      //
      // txtZ
      //
      this.txtZ.AcceptsTab = true;
      this.txtZ.Enabled = false;
      this.txtZ.Location = new System.Drawing.Point(80, 112);
      this.txtZ.Name = "txtZ";
      this.txtZ.ReadOnly = true;
      this.txtZ.Size = new System.Drawing.Size(151, 23);
      this.txtZ.TabIndex = 18;
      //
      // label2
      //
      this.label2.Location = new System.Drawing.Point(4, 141);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(72, 19);
      this.label2.Text = "Pozice Do:";
      //
      // txtDo
      //
      this.txtDo.AcceptsTab = true;
      this.txtDo.Location = new System.Drawing.Point(80, 137);
      this.txtDo.Name = "txtDo";
      this.txtDo.ReadOnly = true;
      this.txtDo.Size = new System.Drawing.Size(151, 23);
      this.txtDo.TabIndex = 20;
      //
      // label1
      //
      this.label1.Location = new System.Drawing.Point(4, 42);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(45, 16);
      this.label1.Text = "Paleta";
      //
      // lblInfo
      //
      this.lblInfo.ForeColor = System.Drawing.Color.Black;
      this.lblInfo.Location = new System.Drawing.Point(3, 0);
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new System.Drawing.Size(212, 31);
      //
      // label6
      //
      this.label6.Location = new System.Drawing.Point(5, 116);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(60, 19);
      this.label6.Text = "Pozice Z:";
      //
      // label4
      //
      this.label4.Location = new System.Drawing.Point(4, 91);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(38, 20);
      this.label4.Text = "Počet";
      //
      // label5
      //
      this.label5.Location = new System.Drawing.Point(4, 70);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(45, 16);
      this.label5.Text = "Zboží";
      //
      // txtZbozi
      //
      this.txtZbozi.AcceptsTab = true;
      this.txtZbozi.Enabled = false;
      this.txtZbozi.Location = new System.Drawing.Point(80, 62);
      this.txtZbozi.Name = "txtZbozi";
      this.txtZbozi.ReadOnly = true;
      this.txtZbozi.Size = new System.Drawing.Size(151, 23);
      this.txtZbozi.TabIndex = 26;
      //
      // butInfo
      //
      this.butInfo.Location = new System.Drawing.Point(3, 167);
      this.butInfo.Name = "butInfo";
      this.butInfo.Size = new System.Drawing.Size(108, 30);
      this.butInfo.TabIndex = 27;
      this.butInfo.Text = "Info o paletě";
      this.butInfo.Click += new System.EventHandler(this.butInfo_Click);
      //
      // butPrerusit
      //
      this.butPrerusit.Location = new System.Drawing.Point(124, 220);
      this.butPrerusit.Name = "butPrerusit";
      this.butPrerusit.Size = new System.Drawing.Size(107, 41);
      this.butPrerusit.TabIndex = 28;
      this.butPrerusit.Text = "Ukončit práci";
      this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
      //
      // butStorno
      //
      this.butStorno.Location = new System.Drawing.Point(3, 230);
      this.butStorno.Name = "butStorno";
      this.butStorno.Size = new System.Drawing.Size(108, 30);
      this.butStorno.TabIndex = 29;
      this.butStorno.Text = "Storno";
      this.butStorno.Click += new System.EventHandler(this.butSmazani_Click);
      //
      // btnSeznamPal
      //
      this.btnSeznamPal.Location = new System.Drawing.Point(124, 167);
      this.btnSeznamPal.Name = "btnSeznamPal";
      this.btnSeznamPal.Size = new System.Drawing.Size(107, 41);
      this.btnSeznamPal.TabIndex = 30;
      this.btnSeznamPal.Text = "Seznam pal.";
      this.btnSeznamPal.Click += new System.EventHandler(this.btnSeznamPal_Click);
      //
      // btnZrusitPresun
      //
      this.btnZrusitPresun.Location = new System.Drawing.Point(3, 198);
      this.btnZrusitPresun.Name = "btnZrusitPresun";
      this.btnZrusitPresun.Size = new System.Drawing.Size(108, 30);
      this.btnZrusitPresun.TabIndex = 31;
      this.btnZrusitPresun.Text = "Zrušit přesun";
      this.btnZrusitPresun.Click += new System.EventHandler(this.btnZrusitPresun_Click);
      //

      // FrmPlanPrPalet
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(234, 263);
      this.ControlBox = false;

      this.Controls.Add(this.btnZrusitPresun);
      this.Controls.Add(this.btnSeznamPal);
      this.Controls.Add(this.txtPaleta);
      this.Controls.Add(this.txtPocet);
      this.Controls.Add(this.txtJednotka);
      this.Controls.Add(this.txtZ);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.txtDo);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lblInfo);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.txtZbozi);
      this.Controls.Add(this.butInfo);
      this.Controls.Add(this.butPrerusit);
      this.Controls.Add(this.butStorno);
      this.Name = "FrmPlanPrPalet";
      this.Text = "Přeskladnění palety";
      this.Load += new System.EventHandler(this.FrmPlanPrPalet_Load);
      this.Closed += new System.EventHandler(this.FrmPlanPrPalet_Closed);
      this.ResumeLayout(false);

    }
  }
}

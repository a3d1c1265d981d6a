// Stand-in for the warehouse system's terminal web service (CallWebServicesProject), whose server
// can't be had: instead of a SOAP client of IPAdress/ServiceName, an in-process service that does
// the server's work on the small warehouse in Sklad.xml beside the program. InitializeWebService
// loads the file, so each screen starts from it; nothing is written back.
namespace CallWebServicesProject
{
    using System;
    using System.Data;
    using System.Globalization;
    using System.IO;

    public class TerminalWebService
    {
        public string IPAdress { get; set; }

        public string ServiceName { get; set; }

        public WebServiceTerminal WebServiceTerminal { get; private set; }

        public void InitializeWebService()
        {
            DataSet sklad = new DataSet();
            sklad.ReadXml(Path.Combine(Path.GetDirectoryName(typeof(TerminalWebService).Assembly.Location), "Sklad.xml"));
            this.WebServiceTerminal = new WebServiceTerminal(sklad);
        }
    }

    public class WebServiceTerminal
    {
        // Error codes; their texts are in DevTerminal.Library.CisChyba.
        private const int ZadnyPresun = 10;
        private const int NeznamyPresun = 11;
        private const int JinaPaleta = 12;
        private const int NeznamaPrijemka = 20;
        private const int UzavrenaPrijemka = 21;
        private const int ZboziNeniNaPrijemce = 22;
        private const int ChybnyKodZbozi = 23;
        private const int PrijemkaNesouhlasi = 35;

        private readonly DataSet sklad;

        public WebServiceTerminal(DataSet sklad)
        {
            this.sklad = sklad;
        }

        /// <summary>
        /// Planned pallet moves. nAkce: 1 load move idPresun (0: the first planned one), 2 confirm it,
        /// 3 goods on its pallet, 4 list of planned moves, 5 cancel it, 6 check the scanned pallet
        /// szKod against it, 7 end of work. nChyba returns the error code, 0 for success.
        /// </summary>
        public DataSet BHTPreskladPalet_Plan(int idUser, int idBht, string szPaleta, string szKod, int nAkce, int nTyp, int idPresun,
            ref string szText, ref int idPresunOut, ref string szPaletaOut, ref string szZ, ref string szDo, ref string szZbozi,
            ref string szJednotka, ref double dPocet, ref int nChyba, ref string szOut)
        {
            DataSet vysledek = new DataSet();
            nChyba = 0;
            if (nAkce == 7)
            {
                return vysledek;
            }
            if (nAkce == 4)
            {
                DataTable seznam = vysledek.Tables.Add("Presuny");
                seznam.Columns.Add("ID", typeof(int));
                seznam.Columns.Add("Paleta");
                seznam.Columns.Add("Z");
                seznam.Columns.Add("Do");
                foreach (DataRow row in this.sklad.Tables["Presuny"].Rows)
                {
                    if (row["Stav"].ToString() == "P")
                    {
                        seznam.Rows.Add(Cislo(row["ID"]), row["Paleta"], this.Najdi("Palety", "Paleta", row["Paleta"])["Pozice"], row["Do"]);
                    }
                }
                return vysledek;
            }

            DataRow presun = (nAkce == 1 && idPresun == 0) ? this.Najdi("Presuny", "Stav", "P") : this.Najdi("Presuny", "ID", idPresun);
            if (presun == null || presun["Stav"].ToString() != "P")
            {
                nChyba = (nAkce == 1 && idPresun == 0) ? ZadnyPresun : NeznamyPresun;
                return vysledek;
            }
            string paleta = presun["Paleta"].ToString();
            DataRow umisteni = this.Najdi("Palety", "Paleta", paleta);
            switch (nAkce)
            {
                case 1:
                    DataRow naPalete = this.Najdi("NaPalete", "Paleta", paleta);
                    szText = "Přesun " + presun["ID"] + ": naskenuj paletu";
                    idPresunOut = (int)Cislo(presun["ID"]);
                    szPaletaOut = paleta;
                    szZ = umisteni["Pozice"].ToString();
                    szDo = presun["Do"].ToString();
                    szZbozi = naPalete["Zbozi"].ToString();
                    szJednotka = this.Najdi("Sortiment", "Zbozi", szZbozi)["Jednotka"].ToString();
                    dPocet = Cislo(naPalete["Mnozstvi"]);
                    break;
                case 2:
                    umisteni["Pozice"] = presun["Do"];
                    presun["Stav"] = "H";
                    break;
                case 3:
                    DataTable zbozi = vysledek.Tables.Add("Zbozi");
                    zbozi.Columns.Add("ID", typeof(int));
                    zbozi.Columns.Add("Zbozi");
                    zbozi.Columns.Add("Nazev");
                    zbozi.Columns.Add("Mnozstvi", typeof(double));
                    zbozi.Columns.Add("Jednotka");
                    foreach (DataRow row in this.sklad.Tables["NaPalete"].Rows)
                    {
                        if (row["Paleta"].ToString() == paleta)
                        {
                            DataRow sortiment = this.Najdi("Sortiment", "Zbozi", row["Zbozi"]);
                            zbozi.Rows.Add(Cislo(row["ID"]), row["Zbozi"], sortiment["Nazev"], Cislo(row["Mnozstvi"]), sortiment["Jednotka"]);
                        }
                    }
                    szText = "Paleta " + paleta + " na pozici " + umisteni["Pozice"];
                    break;
                case 5:
                    presun["Stav"] = "Z";
                    break;
                case 6:
                    if (szKod != paleta)
                    {
                        nChyba = JinaPaleta;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("nAkce");
            }
            return vysledek;
        }

        /// <summary>
        /// Goods receipt. nKrok: 1 open the receipt szKod, 2 pallet SSCC szKod, 3 goods label szKod,
        /// 4 store those goods on pallet szPaleta, 5 close if complete, 6 close as it is, 7 interrupt.
        /// Returns the status, 0 for success.
        /// </summary>
        public int BHTKontrolaPrijemky(int idUser, int idPrijem, int idBht, string szKod, int nKrok, string szPaleta,
            ref string szChyba, ref string szZprava, ref double dAlar, ref int idOut)
        {
            DataRow prijemka = nKrok == 1 ? this.Najdi("Prijemky", "Kod", szKod) : this.Najdi("Prijemky", "ID", idPrijem);
            if (prijemka == null)
            {
                return NeznamaPrijemka;
            }
            if (prijemka["Stav"].ToString() != "O")
            {
                return UzavrenaPrijemka;
            }
            switch (nKrok)
            {
                case 1:
                    idOut = (int)Cislo(prijemka["ID"]);
                    szZprava = "Příjemka " + szKod + ": naskenuj paletu";
                    return 0;
                case 2:
                    // SSCC: "00", the 18-digit pallet number, then further fields.
                    szChyba = szKod.Substring(2, 18);
                    szZprava = "Paleta " + szChyba + ": naskenuj zboží";
                    return 0;
                case 3:
                case 4:
                    // GS1 label: "02" with the 14-digit GTIN, then "37" with the count, fields
                    // separated by spaces.
                    string gtin = szKod.Substring(2, 14);
                    int pocet = 0;
                    foreach (string pole in szKod.Substring(16).Split(' '))
                    {
                        if (pole.StartsWith("37"))
                        {
                            int.TryParse(pole.Substring(2), out pocet);
                        }
                    }
                    if (pocet <= 0)
                    {
                        return ChybnyKodZbozi;
                    }
                    DataRow polozka = null;
                    foreach (DataRow row in this.sklad.Tables["PolozkyPrijemky"].Rows)
                    {
                        if (row["Prijemka"].ToString() == prijemka["ID"].ToString() && row["Zbozi"].ToString() == gtin)
                        {
                            polozka = row;
                        }
                    }
                    if (polozka == null)
                    {
                        return ZboziNeniNaPrijemce;
                    }
                    if (nKrok == 3)
                    {
                        DataRow sortiment = this.Najdi("Sortiment", "Zbozi", gtin);
                        dAlar = pocet;
                        szZprava = sortiment["Nazev"] + ": " + pocet + " " + sortiment["Jednotka"];
                        return 0;
                    }
                    polozka["Prijato"] = (Cislo(polozka["Prijato"]) + pocet).ToString(CultureInfo.InvariantCulture);
                    DataTable naPalete = this.sklad.Tables["NaPalete"];
                    naPalete.Rows.Add((naPalete.Rows.Count + 1).ToString(), szPaleta, gtin, pocet.ToString());
                    return 0;
                case 5:
                    foreach (DataRow row in this.sklad.Tables["PolozkyPrijemky"].Rows)
                    {
                        if (row["Prijemka"].ToString() == prijemka["ID"].ToString() && Cislo(row["Prijato"]) != Cislo(row["Objednano"]))
                        {
                            return PrijemkaNesouhlasi;
                        }
                    }
                    prijemka["Stav"] = "U";
                    return 0;
                case 6:
                    prijemka["Stav"] = "U";
                    return 0;
                case 7:
                    return 0;
                default:
                    throw new ArgumentOutOfRangeException("nKrok");
            }
        }

        /// <summary>
        /// The version valid for a program, or "" where none is recorded.
        /// </summary>
        public string BHTPlatnaVerze(string szProgram)
        {
            DataRow program = this.Najdi("Programy", "Program", szProgram);
            return program == null ? "" : program["Verze"].ToString();
        }

        private DataRow Najdi(string tabulka, string sloupec, object hodnota)
        {
            foreach (DataRow row in this.sklad.Tables[tabulka].Rows)
            {
                if (row[sloupec].ToString() == Convert.ToString(hodnota, CultureInfo.InvariantCulture))
                {
                    return row;
                }
            }
            return null;
        }

        private static double Cislo(object hodnota)
        {
            return double.Parse(hodnota.ToString(), CultureInfo.InvariantCulture);
        }
    }
}

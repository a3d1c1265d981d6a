namespace TalriVel
{
    using System;
    using System.Configuration;
    using System.Windows.Forms;

    internal static class Program
    {
        /// <summary>
        /// "presun" opens the planned pallet moves, "prijem" the goods receipt. The screen is shown
        /// modal, as from the terminal's menu, because it ends by setting its DialogResult.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            Form screen = CreateScreen(args.Length > 0 ? args[0] : "");
            if (screen == null)
            {
                Console.Error.WriteLine("Použití: TalriVel.exe presun|prijem");
                return 2;
            }
            return screen.ShowDialog() == DialogResult.OK ? 0 : 1;
        }

        /// <summary>
        /// Creates the screen and sets what its caller must set before it is shown, from the
        /// program's App.config.
        /// </summary>
        internal static Form CreateScreen(string name)
        {
            KeyValueConfigurationCollection settings = ConfigurationManager.OpenExeConfiguration(typeof(Program).Assembly.Location).AppSettings.Settings;
            if (name == "presun")
            {
                FrmPlanPrPalet presun = new FrmPlanPrPalet();
                presun.szIPAdresa = settings["IPAdresa"].Value;
                presun.szSluzba = settings["Sluzba"].Value;
                presun.nIDUser = int.Parse(settings["IDUser"].Value);
                presun.nIDBht = int.Parse(settings["IDBht"].Value);
                return presun;
            }
            if (name == "prijem")
            {
                FrmPrijemMra prijem = new FrmPrijemMra();
                prijem.szIPAdresa = settings["IPAdresa"].Value;
                prijem.szSluzba = settings["Sluzba"].Value;
                prijem.nIDUser = int.Parse(settings["IDUser"].Value);
                prijem.nIDBht = int.Parse(settings["IDBht"].Value);
                return prijem;
            }
            return null;
        }
    }
}

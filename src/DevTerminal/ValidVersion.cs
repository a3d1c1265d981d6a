namespace DevTerminal.Library
{
    using System;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// Checks the program's version against the one the terminal web service holds for it.
    /// </summary>
    public class ValidVersion
    {
        private readonly CallWebServicesProject.TerminalWebService m_terminalWS;

        public ValidVersion(CallWebServicesProject.TerminalWebService terminalWS)
        {
            this.m_terminalWS = terminalWS;
        }

        /// <summary>
        /// 0: the valid version; 3: newer than the service's record; 1: older, it must be updated;
        /// 2: the service holds no version for it. For 1 and 2 the user is told why the screen closes.
        /// </summary>
        public int CheckVersion(Assembly assembly)
        {
            AssemblyName name = assembly.GetName();
            string szVerze = this.m_terminalWS.WebServiceTerminal.BHTPlatnaVerze(name.Name);
            if (szVerze.Length == 0)
            {
                MessageBox.Show("Pro program " + name.Name + " není na serveru platná verze. Program se ukončí.", "Kontrola verze");
                return 2;
            }
            int nPorovnani = name.Version.CompareTo(new Version(szVerze));
            if (nPorovnani < 0)
            {
                MessageBox.Show("Verze " + name.Version + " je zastaralá, platná je " + szVerze + ". Aktualizujte program.", "Kontrola verze");
                return 1;
            }
            return nPorovnani == 0 ? 0 : 3;
        }
    }
}

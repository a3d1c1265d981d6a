/*
 * Looks up the text shown to the user for a numeric error code, and falls back to a generic text
 * carrying the number when the code has no entry.
 */
namespace DevTerminal.Library
{
    using System.Collections.Generic;

    /// <summary>
    /// Error code list: the text the user reads for a code that a screen or the terminal web
    /// service returns.
    /// </summary>
    public class CisChyba
    {
        /// <summary>
        /// The keys are not contiguous, so a code between them, such as 13 or 24, gets the fallback
        /// text from GetErrText.
        /// </summary>
        private readonly Dictionary<int, string> m_texty = new Dictionary<int, string>
        {
            { 10, "Není žádný plánovaný přesun." },
            { 11, "Přesun neexistuje nebo už není plánovaný." },
            { 12, "Naskenovaná paleta nepatří k přesunu." },
            { 20, "Příjemka neexistuje." },
            { 21, "Příjemka je uzavřená." },
            { 22, "Zboží není na příjemce." },
            { 23, "Kód zboží neobsahuje počet kusů (37)." },
            { 35, "Přijaté množství nesouhlasí s příjemkou. Chcete příjemku přesto uzavřít?" },
            { 58, "Kód není paletový kód SSCC: musí začínat 00 a mít 90 na 21. znaku." },
            { 67, "Kód není kód zboží: musí začínat 02 a mít aspoň 21 znaků." }
        };

        public string GetErrText(int nChyba)
        {
            string text;
            if (this.m_texty.TryGetValue(nChyba, out text))
            {
                return text;
            }
            // For example, nChyba 99 gives "Neznámá chyba č. 99.", so the user can still report
            // the code.
            return "Neznámá chyba č. " + nChyba + ".";
        }
    }
}

/*
 * Checks ValidVersion.CheckVersion against an initialized web service. The screens' own assembly
 * and a newer dynamic one pass with no message, while an older version or an unknown assembly name
 * shows a box that the user thread answers.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using CallWebServicesProject;
using DevTerminal.Library;
using Xunit;

namespace TalriVel.Tests
{
    public class ValidVersionTests
    {
        [Fact]
        public void OnlyTheVersionTheServiceHoldsOrANewerOnePasses()
        {
            TerminalWebService service = new TerminalWebService();
            service.InitializeWebService();
            ValidVersion check = new ValidVersion(service);

            Assert.Equal("", Check(check, typeof(FrmPrijemMra).Assembly, 0));
            Assert.Equal("", Check(check, Build("TalriVel", "1.0.1.0"), 3));
            Assert.Contains("zastaralá", Check(check, Build("TalriVel", "0.9.0.0"), 1));
            Assert.Contains("není na serveru platná verze", Check(check, Build("Jiny", "1.0.0.0"), 2));
        }

        /// <summary>
        /// Runs the check as the "screen" of Terminal.Run and returns None because no form is
        /// shown. A box is expected and answered only for status 1 or 2; otherwise text stays
        /// empty.
        /// </summary>
        private static string Check(ValidVersion check, Assembly assembly, int expected)
        {
            int status = -1;
            string text = "";
            Terminal.Run(
                () =>
                {
                    status = check.CheckVersion(assembly);
                    return DialogResult.None;
                },
                t =>
                {
                    if (expected == 1 || expected == 2)
                    {
                        text = t.Answer(DialogResult.OK);
                    }
                });
            Assert.Equal(expected, status);
            return text;
        }

        private static Assembly Build(string name, string version)
        {
            // A dynamic assembly gives CheckVersion any name and version without building a file.
            return AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name) { Version = new Version(version) }, AssemblyBuilderAccess.Run);
        }
    }
}

/*
 * Builds the semicolon-separated data files that the tests feed to DbSession, wraps one in a
 * ContextApp, and finds controls at any depth inside a form. Test parallelization is off for the
 * assembly because the tests share Application.OpenForms, Application.Idle and Console.Out.
 */
using Meltalix.Business;
using Meltalix.DB;
using Meltalix.DB.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VinWin.Reports.Tests
{
    /// <summary>
    /// Data files written for a test, and the controls a test reads.
    /// </summary>
    internal static class Dane
    {
        /// <summary>
        /// One invoice line of a client; the invoice is due the given number of days before today.
        /// </summary>
        public static string Wiersz(string login, string numer, int dniPoTerminie, decimal kwota, string statusFaktury = "Opublikowana", string statusKlienta = "Aktywny")
        {
            // A negative day count gives a future due date, so that invoice is not yet overdue.
            string termin = DateTime.Today.AddDays(-dniPoTerminie).ToString("yyyy-MM-dd");
            // Issue and due dates are equal, and NIP is the login length followed by 000, so alfa
            // gives 4000. The invariant culture writes 50.5 with a dot on any machine.
            return $"{login};{login.ToUpper()};{login.Length}000;Jan;{statusKlienta};{numer};{termin};{termin};{kwota.ToString(CultureInfo.InvariantCulture)};{statusFaktury}";
        }

        public static string Plik(params string[] wiersze)
        {
            string plik = Path.GetTempFileName();
            File.WriteAllLines(plik, new[] { "OptimaLogin;Nazwa;NIP;Opiekun;StatusKlienta;NumerFaktury;DataWystawienia;TerminPlatnosci;PozostaloKwota;StatusFaktury" }.Concat(wiersze));
            return plik;
        }

        public static ContextApp Context(string plik, string loginFk = "")
        {
            return new ContextApp { DbSession = new DbSession(plik), BiuroRachunkowe = new BiuroRachunkowe { OptimaLogin = loginFk } };
        }

        public static IEnumerable<T> Kontrolki<T>(Control rodzic)
        {
            // Direct children of type T come first, then matches found deeper.
            return rodzic.Controls.OfType<T>().Concat(rodzic.Controls.Cast<Control>().SelectMany(Kontrolki<T>));
        }
    }
}

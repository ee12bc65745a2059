// Stand-in for the host program's framework (Meltalix.*): its context with the waiter, the module
// contract, its texts, and an in-memory database read from a data file.
using Common.Enums;
using Meltalix.DB;
using Meltalix.DB.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Meltalix.Business
{
    public class ContextApp
    {
        private Form waiter;

        public DbSession DbSession { get; set; }
        public BiuroRachunkowe BiuroRachunkowe { get; set; }

        public void ShowWaiter(string caption, string description, Form owner)
        {
            waiter = new Form { Text = caption, ClientSize = new Size(300, 80), FormBorderStyle = FormBorderStyle.FixedToolWindow, StartPosition = FormStartPosition.CenterScreen, ShowInTaskbar = false };
            waiter.Controls.Add(new Label { Text = description, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            waiter.Show(owner);
            waiter.Refresh();
        }

        public void CloseWaiter()
        {
            waiter?.Close();
            waiter = null;
        }
    }

    public class WorkerModuleCore
    {
        public ContextApp Context { get; set; }
    }
}

namespace Meltalix.Business.Interfaces
{
    public interface IModuleLoader
    {
        string NazwaModulu { get; }
        Form StartModule();
    }
}

namespace Meltalix.Lang
{
    public static class MainLang
    {
        public const string RaportDluznikow = "Raport dłużników";
    }
}

namespace Meltalix.Data.Interfaces
{
    /// <summary>
    /// A logged-in session of the FK program's firm.
    /// </summary>
    public interface IProgramFKClass
    {
        List<Kontrahenci> LoadKontrahenci();
        void Wyloguj();
    }
}

namespace Meltalix.DB.Model
{
    public class Kontrahenci
    {
        public string OptimaLogin { get; set; }
        public string Nazwa { get; set; }
        public string NIP { get; set; }
        public StatusKlienta StatusKlienta { get; set; }
        public Users Users { get; set; }
        public IList<FakturyWindykacja> FakturyWindykacja { get; set; } = new List<FakturyWindykacja>();
    }

    public class FakturyWindykacja
    {
        public string NumerFaktury { get; set; }
        public DateTime DataWystawienia { get; set; }
        public DateTime TerminPlatnosci { get; set; }
        public decimal PozostaloKwota { get; set; }
        public StatusFaktury StatusFaktury { get; set; }
    }

    public class Users
    {
        public string Name { get; set; }
    }

    public class BiuroRachunkowe
    {
        public string OptimaLogin { get; set; }
    }
}

namespace Meltalix.DB
{
    /// <summary>
    /// In-memory database loaded from a data file: a header line, then one invoice a line,
    /// OptimaLogin;Nazwa;NIP;Opiekun;StatusKlienta;NumerFaktury;DataWystawienia;TerminPlatnosci;PozostaloKwota;StatusFaktury.
    /// </summary>
    public class DbSession
    {
        private readonly List<Kontrahenci> kontrahenci = new List<Kontrahenci>();

        public DbSession(string path)
        {
            string[] wiersze = File.ReadAllLines(path);
            for (int i = 1; i < wiersze.Length; i++)
            {
                try
                {
                    DodajWiersz(wiersze[i].Split(';'));
                }
                catch (Exception ex)
                {
                    throw new FormatException($"{path}, wiersz {i + 1}: {ex.Message}", ex);
                }
            }
        }

        private void DodajWiersz(string[] pola)
        {
            if (pola.Length != 10)
            {
                throw new FormatException("oczekiwano 10 pól rozdzielonych średnikiem");
            }
            Kontrahenci kontrahent = kontrahenci.FirstOrDefault(k => k.OptimaLogin == pola[0]);
            if (kontrahent == null)
            {
                kontrahent = new Kontrahenci
                {
                    OptimaLogin = pola[0],
                    Nazwa = pola[1],
                    NIP = pola[2],
                    Users = pola[3] == "" ? null : new Users { Name = pola[3] },
                    StatusKlienta = (StatusKlienta)Enum.Parse(typeof(StatusKlienta), pola[4])
                };
                kontrahenci.Add(kontrahent);
            }
            if (pola[5] != "")
            {
                kontrahent.FakturyWindykacja.Add(new FakturyWindykacja
                {
                    NumerFaktury = pola[5],
                    DataWystawienia = DateTime.ParseExact(pola[6], "yyyy-MM-dd", CultureInfo.InvariantCulture),
                    TerminPlatnosci = DateTime.ParseExact(pola[7], "yyyy-MM-dd", CultureInfo.InvariantCulture),
                    PozostaloKwota = decimal.Parse(pola[8], CultureInfo.InvariantCulture),
                    StatusFaktury = (StatusFaktury)Enum.Parse(typeof(StatusFaktury), pola[9])
                });
            }
        }

        public IQueryable<T> Query<T>()
        {
            return kontrahenci.OfType<T>().AsQueryable();
        }

        public List<Kontrahenci> LoadKontrahenci()
        {
            return kontrahenci.ToList();
        }
    }
}

// Stand-in for VinWin.Analizer, the program's invoice importer (another assembly): brings the FK
// firm's invoices into the database.
using Common.Enums;
using Meltalix.Business;
using Meltalix.Data.Interfaces;
using Meltalix.DB.Model;
using System.Collections.Generic;
using System.Linq;

namespace VinWin.Analizer
{
    public class FakturyLoader
    {
        private readonly ContextApp context;
        private readonly IProgramFKClass programFk;

        public FakturyLoader(ContextApp context, IProgramFKClass programFk)
        {
            this.context = context;
            this.programFk = programFk;
        }

        /// <summary>
        /// Each FK invoice of a client the database holds replaces the one with its NumerFaktury, or
        /// is added; FK clients the database lacks are skipped.
        /// </summary>
        public void LoadFakturyToVinBySchematy(TypSchematuWindyk typSchematu)
        {
            List<Kontrahenci> klienci = context.DbSession.LoadKontrahenci();
            foreach (Kontrahenci kontrahentFk in programFk.LoadKontrahenci())
            {
                Kontrahenci klient = klienci.FirstOrDefault(k => k.OptimaLogin == kontrahentFk.OptimaLogin);
                foreach (FakturyWindykacja faktura in klient == null ? new List<FakturyWindykacja>() : kontrahentFk.FakturyWindykacja)
                {
                    int i = klient.FakturyWindykacja.IndexOf(klient.FakturyWindykacja.FirstOrDefault(f => f.NumerFaktury == faktura.NumerFaktury));
                    if (i < 0)
                    {
                        klient.FakturyWindykacja.Add(faktura);
                    }
                    else
                    {
                        klient.FakturyWindykacja[i] = faktura;
                    }
                }
            }
        }
    }
}

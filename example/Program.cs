/*
 * Loads the data file named by the first argument into a ContextApp, with the third argument, if
 * any, as BiuroRachunkowe.OptimaLogin. Modules are the reports assembly's types that implement
 * IModuleLoader or derive from BaseGridModuleView. With fewer than two arguments each is printed;
 * otherwise the one named by the second is created, given the context and run as the main form.
 */
using Common.Core.View.Views;
using Meltalix.Business;
using Meltalix.Business.Interfaces;
using Meltalix.DB;
using Meltalix.DB.Model;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Example
{
    /// <summary>
    /// The host's part: Example DATA [MODULE [FKLOGIN]]. Without MODULE it lists the modules, else it
    /// starts the one named.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // args[0] is read before the argument count is checked, so a run with no arguments
            // throws here.
            ContextApp context = new ContextApp
            {
                DbSession = new DbSession(args[0]),
                BiuroRachunkowe = new BiuroRachunkowe { OptimaLogin = args.Length > 2 ? args[2] : "" }
            };
            var moduly = typeof(VinWin.Reports.ReportManager).Assembly.GetTypes()
                .Where(t => typeof(IModuleLoader).IsAssignableFrom(t) || t.IsSubclassOf(typeof(BaseGridModuleView)));

            if (args.Length < 2)
            {
                foreach (Type typ in moduly)
                {
                    Console.WriteLine(typ.IsSubclassOf(typeof(BaseGridModuleView)) ? typ.Name : $"{typ.Name}: {((IModuleLoader)Activator.CreateInstance(typ)).NazwaModulu}");
                }
                return;
            }

            // Single throws unless exactly one module's type name equals the argument, compared
            // case-sensitively.
            object modul = Activator.CreateInstance(moduly.Single(t => t.Name == args[1]));
            if (modul is BaseGridModuleView widok)
            {
                widok.Context = context;
                Application.Run(widok);
                return;
            }

            ((WorkerModuleCore)modul).Context = context;
            // When StartModule returns null and no form is open, Main returns without starting a
            // message loop.
            Form form = ((IModuleLoader)modul).StartModule() ?? Application.OpenForms.Cast<Form>().FirstOrDefault();
            if (form != null)
            {
                Application.Run(form);
            }
        }
    }
}

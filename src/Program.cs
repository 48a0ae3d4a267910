/*
 * Reads four App.config settings into the static fields of login, then picks a mode from the first
 * argument. "pagoventa" fills the static fields of pos from the command line through CargarVenta,
 * shows forma_pagoventa as a modal dialog and writes pos.seguardo to standard output for the
 * caller to read. "reporteventas" and "saldoscolaboradores" each run a report form as the
 * application's main window. Any other start prints the usage line to standard error and returns
 * exit code 1. CargarVenta has to run before the payment form is created, because that form works
 * from what pos holds.
 */
using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace MasterMenu
{
    static class Program
    {
        /// <summary>
        /// pagoventa TIPO NUMERO LINEA... (LINEA = codigo_barra;codigo;descripcion;cantidad;precio),
        /// reporteventas or saldoscolaboradores.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            var ajustes = ConfigurationManager.AppSettings;
            login.vApiUrl = ajustes["vApiUrl"];
            login.cCadenaConeccion = ajustes["cCadenaConeccion"];
            login.vusuariolog = ajustes["vusuariolog"];
            login.vImpresorVentas = ajustes["vImpresorVentas"];
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string inicio = args.Length > 0 ? args[0] : "";
            // Needs TIPO and NUMERO after the mode word, but no sale lines. With no lines the
            // detail table is empty and the total is "0.00". With "pagoventa" and fewer than three
            // arguments, control falls through to the usage branch and returns 1.
            if (inicio == "pagoventa" && args.Length >= 3)
            {
                CargarVenta(args, ajustes["vsucursal"], ajustes["vpunto"], ajustes["vbodega"]);
                using (var pago = new forma_pagoventa())
                    pago.ShowDialog();
                // CargarVenta sets seguardo to "N", so "N" is printed unless the payment form puts
                // another value there.
                Console.WriteLine(pos.seguardo);
            }
            else if (inicio == "reporteventas")
            {
                Application.Run(new reporteventas());
            }
            else if (inicio == "saldoscolaboradores")
            {
                Application.Run(new reportesaldocolaboradores());
            }
            else
            {
                Console.Error.WriteLine("Uso: MasterMenu.exe pagoventa TIPO NUMERO codigo_barra;codigo;descripcion;cantidad;precio ... | reporteventas | saldoscolaboradores");
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Fills pos as the sale screen does before it opens the payment screen.
        /// </summary>
        static void CargarVenta(string[] args, string sucursal, string punto, string bodega)
        {
            var detalle = new DataTable();
            detalle.Columns.Add("codigo_barra");
            detalle.Columns.Add("codigo");
            detalle.Columns.Add("descripcion");
            detalle.Columns.Add("cantidad", typeof(decimal));
            detalle.Columns.Add("precio", typeof(decimal));
            detalle.Columns.Add("total", typeof(decimal));
            decimal totalDocumento = 0;
            // Sale lines start at index 3 because indexes 0 to 2 hold the mode, the type and the
            // number. A line with fewer than five ';' fields throws IndexOutOfRangeException, and
            // a non-numeric quantity or price throws FormatException. Nothing here catches either,
            // so Main ends with that exception.
            for (int i = 3; i < args.Length; i++)
            {
                string[] campos = args[i].Split(';');
                // The invariant culture makes '.' the decimal separator on any machine, so "1.5"
                // is read as one and a half even where the local culture uses ','.
                decimal cantidad = decimal.Parse(campos[3], CultureInfo.InvariantCulture);
                decimal precio = decimal.Parse(campos[4], CultureInfo.InvariantCulture);
                decimal total = cantidad * precio;
                detalle.Rows.Add(campos[0], campos[1], campos[2], cantidad, precio, total);
                totalDocumento += total;
            }
            pos.vtipodocumento = args[1];
            pos.vnumerodocumento = args[2];
            pos.detalledelgrid = detalle;
            // Line totals are summed unrounded and rounded once, half to even. For example, 3 ×
            // 0.335 = 1.005 rounds to 1.00. "F2" formats with the machine's current culture, so
            // the separator may be ',' even though the input was read with '.'.
            pos.veltotaldocuemnto = Math.Round(totalDocumento, 2).ToString("F2");
            // Eight digits, year then month then day, with no separators, taken from the local
            // clock.
            pos.vfecha = DateTime.Today.ToString("yyyyMMdd");
            pos.vsucursal = sucursal;
            pos.vpunto = punto;
            pos.vbodega = bodega;
            pos.seguardo = "N";
        }
    }
}

/*
 * Tests the sales report and the employee balance report against the API process that the Servicio
 * collection fixture starts, seeding sales through Datos first. These forms fill combo boxes and
 * grids after they open, so every check waits with Esperar before reading. The balance report
 * opens its viewer as a modal window, so its test replaces AlAbrirModal to read the viewer's grid
 * and then close it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MasterMenu;
using Xunit;
using static MasterMenu.Tests.Pantalla;

namespace MasterMenu.Tests
{
    /// <summary>The sales report and the employees' balance report, against the stub service.</summary>
    [Collection("servicio")]
    public class ReportesTests
    {
        /// <summary>
        /// The points list fills only after the branch list loads, so a non-empty cmbpunto means
        /// both loads have finished.
        /// </summary>
        private static reporteventas AbrirReporte()
        {
            Sesion();
            var f = new reporteventas();
            f.Show();
            var puntos = Control<ComboBox>(f, "cmbpunto");
            Esperar(() => puntos.Items.Count > 0, "puntos de venta cargados");
            return f;
        }

        private static DataGridView Grilla(Form f) => Control<DataGridView>(f, "dataGridView1");

        [Fact]
        public void CargaLasSucursalesActivasYLosPuntosDeLaElegida()
        {
            Ejecutar(() =>
            {
                var f = AbrirReporte();
                var sucursales = Control<ComboBox>(f, "cmbsucursal");
                Assert.Single(sucursales.Items);
                Assert.Equal("Sucursal Centro", sucursales.Text);
                // The single active branch has two points of sale, compared by their display text.
                Assert.Equal(new[] { "Caja 1", "Caja 2" }, Enumerable.Range(0, 2).Select(i => Control<ComboBox>(f, "cmbpunto").GetItemText(Control<ComboBox>(f, "cmbpunto").Items[i])));
            });
        }

        [Fact]
        public void ConsultaMuestraLasVentasDelPuntoYElGranTotalOSinDatos()
        {
            Ejecutar(() =>
            {
                Sesion();
                var (cliente, _) = Datos.Cliente("Cliente Reporte");
                // The two sales add up to 1234.5 + 10 = 1244.50, which the total box shows as
                // "$1,244.50".
                Datos.Venta(cliente, 1, 1234.5, punto: 2);
                Datos.Venta(cliente, 3, 10, punto: 2);
                var f = AbrirReporte();
                // Index 1 is the second point, matching the punto: 2 used for both seeded sales.
                Control<ComboBox>(f, "cmbpunto").SelectedIndex = 1;
                Control<Button>(f, "btok").PerformClick();
                Esperar(() => Control<TextBox>(f, "txtgrantotal").Text.StartsWith("$"), "gran total");
                Assert.Equal(2, Grilla(f).Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
                Assert.Equal(DateTime.Today.ToString("dd/MM/yyyy"), Grilla(f).Rows[0].Cells[1].Value);
                Assert.Equal("$1,244.50", Control<TextBox>(f, "txtgrantotal").Text);

                // A date range in the past holds no sales, and the grid then shows a single
                // placeholder row.
                Control<DateTimePicker>(f, "dtfechaini").Value = new DateTime(2001, 1, 1);
                Control<DateTimePicker>(f, "dtfechafin").Value = new DateTime(2001, 1, 31);
                Control<Button>(f, "btok").PerformClick();
                Esperar(() => Control<TextBox>(f, "txtgrantotal").Text == "$0.00", "consulta vacía");
                Assert.Equal("Sin Datos", Grilla(f).Rows[0].Cells[3].Value);
            });
        }

        [Fact]
        public void ExcelEscribeLaGrillaEnUnCsvYLoNombra()
        {
            Ejecutar(() =>
            {
                Sesion();
                var (cliente, _) = Datos.Cliente("Cliente Excel");
                int venta = Datos.Venta(cliente, 1, 7);
                var f = AbrirReporte();
                Control<Button>(f, "btexcel").PerformClick();
                EsperarMensaje("Proceso Terminado favor revisar el excel: ");
                // The path is everything after the first ": " in the message; the limit of 2 keeps
                // any later colons in the path.
                string archivo = Mensajes.Single(m => m.Contains("revisar el excel")).Split(new[] { ": " }, 2, StringSplitOptions.None)[1];
                try
                {
                    // The file starts with the UTF-8 byte order mark.
                    Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, File.ReadAllBytes(archivo).Take(3));
                    var lineas = File.ReadAllLines(archivo);
                    Assert.Equal("\"id\",\"Fecha\",\"Numero\",\"Tipo Documento\",\"Cliente\",\"Total\"", lineas[0]);
                    // Every field is written in quotes, numbers included, and the date uses
                    // dd/MM/yyyy.
                    Assert.Contains($"\"{venta}\",\"{DateTime.Today:dd/MM/yyyy}\",\"500\",\"1\",\"Cliente {cliente}\",\"7\"", lineas);
                }
                finally
                {
                    // The file is deleted even when an assertion fails.
                    File.Delete(archivo);
                }
            });
        }

        [Fact]
        public void SaldosDeColaboradoresSeMuestranEnElVisor()
        {
            Ejecutar(() =>
            {
                Sesion();
                Form ventana = null;
                List<object> nombres = null;
                // The handler runs inside the timer tick and pumps with Esperar itself until the
                // viewer's grid has rows.
                AlAbrirModal = vista =>
                {
                    ventana = vista;
                    var visor = (DataGridView)vista.Controls.Find("grid", true).Single();
                    Esperar(() => visor.Rows.Count > 0, "filas en el visor");
                    nombres = visor.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells["nombre_cliente"].Value).ToList();
                    vista.Close();
                };
                var f = new reportesaldocolaboradores();
                f.Show();
                Control<Button>(f, "btok").PerformClick();
                Esperar(() => nombres != null, "visor del reporte");
                Assert.IsType<saldos_clientesvista>(ventana);
                Assert.Contains("Maria Lopez", nombres);
                // The viewer lists one expected client and leaves out another, and no message box
                // was shown.
                Assert.DoesNotContain("Juan Perez", nombres);
                Assert.Empty(Mensajes);
            });
        }

        [Fact]
        public void CerrarLiberaAmbosReportes()
        {
            Ejecutar(() =>
            {
                var ventas = AbrirReporte();
                Control<Button>(ventas, "btcerrar").PerformClick();
                // The close buttons dispose the forms rather than just hiding them.
                Assert.True(ventas.IsDisposed);
                var saldos = new reportesaldocolaboradores();
                saldos.Show();
                Control<Button>(saldos, "btcerrar").PerformClick();
                Assert.True(saldos.IsDisposed);
            });
        }
    }
}

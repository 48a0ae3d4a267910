/*
 * Drives the payment form through a credit note in three cases: a reference to a fresh type-3 sale
 * that saves, no customer or no sales so nothing can be referenced, and a sale backdated past 24
 * hours that is refused on save. Each test makes its own customer, and where needed its own sale,
 * through Datos, so the reference list holds only that customer's sales.
 */
using System;
using System.Windows.Forms;
using MasterMenu;
using Xunit;
using static MasterMenu.Tests.Pantalla;

namespace MasterMenu.Tests
{
    /// <summary>
    /// Credit notes (document type 4): the form's own SQL runs through System.Data.SqlClient on
    /// the SQL Server stand-in, the reference check and the save through the API.
    /// </summary>
    [Collection("servicio")]
    public class NotaCreditoTests
    {
        /// <summary>Opens a credit note and picks the customer by DUI from the suggestions.</summary>
        private static forma_pagoventa NotaParaCliente(string dui, string nombre)
        {
            // The single line matches the sale that Datos.Venta posts: barcode 7501, code 55,
            // Cafe, quantity 1, price 5.60.
            var f = AbrirPago("4", "7501;55;Cafe;1;5.60");
            var lista = Control<ListBox>(f, "listBox2");
            Caja(f, "txtdui").Focus();
            Escribir(Caja(f, "txtdui"), dui);
            Esperar(() => lista.Visible && lista.Items.Contains(dui), "sugerencia por DUI");
            lista.Focus();
            lista.SelectedItem = dui;
            // The customer's data arrive after the selection, so the test waits for the name
            // instead of asserting it.
            Esperar(() => Caja(f, "txtnombrecliente").Text == nombre, "cliente de la nota");
            return f;
        }

        private static void ReferenciarYPagar(forma_pagoventa f)
        {
            Control<CheckBox>(f, "checkBox3").Checked = true;
            Assert.True(Control<ComboBox>(f, "comboBox1").Visible);
            Enter(Caja(f, "txtdui"));
            Escribir(Caja(f, "txtefectivo"), "5.60");
            Enter(Caja(f, "txtefectivo"));
        }

        [Fact]
        public void NotaDeCreditoReferenciaUnaVentaDelClienteYVerificaSuDte()
        {
            Ejecutar(() =>
            {
                Sesion();
                var (codigo, dui) = Datos.Cliente("Cliente Nota Credito");
                int venta = Datos.Venta(codigo, 3, 5.60);
                var f = NotaParaCliente(dui, "Cliente Nota Credito");
                ReferenciarYPagar(f);
                var referencias = Control<ComboBox>(f, "comboBox1");
                // The customer is new, so the sale just posted is the only reference. Venta posts
                // number 500 with today's date, which gives the text "CF-500 | dd/MM/yyyy".
                Assert.Single(referencias.Items);
                Assert.StartsWith("CF-500 | " + DateTime.Today.ToString("dd/MM/yyyy"), referencias.Text);
                Assert.Equal(venta.ToString(), f.idventaref);

                Assert.Contains("REPORTE NC.rpt", Guardar(f));
                Assert.Equal("S", pos.seguardo);
                Assert.Contains(Mensajes, m => m.StartsWith("Nota de Crédito procesada y anulada correctamente.") && m.Contains("Número de control: DTE-05-"));
                Assert.Equal((long)venta, Datos.Sql("SELECT idventaref FROM ventas WHERE id_venta = (SELECT MAX(id_venta) FROM ventas)"));
            });
        }

        [Fact]
        public void SinClienteOSinDocumentosNoHayReferencia()
        {
            Ejecutar(() =>
            {
                Sesion();
                var (_, dui) = Datos.Cliente("Cliente Sin Documentos");
                var f = AbrirPago("4", "7501;55;Cafe;1;5.60");
                Control<CheckBox>(f, "checkBox3").Checked = true;
                // Ticking the reference box before any customer is chosen must show this message.
                EsperarMensaje("Primero debe seleccionar un cliente para mostrar sus números de documento.");

                f = NotaParaCliente(dui, "Cliente Sin Documentos");
                Control<CheckBox>(f, "checkBox3").Checked = true;
                EsperarMensaje("No se encontraron ventas para este cliente.");
                // With no sales to reference, the form undoes the tick, hides the list and leaves
                // idventaref empty.
                Assert.False(Control<CheckBox>(f, "checkBox3").Checked);
                Assert.False(Control<ComboBox>(f, "comboBox1").Visible);
                Assert.Equal("", f.idventaref);

                Enter(Caja(f, "txtdui"));
                // Saving without a reference is refused, and pos.seguardo stays "N".
                Control<Button>(f, "button1").PerformClick();
                EsperarMensaje("Debe de tener una referencia al Crédito Fiscal antes de generar la Nota de Crédito");
                Assert.Equal("N", pos.seguardo);
            });
        }

        [Fact]
        public void ReferenciaDeMasDeVeinticuatroHorasLaRechazaLaApi()
        {
            Ejecutar(() =>
            {
                Sesion();
                var (codigo, dui) = Datos.Cliente("Cliente Venta Antigua");
                int venta = Datos.Venta(codigo, 3, 5.60);
                Datos.Sql("UPDATE ventas SET fecha_hora_creado = @fecha WHERE id_venta = @id",
                    ("@fecha", DateTime.Now.AddHours(-25).ToString("yyyy-MM-dd HH:mm:ss")), ("@id", venta));
                var f = NotaParaCliente(dui, "Cliente Venta Antigua");
                ReferenciarYPagar(f);
                Control<Button>(f, "button1").PerformClick();
                EsperarMensaje("tiene más de 24 horas");
                Assert.Equal("N", pos.seguardo);
                Assert.True(f.Visible);
            });
        }
    }
}

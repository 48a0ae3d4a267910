/*
 * Drives forma_pagoventa against the stub service: finding customers by code, name and DUI,
 * falling back to VARIOS for an unknown code, and saving cash, Key-customer and employee-wallet
 * sales. It also covers refusing a wallet above the balance and creating a customer from the form.
 * The tests lean on the service's seeded customers 1 (Juan Perez), 2 (Maria Lopez) and 3
 * (Distribuidora Key). They check outcomes in the form's boxes, in the printed text Guardar
 * returns, in pos.seguardo, and in rows or balances read back through Datos.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MasterMenu;
using Xunit;
using static MasterMenu.Tests.Pantalla;

namespace MasterMenu.Tests
{
    /// <summary>The payment screen's work that goes through the REST API (stub service running).</summary>
    [Collection("servicio")]
    public class PagoVentaApiTests
    {
        /// <summary>
        /// The two lines total 2 × 1.25 + 3.10 = 5.60. The Key test pays exactly that, and the
        /// ticket test pays 10 for change of 4.40, printed as cambio=4.4.
        /// </summary>
        private static readonly string[] Lineas = { "7501;55;Cafe;2;1.25", "7502;56;Pan;1;3.10" };

        /// <summary>
        /// Waiting for the name to appear is how the tests know the code lookup has finished.
        /// </summary>
        private static void ClientePorCodigo(Form f, string codigo, string nombre)
        {
            Escribir(Caja(f, "txtcodcliente"), codigo);
            Enter(Caja(f, "txtcodcliente"));
            Esperar(() => Caja(f, "txtnombrecliente").Text == nombre, "cliente " + nombre);
        }

        private static void PagarEnEfectivo(Form f, string efectivo)
        {
            Escribir(Caja(f, "txtefectivo"), efectivo);
            Enter(Caja(f, "txtefectivo"));
        }

        [Fact]
        public void ClientePorCodigoLlenaSusDatosYAbreElEfectivo()
        {
            Ejecutar(() =>
            {
                var f = (forma_pagoventa)AbrirPago("1", Lineas);
                ClientePorCodigo(f, "1", "Juan Perez");
                Assert.Equal("01234567-8", Caja(f, "txtdui").Text);
                Assert.Equal("juan.perez@example.com", Caja(f, "txtcorreo").Text);
                Assert.Equal("S", f.esefectivo);
                Assert.True(Caja(f, "txtefectivo").Enabled);
            });
        }

        [Fact]
        public void CodigoDesconocidoOfreceClienteVarios()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("1", Lineas);
                Escribir(Caja(f, "txtcodcliente"), "99999");
                Enter(Caja(f, "txtcodcliente"));
                // An unknown code shows this message, and the form then switches to code 0 and the
                // name VARIOS while still opening the cash box.
                EsperarMensaje("Cliente no existente, colocar cliente Varios");
                Esperar(() => Caja(f, "txtnombrecliente").Text == "VARIOS", "cliente VARIOS");
                Assert.Equal("0", Caja(f, "txtcodcliente").Text);
                Assert.True(Caja(f, "txtefectivo").Enabled);
            });
        }

        [Fact]
        public void ClientePorNombreDesdeLaListaDeSugerencias()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("3", Lineas);
                var lista = Control<ListBox>(f, "listBox1");
                Caja(f, "txtnombrecliente").Focus();
                Escribir(Caja(f, "txtnombrecliente"), "Juan");
                // Typing part of a name fills listBox1, and choosing an entry loads the customer's
                // code, DUI and address.
                Esperar(() => lista.Visible && lista.Items.Contains("Juan Perez"), "sugerencia por nombre");
                lista.Focus();
                lista.SelectedItem = "Juan Perez";
                Esperar(() => Caja(f, "txtcodcliente").Text == "1", "código del cliente");
                Assert.Equal("01234567-8", Caja(f, "txtdui").Text);
                Assert.Equal("Colonia Escalon, San Salvador", Caja(f, "txtdireccion").Text);
            });
        }

        [Fact]
        public void ClientePorDuiDesdeLaListaDeSugerencias()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("3", Lineas);
                var lista = Control<ListBox>(f, "listBox2");
                Caja(f, "txtdui").Focus();
                Escribir(Caja(f, "txtdui"), "0123");
                Esperar(() => lista.Visible && lista.Items.Contains("01234567-8"), "sugerencia por DUI");
                lista.Focus();
                lista.SelectedItem = "01234567-8";
                Esperar(() => Caja(f, "txtnombrecliente").Text == "Juan Perez", "nombre del cliente");
                Assert.Equal("1", Caja(f, "txtcodcliente").Text);
            });
        }

        [Fact]
        public void TicketEnEfectivoSeGuardaImprimeYEnviaElDte()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("1", Lineas);
                ClientePorCodigo(f, "1", "Juan Perez");
                PagarEnEfectivo(f, "10");
                string impreso = Guardar(f);
                Assert.Equal("S", pos.seguardo);
                Assert.Contains("REPORTE TK.rpt IMPRESORA IMPRESORA_VENTAS", impreso);
                Assert.Contains("cambio=4.4", impreso);
                // The generation code must be 36 characters of upper-case hex and hyphens; the Key
                // test instead expects it empty.
                Assert.Matches("identificacion_codigoGeneracion=[0-9A-F-]{36}", impreso);
                // The sale id is cut from the printed text between "id_venta=" and the next ';'.
                // For example, "…;id_venta=42;…" gives "42".
                string venta = impreso.Split(new[] { "id_venta=" }, StringSplitOptions.None)[1].Split(';')[0];
                Assert.Equal("juan.perez@example.com", Datos.Sql("SELECT correo FROM correos_dte WHERE id_venta = @id", ("@id", int.Parse(venta))));
            });
        }

        [Fact]
        public void ClienteKeyImprimeTkeySinDteNiCorreo()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("1", Lineas);
                ClientePorCodigo(f, "3", "Distribuidora Key");
                PagarEnEfectivo(f, "5.60");
                string impreso = Guardar(f);
                Assert.Equal("S", pos.seguardo);
                Assert.Contains("REPORTE TKEY.rpt", impreso);
                Assert.Contains("identificacion_codigoGeneracion=;", impreso);
                // A Key customer's sale must leave no correos_dte row, and this count covers every
                // sale of customer 3, not just this one.
                Assert.Equal(0, Convert.ToInt32(Datos.Sql("SELECT COUNT(*) FROM correos_dte c JOIN ventas v ON v.id_venta = c.id_venta WHERE v.id_cliente = 3")));
            });
        }

        [Fact]
        public void EmpleadoConSaldoPagaConWalletSusProductosDeEmpleado()
        {
            Ejecutar(() =>
            {
                // The balance is read first because each run spends from customer 2's wallet. The
                // check below expects it lower by exactly 5.60, rounded to 2 decimals.
                double saldo = Convert.ToDouble(Datos.Api("clientes/2/datos-venta")["saldo"]);
                var f = (forma_pagoventa)AbrirPago("1", "7701;1261;Almuerzo empleado;1;5.60");
                ClientePorCodigo(f, "2", "Maria Lopez");
                // With customer 2 and this employee product, the whole 5.60 goes into the wallet
                // and the wallet-cash box opens.
                Assert.Equal("S", f.eswallet);
                Assert.Equal("5.60", Caja(f, "txtvalorwallet").Text);
                Assert.True(Caja(f, "txtwalletefectivo").Enabled);
                string impreso = Guardar(f);
                Assert.Equal("S", pos.seguardo);
                Assert.Contains("valor_wallet=5.6", impreso);
                Assert.Equal(Math.Round(saldo - 5.60, 2), Convert.ToDouble(Datos.Api("clientes/2/datos-venta")["saldo"]), 2);
            });
        }

        [Fact]
        public void WalletMayorQueElSaldoLaRechazaLaApiYNoSeGuarda()
        {
            Ejecutar(() =>
            {
                Sesion();
                var (codigo, _) = Datos.Cliente("Empleado Prueba Saldo");
                // Makes the new customer an employee with balance 5, so the wallet box offers 5 of
                // the 5.60 total and 0.60 is entered as cash.
                Datos.Sql("UPDATE clientes SET empleado = 'S', saldo = 5 WHERE id_cliente = @id", ("@id", int.Parse(codigo)));
                var f = AbrirPago("1", Lineas);
                ClientePorCodigo(f, codigo, "Empleado Prueba Saldo");
                Assert.Equal("5", Caja(f, "txtvalorwallet").Text);
                Escribir(Caja(f, "txtwalletefectivo"), "0.60");
                Enter(Caja(f, "txtwalletefectivo"));
                // Lowers the balance to 1 after the form has loaded 5, so the wallet of 5 exceeds
                // the stored balance when the save runs.
                Datos.Sql("UPDATE clientes SET saldo = 1 WHERE id_cliente = @id", ("@id", int.Parse(codigo)));
                Control<Button>(f, "button1").PerformClick();
                EsperarMensaje("El valor de wallet excede el saldo del cliente");
                Assert.Equal("N", pos.seguardo);
                Assert.True(f.Visible);
            });
        }

        [Fact]
        public void NuevoClienteSeCreaYLuegoSeEncuentraPorCodigo()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("1", Lineas);
                Control<Button>(f, "button2").PerformClick();
                var alta = Application.OpenForms.OfType<crear_clientes_cf>().Single();
                // Saving before a name is typed must be refused with this message.
                Control<Button>(alta, "btguardar").PerformClick();
                EsperarMensaje("El nombre del cliente es obligatorio");

                Control<TextBox>(alta, "txtnombre").Text = "Ana Torres";
                Control<TextBox>(alta, "txtdui").Text = "04567890-1";
                Control<TextBox>(alta, "txtcorreo").Text = "ana@example.com";
                Control<Button>(alta, "btguardar").PerformClick();
                EsperarMensaje("Cliente creado con código ");
                // The new code is the last word of the latest message, "Cliente creado con código
                // N".
                string codigo = Mensajes.Last().Split(' ').Last();
                ClientePorCodigo(f, codigo, "Ana Torres");
                Assert.Equal("04567890-1", Caja(f, "txtdui").Text);
            });
        }
    }
}

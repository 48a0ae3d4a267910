/*
 * Loads a sale into the payment form through AbrirPago, then drives the form's boxes, check boxes
 * and buttons with the Pantalla helpers. It asserts on enabled states, formatted amounts, the
 * form's S/N payment flags and the message-box texts that Pantalla records. Each test body runs
 * inside Ejecutar, so it runs on the shared UI thread and every form is disposed afterwards. Tests
 * that change the payment method first switch to manual customer entry and press Enter in the NIT
 * box (EfectivoAMano). Message checks go through EsperarMensaje because boxes are answered on a
 * timer tick, not at the moment they open.
 */
using System.Windows.Forms;
using MasterMenu;
using Xunit;
using static MasterMenu.Tests.Pantalla;

namespace MasterMenu.Tests
{
    /// <summary>
    /// The payment screen without the API, driven through its controls' events.
    /// Total of the sale used here: 2 x 1.25 + 3.10 = 5.60.
    /// </summary>
    public class PagoVentaTests
    {
        /// <summary>
        /// Each line goes to the program after the type and sale number; the fourth and fifth
        /// fields act as quantity and unit price. That gives the 5.60 total that every split below
        /// is measured against.
        /// </summary>
        private static readonly string[] Lineas = { "7501;55;Cafe;2;1.25", "7502;56;Pan;1;3.10" };
        /// <summary>
        /// Every amount box that a freshly opened screen shows as 0.00, kept together so the
        /// opening test can loop over them.
        /// </summary>
        private static readonly string[] Montos =
        {
            "txtefectivo", "txtvalortarjeta", "txtvalortarjetaefectivo", "txttarjetaqr", "txtvalorwallet", "txtwalletefectivo",
            "txtwallettarjeta", "txtwalletqr", "txtvalorqr", "txtefectivoqr", "txtqrtarjeta", "txtcambio", "txtsaldowallet"
        };

        /// <summary>Customer data by hand (checkBox2), then Enter in the NIT opens cash entry.</summary>
        private static void EfectivoAMano(Form f)
        {
            // Setting Checked raises CheckedChanged; the manual-entry test shows this enables
            // txtcorreo and txtnit before the Enter.
            Control<CheckBox>(f, "checkBox2").Checked = true;
            Enter(Caja(f, "txtnit"));
        }

        /// <summary>
        /// One line of 2 x 1.5 gives 3, which the total box shows as "3.00". For document type 1
        /// the customer code is open and the name is locked.
        /// </summary>
        [Fact]
        public void AlAbrirMuestraElTotalConDosDecimalesYCamposEnBlanco()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("1", "7501;55;Cafe;2;1.5");
                Assert.Equal("3.00", Caja(f, "txttotalfactura").Text);
                foreach (var nombre in new[] { "txtcodcliente", "txtnombrecliente", "txtdui", "txtnit", "txtgiro", "txtdireccion", "txttelefono" })
                    Assert.Equal("", Caja(f, nombre).Text);
                foreach (var nombre in Montos)
                    Assert.Equal("0.00", Caja(f, nombre).Text);
                Assert.True(Caja(f, "txtcodcliente").Enabled);
                Assert.False(Caja(f, "txtnombrecliente").Enabled);
            });
        }

        /// <summary>
        /// Types 2, 3 and 4 each reverse the type-1 layout: the code is locked and the name, DUI
        /// and NIT boxes are opened.
        /// </summary>
        [Theory]
        [InlineData("2")]
        [InlineData("3")]
        [InlineData("4")]
        public void LosDocumentosFiscalesAbrenNombreDuiNitYBloqueanElCodigo(string tipo)
        {
            Ejecutar(() =>
            {
                var f = AbrirPago(tipo, Lineas);
                Assert.False(Caja(f, "txtcodcliente").Enabled);
                Assert.True(Caja(f, "txtnombrecliente").Enabled && Caja(f, "txtdui").Enabled && Caja(f, "txtnit").Enabled);
            });
        }

        [Fact]
        public void DatosDelClienteAManoYEnterAbreElEfectivo()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("1", Lineas);
                Control<CheckBox>(f, "checkBox2").Checked = true;
                Assert.True(Caja(f, "txtcorreo").Enabled && Caja(f, "txtnit").Enabled);
                // The NIT goes through the box's own KeyPress filter; the test only checks that
                // Enter afterwards opens cash entry.
                Escribir(Caja(f, "txtnit"), "0614-999999-101-1");
                Enter(Caja(f, "txtnit"));
                Assert.True(Caja(f, "txtefectivo").Enabled);
            });
        }

        [Fact]
        public void LasTeclasF1AF4EligenElMetodoDePagoYSusCasillas()
        {
            Ejecutar(() =>
            {
                // The cast reaches the form's public flag fields, which hold "S" or "N" in the
                // order cash, card, wallet, QR.
                var f = (forma_pagoventa)AbrirPago("1", Lineas);
                EfectivoAMano(f);
                // Each key is raised on a box of the method chosen before it, and after each key
                // exactly one flag is "S".
                Tecla(Caja(f, "txtefectivo"), Keys.F2);
                Assert.Equal(new[] { "N", "S", "N", "N" }, new[] { f.esefectivo, f.estarjeta, f.eswallet, f.esQR });
                Assert.True(Caja(f, "txtvalortarjeta").Enabled && Caja(f, "txttarjetaqr").Enabled);
                Assert.False(Caja(f, "txtefectivo").Enabled);

                Tecla(Caja(f, "txtvalortarjeta"), Keys.F3);
                Assert.Equal(new[] { "N", "N", "S", "N" }, new[] { f.esefectivo, f.estarjeta, f.eswallet, f.esQR });
                Assert.True(Caja(f, "txtwalletefectivo").Enabled && Caja(f, "txtwalletqr").Enabled);
                // In wallet mode the split boxes open while the wallet total box itself stays
                // locked.
                Assert.False(Caja(f, "txtvalorwallet").Enabled);

                Tecla(Caja(f, "txtwallettarjeta"), Keys.F4);
                Assert.Equal(new[] { "N", "N", "N", "S" }, new[] { f.esefectivo, f.estarjeta, f.eswallet, f.esQR });
                Assert.True(Caja(f, "txtvalorqr").Enabled && Caja(f, "txtqrtarjeta").Enabled);
                Assert.False(Caja(f, "txtwalletefectivo").Enabled);

                // A QR amount is typed before F1 so the test can show that going back to cash
                // resets it to 0.00.
                Escribir(Caja(f, "txtvalorqr"), "2");
                Tecla(Caja(f, "txtqrtarjeta"), Keys.F1);
                Assert.Equal(new[] { "S", "N", "N", "N" }, new[] { f.esefectivo, f.estarjeta, f.eswallet, f.esQR });
                Assert.Equal("0.00", Caja(f, "txtvalorqr").Text);
                Assert.True(Caja(f, "txtefectivo").Enabled);
            });
        }

        [Fact]
        public void EfectivoAceptaSoloNumerosRechazaMenosQueElTotalYCalculaElCambio()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("1", Lineas);
                var efectivo = Caja(f, "txtefectivo");
                // KeyPress drops the letter and the second point: "1a0.5.0" keeps 1, 0, ., 5, 0
                // and becomes "10.50".
                Escribir(efectivo, "1a0.5.0");
                Assert.Equal("10.50", efectivo.Text);

                // 5 is below the 5.60 total, so Enter shows the warning and the change stays at
                // 0.00.
                Escribir(efectivo, "5");
                Enter(efectivo);
                EsperarMensaje("Efectivo no puede ser menor al total de la factura.");
                Assert.Equal("0.00", Caja(f, "txtcambio").Text);

                // 10 - 5.60 = 4.40 change, and the save button is enabled once the payment covers
                // the total.
                Escribir(efectivo, "10");
                Enter(efectivo);
                Assert.Equal("4.40", Caja(f, "txtcambio").Text);
                Assert.True(Control<Button>(f, "button1").Enabled);
            });
        }

        [Fact]
        public void TarjetaCompletaElEfectivoAlSalirYLaSumaDebeIgualarElTotal()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("1", Lineas);
                EfectivoAMano(f);
                Tecla(Caja(f, "txtefectivo"), Keys.F2);
                // Leaving the card box fills the cash part with the remainder, 5.60 - 3.60 = 2,
                // shown as "2" without decimals. Enter in the QR part then accepts 3.60 + 2
                // silently and opens the authorization box.
                Escribir(Caja(f, "txtvalortarjeta"), "3.60");
                Salir(Caja(f, "txtvalortarjeta"));
                Assert.Equal("2", Caja(f, "txtvalortarjetaefectivo").Text);
                Enter(Caja(f, "txttarjetaqr"));
                Assert.Empty(Mensajes);
                Assert.True(Caja(f, "numero_autorizacion").Enabled);

                // 9 exceeds 5.60 and is refused on Leave. The cash part keeps its earlier 2, the
                // parts no longer add up, and Enter in the QR part reports the mismatch.
                Escribir(Caja(f, "txtvalortarjeta"), "9");
                Salir(Caja(f, "txtvalortarjeta"));
                EsperarMensaje("El valor de la tarjeta no puede ser mayor a la factura");
                Assert.Equal("2", Caja(f, "txtvalortarjetaefectivo").Text);
                Enter(Caja(f, "txttarjetaqr"));
                EsperarMensaje("Valores no concuerdan con el valor a facturar");
            });
        }

        [Fact]
        public void WalletReparteEfectivoTarjetaYQrHastaElTotal()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("1", Lineas);
                EfectivoAMano(f);
                Tecla(Caja(f, "txtefectivo"), Keys.F3);
                // 1.60 cash plus 3 card is 4.60, one short of 5.60, so Enter in the QR part warns
                // and save stays disabled.
                Escribir(Caja(f, "txtwalletefectivo"), "1.60");
                Enter(Caja(f, "txtwalletefectivo"));
                Escribir(Caja(f, "txtwallettarjeta"), "3");
                Enter(Caja(f, "txtwalletqr"));
                EsperarMensaje("Valores no concuerdan con el valor a facturar");
                Assert.False(Control<Button>(f, "button1").Enabled);

                // The count is taken here so that no new message proves 1.60 + 3 + 1 = 5.60 is
                // accepted. An old mismatch text would still satisfy EsperarMensaje.
                int avisos = Mensajes.Count;
                Escribir(Caja(f, "txtwalletqr"), "1");
                Enter(Caja(f, "txtwalletqr"));
                Assert.Equal(avisos, Mensajes.Count);
                Assert.True(Caja(f, "numero_autorizacion").Enabled);
                // Once the split is accepted, any authorization other than "0" enables save.
                Escribir(Caja(f, "numero_autorizacion"), "A1");
                Assert.True(Control<Button>(f, "button1").Enabled);
            });
        }

        [Fact]
        public void QrReparteEfectivoYTarjetaHastaElTotal()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("1", Lineas);
                EfectivoAMano(f);
                Tecla(Caja(f, "txtefectivo"), Keys.F4);
                // QR 2.20 plus cash 2.20 plus card 0.5 is 4.90. Typing alone does not validate,
                // which is why focus stays and no message appears until Enter.
                Escribir(Caja(f, "txtvalorqr"), "2.20");
                Escribir(Caja(f, "txtefectivoqr"), "2.20");
                Enter(Caja(f, "txtefectivoqr"));
                var tarjeta = Caja(f, "txtqrtarjeta");
                Escribir(tarjeta, "0.5");
                Assert.True(tarjeta.Focused);
                Assert.Empty(Mensajes);
                Enter(tarjeta);
                EsperarMensaje("Valores no concuerdan con el valor a facturar");

                // 1.20 + 2.20 + 2.20 is not exactly 5.6 in binary.
                int avisos = Mensajes.Count;
                Escribir(tarjeta, "1.20");
                Enter(tarjeta);
                // Both Enter and Leave are raised so that neither path adds a mismatch for the
                // 5.60 split.
                Salir(tarjeta);
                Assert.Equal(avisos, Mensajes.Count);
                Assert.True(Caja(f, "numero_autorizacion").Enabled);
            });
        }

        [Fact]
        public void SinNumeroDeAutorizacionNoSeGuardaUnPagoConTarjeta()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("1", Lineas);
                // Customer code 1 is set so save gets past the empty-customer check and reaches
                // the authorization rule.
                Escribir(Caja(f, "txtcodcliente"), "1");
                EfectivoAMano(f);
                Tecla(Caja(f, "txtefectivo"), Keys.F2);
                Escribir(Caja(f, "txtvalortarjeta"), "5.60");
                Salir(Caja(f, "txtvalortarjeta"));
                Enter(Caja(f, "txttarjetaqr"));
                Assert.False(Control<Button>(f, "button1").Enabled);

                // A lone "0" keeps save disabled, as no authorization at all does.
                Escribir(Caja(f, "numero_autorizacion"), "0");
                Assert.False(Control<Button>(f, "button1").Enabled);
                // The dash and the space are refused by KeyPress, leaving "A123".
                Escribir(Caja(f, "numero_autorizacion"), "A-12 3");
                Assert.Equal("A123", Caja(f, "numero_autorizacion").Text);
                Assert.True(Control<Button>(f, "button1").Enabled);

                // Clear changes the text without KeyPress. The click then shows the authorization
                // message, seguardo stays "N" and the screen stays open.
                Caja(f, "numero_autorizacion").Clear();
                Control<Button>(f, "button1").PerformClick();
                EsperarMensaje("Por favor, ingrese un número de autorización diferente de '0'.");
                Assert.Equal("N", pos.seguardo);
                Assert.True(f.Visible);
            });
        }

        [Fact]
        public void LosValesPidenCorrelativoYLosProductosDeEmpleadoUnEmpleado()
        {
            Ejecutar(() =>
            {
                // Customer 0 with cash 10 covers the 5.60 item. The correlative box opens only
                // when checkBox1 is checked, and saving with it empty asks for the correlative.
                var f = AbrirPago("1", "7601;4000;Vale Brisol;1;5.60");
                Escribir(Caja(f, "txtcodcliente"), "0");
                EfectivoAMano(f);
                Escribir(Caja(f, "txtefectivo"), "10");
                Enter(Caja(f, "txtefectivo"));
                Assert.False(Caja(f, "textBox1").Enabled);
                Control<CheckBox>(f, "checkBox1").Checked = true;
                Assert.True(Caja(f, "textBox1").Enabled);
                Control<Button>(f, "button1").PerformClick();
                EsperarMensaje("debes de ingresar el código de correlativo correspondiente");

                // A line with product 1262 is refused on save for customer 0, with the message
                // naming both 1261 and 1262.
                f = AbrirPago("1", "7701;1262;Almuerzo empleado;1;5.60");
                Escribir(Caja(f, "txtcodcliente"), "0");
                Control<Button>(f, "button1").PerformClick();
                EsperarMensaje("Los productos con código 1261 y 1262 solo pueden ser utilizados por clientes empleados.");
                Assert.Equal("N", pos.seguardo);
            });
        }

        [Fact]
        public void SinClienteOConTarjetasQueNoSumanNoSeGuarda()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("1", Lineas);
                // With nothing entered, the empty-customer message is what save reports.
                Control<Button>(f, "button1").PerformClick();
                EsperarMensaje("Cliente no puede quedar vacio");

                Escribir(Caja(f, "txtcodcliente"), "0");
                EfectivoAMano(f);
                Tecla(Caja(f, "txtefectivo"), Keys.F2);
                // The cash part is typed directly, with no Leave to complete it, so 3 + 1 = 4.00
                // reaches save and is checked against 5.60 there.
                Escribir(Caja(f, "txtvalortarjeta"), "3");
                Escribir(Caja(f, "txtvalortarjetaefectivo"), "1");
                Control<Button>(f, "button1").PerformClick();
                EsperarMensaje("La suma de los valores de tarjeta ($4.00) no coincide con el total de la factura ($5.60)");
                Assert.Equal("N", pos.seguardo);
            });
        }

        [Fact]
        public void CancelarDejaLaVentaSinGuardarYOcultaLaPantalla()
        {
            Ejecutar(() =>
            {
                var f = AbrirPago("1", Lineas);
                // seguardo is set to "S" first, so the test proves that cancel writes "N" rather
                // than leaving an earlier value.
                pos.seguardo = "S";
                Control<Button>(f, "button3").PerformClick();
                Assert.Equal("N", pos.seguardo);
                Assert.False(f.Visible);
            });
        }
    }
}

/*
 * Stores a sale in the Key database and runs the payment fields of the payment form.
 * GuardarVentaKey first reserves the next sale number from the VENTAS row of correlativos. In one
 * transaction it then charges the wallet, moves the point-of-sale document counter, writes the
 * sale header and its lines from pos.detalledelgrid, and runs aplicar_venta. After the commit it
 * reloads the sale and prints it with a Crystal Reports template, and except when no number could
 * be reserved it reports the outcome in pos.seguardo and hides the form. The KeyPress and Leave
 * handlers keep amount boxes numeric, move focus on Enter and compute change, while the
 * customer-code handler fetches the customer from a web API and sets the eswallet flag that
 * decides whether GuardarVentaKey charges the wallet.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace MasterMenu
{
    public partial class forma_pagoventa : Form
    {
        /// <summary>
        /// Runs on the UI thread from start to end: it reserves a number, stores the sale in a
        /// transaction, prints it and reports back through pos.seguardo. Within this method the
        /// save button is re-enabled only when no sale number could be reserved; every other exit
        /// hides the form instead.
        /// </summary>
        private void GuardarVentaKey()
        {
            button1.Enabled = false;
            progressBar1.Visible = true;
            progressBar1.Style = ProgressBarStyle.Continuous;
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;
            progressBar1.Value = 0;
            // Value is set by hand at fixed milestones below: 20 after the connection string, 40
            // after the number is read, 50 once it is reserved, 70 after aplicar_venta, then 85,
            // 90 and 100 around printing.
            progressBar1.Step = 10;

            try
            {
                // La conexión apunta a la base de datos Key (MASTERMENU2).
                string keyConnectionString = login.cCadenaConeccion.Replace("MASTERMENU", "MASTERMENU2");
                progressBar1.Value = 20;

                using SqlConnection con = new SqlConnection(keyConnectionString);
                // Declared with using, so the connection is disposed on every exit from the
                // method, including the early return after three lost attempts and exceptions
                // handled by the outer catch.
                con.Open();

                // Holds the candidate from the latest attempt; it is only used once ventaGenerada
                // is true.
                int idVenta = 0;
                int maxIntentos = 3;

                int intento = 0;
                bool ventaGenerada = false;

                // The sale number is requested at most three times. A number another till took
                // first, or a deadlock (SQL error 1205) on attempts one or two, is retried. Any
                // other SQL error, or a deadlock on the last attempt, is rethrown to the outer
                // catch. The outer catch shows the message and marks the sale as not saved.
                while (!ventaGenerada && intento < maxIntentos)
                {
                    try
                    {
                        // The attempt is counted before any query runs, so a deadlock on the very
                        // first query still uses up an attempt.
                        intento++;

                        // Verificar si existe el correlativo VENTAS
                        SqlCommand cmdCheckCorrelativo = new SqlCommand(
                            "SELECT COUNT(*) FROM correlativos WHERE correlativo = 'VENTAS'", con);
                        cmdCheckCorrelativo.CommandTimeout = 15;
                        int existeCorrelativo = Convert.ToInt32(cmdCheckCorrelativo.ExecuteScalar());

                        // Si no existe, crearlo con el máximo actual de ventas
                        if (existeCorrelativo == 0)
                        {
                            // First use: the counter is seeded with the highest stored sale id, or
                            // 0 when ventas is empty, so numbering continues after existing sales.
                            // With sales up to 1500 the counter starts at 1500 and the read below
                            // returns 1501.
                            SqlCommand cmdGetMax = new SqlCommand(
                                "SELECT ISNULL(MAX(id_venta), 0) FROM ventas", con);
                            cmdGetMax.CommandTimeout = 15;
                            int maxIdActual = Convert.ToInt32(cmdGetMax.ExecuteScalar());

                            SqlCommand cmdInsertCorrelativo = new SqlCommand(
                                "INSERT INTO correlativos (correlativo, ultimo_valor) VALUES ('VENTAS', @maxId)", con);
                            cmdInsertCorrelativo.Parameters.AddWithValue("@maxId", maxIdActual);
                            cmdInsertCorrelativo.CommandTimeout = 15;
                            cmdInsertCorrelativo.ExecuteNonQuery();
                        }

                        // Obtener el próximo ID de venta
                        string vgeneracion = "SELECT ultimo_valor + 1 as ultimo FROM correlativos WHERE correlativo = 'VENTAS'";
                        // Only reads the candidate; the number becomes this till's only when the
                        // guarded update below changes a row.
                        SqlCommand cEstado = new SqlCommand(vgeneracion, con);
                        cEstado.CommandTimeout = 15;
                        SqlDataAdapter rEstado = new SqlDataAdapter(cEstado);
                        DataSet dsEstado = new DataSet();
                        rEstado.Fill(dsEstado);

                        // Si no existe correlativo, intentar obtener el valor correcto
                        if (dsEstado.Tables[0].Rows.Count == 0)
                        {
                            // Reached only if the counter row disappeared between the check and
                            // the read. The counter is reset to the highest stored id and the
                            // candidate is that id plus one; if the row is still absent this
                            // UPDATE and the guarded increment both change nothing, so the attempt
                            // fails and the next one recreates the row.
                            SqlCommand cmdGetMax = new SqlCommand(
                                "SELECT ISNULL(MAX(id_venta), 0) FROM ventas", con);
                            cmdGetMax.CommandTimeout = 15;
                            int maxIdActual = Convert.ToInt32(cmdGetMax.ExecuteScalar());

                            SqlCommand cmdUpdateCorrelativo = new SqlCommand(
                                "UPDATE correlativos SET ultimo_valor = @maxId WHERE correlativo = 'VENTAS'", con);
                            cmdUpdateCorrelativo.Parameters.AddWithValue("@maxId", maxIdActual);
                            cmdUpdateCorrelativo.CommandTimeout = 15;
                            cmdUpdateCorrelativo.ExecuteNonQuery();
                            idVenta = maxIdActual + 1;
                        }
                        else
                        {
                            // A NULL ultimo_valor makes Convert.ToInt32 throw
                            // InvalidCastException, which the SqlException catch below does not
                            // take, so it ends in the outer catch.
                            idVenta = Convert.ToInt32(dsEstado.Tables[0].Rows[0]["ultimo"]);
                            if (idVenta <= 0)
                            {
                                // A counter at -1 or below gives a candidate of 0 or less and is
                                // resynchronised. Example: counter -5 gives -4, a highest sale id
                                // of 1500 resets the counter to 1500 and the candidate to 1501,
                                // which the guarded update then matches.
                                SqlCommand cmdGetMax = new SqlCommand(
                                    "SELECT ISNULL(MAX(id_venta), 0) FROM ventas", con);
                                cmdGetMax.CommandTimeout = 15;
                                int maxIdActual = Convert.ToInt32(cmdGetMax.ExecuteScalar());

                                SqlCommand cmdUpdateCorrelativo = new SqlCommand(
                                    "UPDATE correlativos SET ultimo_valor = @maxId WHERE correlativo = 'VENTAS'", con);
                                cmdUpdateCorrelativo.Parameters.AddWithValue("@maxId", maxIdActual);
                                cmdUpdateCorrelativo.CommandTimeout = 15;
                                cmdUpdateCorrelativo.ExecuteNonQuery();
                                idVenta = maxIdActual + 1;
                            }
                        }

                        progressBar1.Value = 40;

                        // Actualizar el correlativo
                        string vupdatecorrelativo = "UPDATE correlativos SET ultimo_valor = ultimo_valor + 1 WHERE correlativo = 'VENTAS' AND ultimo_valor + 1 = @idVenta";
                        // The counter is read and advanced on the open connection with no
                        // transaction. Its changes are kept even if the sale transaction below
                        // rolls back, so that number is consumed. It only advances while it still
                        // holds the number read above, so two tills never take the same number.
                        SqlCommand cmdUpdateCorr = new SqlCommand(vupdatecorrelativo, con);
                        cmdUpdateCorr.Parameters.AddWithValue("@idVenta", idVenta);
                        cmdUpdateCorr.CommandTimeout = 15;

                        // One changed row means the number is reserved. Zero rows means another
                        // till advanced the counter after the read: with candidate 1501 and the
                        // counter already at 1501, 1501 + 1 is 1502, the WHERE fails, and the next
                        // attempt reads 1502.
                        ventaGenerada = cmdUpdateCorr.ExecuteNonQuery() == 1;
                    }
                    catch (SqlException ex)
                    {
                        if (ex.Number == 1205 && intento < maxIntentos) // Deadlock
                        {
                            // Random.Next excludes its upper bound, so the pause lasts 1000 to
                            // 2999 ms; a random length makes it less likely that two tills that
                            // deadlocked retry at the same moment.
                            Random random = new Random();
                            System.Threading.Thread.Sleep(random.Next(1000, 3000));
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                if (!ventaGenerada)
                {
                    // All three attempts lost the race without an exception. The form stays open
                    // with the button enabled so the cashier can try again, and pos.seguardo is
                    // left as it was.
                    MessageBox.Show("No se pudo generar un numero de venta Key.");
                    progressBar1.Visible = false;
                    button1.Enabled = true;
                    return;
                }

                // The string form feeds the header, line and EXEC statements; the int form builds
                // the report query after the commit.
                string numeroVenta = Convert.ToString(idVenta);
                progressBar1.Value = 50;

                // While this transaction is open, ADO.NET rejects commands on the connection that
                // are not enlisted in it, which is why cmd.Transaction is set before the first
                // statement runs.
                SqlTransaction tr = con.BeginTransaction();
                // Separates failures before the commit, which are rolled back, from failures after
                // it, when the sale is already stored.
                bool ventaConfirmada = false;

                try
                {
                    using (SqlCommand cmd = con.CreateCommand())
                    {
                        // A total that does not parse throws here before any statement has run, so
                        // the catch rolls back an empty transaction.
                        double vvdoltotal = Convert.ToDouble(txttotalfactura.Text);
                        // Splits the total with the 1.13 divisor: for 11.30, 11.30 / 1.13 = 10.00,
                        // so iva is 1.30 and subtotal is 10.00. The subtotal is the total minus
                        // the rounded iva rather than a second division, so the two add back to
                        // the total to the cent.
                        double vdoliva = Math.Round(vvdoltotal - (vvdoltotal / 1.13), 2);
                        double vdolsubtotal = Math.Round(vvdoltotal - vdoliva, 2);

                        cmd.Transaction = tr;

                        // Change is saved as text with two decimals, and an unparsable change box
                        // saves 0.00. A wallet sale always saves 0.00 and also clears the box,
                        // overriding any parsed value.
                        string cambioToSave = "0.00";
                        decimal cambioValue;
                        if (decimal.TryParse(txtcambio.Text, out cambioValue))
                        {
                            cambioValue = Math.Round(cambioValue, 2);
                            cambioToSave = cambioValue.ToString("F2");
                            txtcambio.Text = cambioToSave;
                        }
                        if (eswallet == "S")
                        {
                            cambioToSave = "0.00";
                            txtcambio.Text = "0.00";
                        }

                        // The balance change and its COMPRA movement sit inside the transaction,
                        // so a later failure undoes both together with the sale. Amounts are
                        // passed as the box text and converted by SQL Server.
                        if (eswallet == "S")
                        {
                            cmd.CommandText = "UPDATE clientes SET saldo = saldo - @valorwallet WHERE id_cliente = @idcliente";
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@valorwallet", txtvalorwallet.Text);
                            cmd.Parameters.AddWithValue("@idcliente", txtcodcliente.Text);
                            cmd.ExecuteNonQuery();

                            // The movement is logged against the customer's DUI rather than the
                            // id, with the wallet amount as Cargo and 0 as Abono.
                            cmd.CommandText = "INSERT INTO transacciones_clientes (fecha,dui,tipo,Abono,Cargo,usuario) VALUES (@fecha,@dui,'COMPRA',0,@cargo,@usuario)";
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@fecha", pos.vfecha);
                            cmd.Parameters.AddWithValue("@dui", txtdui.Text);
                            cmd.Parameters.AddWithValue("@cargo", txtvalorwallet.Text);
                            cmd.Parameters.AddWithValue("@usuario", login.vusuariolog);
                            cmd.ExecuteNonQuery();
                        }

                        // The document type picks which column of puntos_venta receives this
                        // point's current document number: 1 corre_tk, 2 corre_fp, 3 corre_cf, 4
                        // corre_nc. The column is set to pos.vnumerodocumento, not incremented,
                        // and any other type leaves puntos_venta unchanged.
                        if (pos.vtipodocumento == "1")
                        {
                            cmd.CommandText = "UPDATE puntos_venta SET corre_tk = @numero WHERE id_punto = @punto";
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@numero", pos.vnumerodocumento);
                            cmd.Parameters.AddWithValue("@punto", pos.vpunto);
                            cmd.ExecuteNonQuery();
                        }
                        if (pos.vtipodocumento == "2")
                        {
                            cmd.CommandText = "UPDATE puntos_venta SET corre_fp = @numero WHERE id_punto = @punto";
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@numero", pos.vnumerodocumento);
                            cmd.Parameters.AddWithValue("@punto", pos.vpunto);
                            cmd.ExecuteNonQuery();
                        }
                        if (pos.vtipodocumento == "3")
                        {
                            cmd.CommandText = "UPDATE puntos_venta SET corre_cf = @numero WHERE id_punto = @punto";
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@numero", pos.vnumerodocumento);
                            cmd.Parameters.AddWithValue("@punto", pos.vpunto);
                            cmd.ExecuteNonQuery();
                        }
                        if (pos.vtipodocumento == "4")
                        {
                            cmd.CommandText = "UPDATE puntos_venta SET corre_nc = @numero WHERE id_punto = @punto";
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@numero", pos.vnumerodocumento);
                            cmd.Parameters.AddWithValue("@punto", pos.vpunto);
                            cmd.ExecuteNonQuery();
                        }

                        // Numeric values travel as strings, the computed amounts through
                        // double.ToString and the rest as box text, so each must be text SQL
                        // Server can convert. fecha_hora_creado comes from the server clock and
                        // idventaref is always NULL on this path.
                        cmd.CommandText = @"INSERT INTO VENTAS (id_venta,id_sucursal,id_punto,id_bodega,tipo_documento,fecha_documento,numero_documento,id_cliente,nombre_cliente,dui_cliente,nit_cliente,giro_cliente,direccion_cliente,telefonos_cliente,sub_total,total,iva,efectivo,valor_tarjeta,valor_tarjeta_efectivo,valor_tarjeta_qr,valor_wallet,valor_wallet_efectivo,valor_wallet_tarjeta,valor_wallet_qr,saldo_wallet,valor_qr,efectivo_qr,tarjeta_qr,cambio,creado_por,fecha_hora_creado,numero_autorizacion,vale_cepa_aero,idventaref) VALUES (@id_venta,@id_sucursal,@id_punto,@id_bodega,@tipo_documento,@fecha_documento,@numero_documento,@id_cliente,@nombre_cliente,@dui_cliente,@nit_cliente,@giro_cliente,@direccion_cliente,@telefonos_cliente,@sub_total,@total,@iva,@efectivo,@valor_tarjeta,@valor_tarjeta_efectivo,@valor_tarjeta_qr,@valor_wallet,@valor_wallet_efectivo,@valor_wallet_tarjeta,@valor_wallet_qr,@saldo_wallet,@valor_qr,@efectivo_qr,@tarjeta_qr,@cambio,@creado_por,GETDATE(),@numero_autorizacion,@vale_cepa_aero,@idventaref);";
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@id_venta", numeroVenta);
                        cmd.Parameters.AddWithValue("@id_sucursal", pos.vsucursal);
                        cmd.Parameters.AddWithValue("@id_punto", pos.vpunto);
                        cmd.Parameters.AddWithValue("@id_bodega", pos.vbodega);
                        cmd.Parameters.AddWithValue("@tipo_documento", pos.vtipodocumento);
                        cmd.Parameters.AddWithValue("@fecha_documento", pos.vfecha);
                        cmd.Parameters.AddWithValue("@numero_documento", pos.vnumerodocumento);
                        cmd.Parameters.AddWithValue("@id_cliente", txtcodcliente.Text);
                        cmd.Parameters.AddWithValue("@nombre_cliente", txtnombrecliente.Text);
                        cmd.Parameters.AddWithValue("@dui_cliente", txtdui.Text);
                        cmd.Parameters.AddWithValue("@nit_cliente", txtnit.Text);
                        cmd.Parameters.AddWithValue("@giro_cliente", txtgiro.Text);
                        cmd.Parameters.AddWithValue("@direccion_cliente", txtdireccion.Text);
                        cmd.Parameters.AddWithValue("@telefonos_cliente", txttelefono.Text);
                        cmd.Parameters.AddWithValue("@sub_total", vdolsubtotal.ToString());
                        cmd.Parameters.AddWithValue("@total", vvdoltotal.ToString());
                        cmd.Parameters.AddWithValue("@iva", vdoliva.ToString());
                        cmd.Parameters.AddWithValue("@efectivo", txtefectivo.Text);
                        cmd.Parameters.AddWithValue("@valor_tarjeta", txtvalortarjeta.Text);
                        cmd.Parameters.AddWithValue("@valor_tarjeta_efectivo", txtvalortarjetaefectivo.Text);
                        cmd.Parameters.AddWithValue("@valor_tarjeta_qr", txttarjetaqr.Text);
                        cmd.Parameters.AddWithValue("@valor_wallet", txtvalorwallet.Text);
                        cmd.Parameters.AddWithValue("@valor_wallet_efectivo", txtwalletefectivo.Text);
                        cmd.Parameters.AddWithValue("@valor_wallet_tarjeta", txtwallettarjeta.Text);
                        cmd.Parameters.AddWithValue("@valor_wallet_qr", txtwalletqr.Text);
                        cmd.Parameters.AddWithValue("@saldo_wallet", txtsaldowallet.Text);
                        cmd.Parameters.AddWithValue("@valor_qr", txtvalorqr.Text);
                        cmd.Parameters.AddWithValue("@efectivo_qr", txtefectivoqr.Text);
                        cmd.Parameters.AddWithValue("@tarjeta_qr", txtqrtarjeta.Text);
                        cmd.Parameters.AddWithValue("@cambio", cambioToSave);
                        cmd.Parameters.AddWithValue("@creado_por", login.vusuariolog);
                        cmd.Parameters.AddWithValue("@numero_autorizacion", numero_autorizacion.Text);
                        cmd.Parameters.AddWithValue("@vale_cepa_aero", textBox1.Text);
                        cmd.Parameters.AddWithValue("@idventaref", DBNull.Value);
                        cmd.ExecuteNonQuery();

                        // Writes one detalle_ventas row per grid row, all under the same sale id.
                        // The grid table needs the columns codigo_barra, codigo, descripcion,
                        // cantidad, precio and total; a missing one throws and rolls the sale
                        // back. An empty grid stores a header with no lines.
                        foreach (DataRow row in pos.detalledelgrid.Rows)
                        {
                            cmd.CommandText = @"INSERT INTO detalle_ventas (id_venta,codigo_barra,cod_producto,descripcion,cantidad,precio,total) VALUES (@Valor1, @Valor2, @Valor3,@Valor4,@Valor5,@Valor6,@Valor7)";

                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(new SqlParameter("@Valor1", numeroVenta));
                            cmd.Parameters.Add(new SqlParameter("@Valor2", row["codigo_barra"]));
                            cmd.Parameters.Add(new SqlParameter("@Valor3", row["codigo"]));
                            cmd.Parameters.Add(new SqlParameter("@Valor4", row["descripcion"]));
                            cmd.Parameters.Add(new SqlParameter("@Valor5", row["cantidad"]));
                            cmd.Parameters.Add(new SqlParameter("@Valor6", row["precio"]));
                            cmd.Parameters.Add(new SqlParameter("@Valor7", row["total"]));
                            cmd.ExecuteNonQuery();
                        }

                        // A timeout of 0 removes the limit. aplicar_venta runs on the same
                        // enlisted command, so its work commits or rolls back with the rest of the
                        // sale.
                        cmd.CommandTimeout = 0;
                        cmd.CommandText = "EXEC aplicar_venta " + numeroVenta + ", @usuario";
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@usuario", login.vusuariolog);
                        cmd.ExecuteNonQuery();
                        progressBar1.Value = 70;

                        // ventaConfirmada is set only after Commit returns, so a failed commit
                        // still goes through the rollback branch of the catch.
                        tr.Commit();
                        ventaConfirmada = true;

                        string reportName = "TKEY.rpt";
                        string reportPath;
                        DataTable dt = new DataTable();
                        string reportPathFinal;

                        // Plantilla Key, leyendo de detalle_ventas
                        string vqry = "SELECT ventas.id_venta, ventas.id_sucursal, sucursales.nombre_sucursal, ventas.id_punto, puntos_venta.nombre_punto, ventas.id_bodega, bodegas.nombre_bodega, ventas.tipo_documento, ventas.fecha_documento,ventas.numero_documento, ventas.id_cliente, ventas.nombre_cliente, ventas.dui_cliente, ventas.nit_cliente, ventas.giro_cliente, ventas.direccion_cliente,ventas.telefonos_cliente, ventas.sub_total, ventas.total, ventas.efectivo, ventas.valor_tarjeta, ventas.valor_tarjeta_efectivo, ventas.valor_tarjeta_wallet, ventas.valor_wallet, ventas.valor_wallet_efectivo,ventas.valor_wallet_tarjeta, ventas.saldo_wallet, ventas.cambio, ventas.creado_por, ventas.fecha_hora_creado, detalle_ventas.codigo_barra, detalle_ventas.cod_producto, detalle_ventas.descripcion, detalle_ventas.cantidad, detalle_ventas.precio, detalle_ventas.total AS total_linea, clientes.saldo, clientes.correo FROM ventas INNER JOIN detalle_ventas ON ventas.id_venta = detalle_ventas.id_venta INNER JOIN sucursales ON ventas.id_sucursal = sucursales.id_sucursal INNER JOIN puntos_venta ON ventas.id_punto = puntos_venta.id_punto INNER JOIN bodegas ON ventas.id_bodega = bodegas.id_bodega INNER JOIN clientes ON ventas.id_cliente = clientes.id_cliente WHERE dbo.ventas.id_venta = " + idVenta.ToString();
                        progressBar1.Value = 85;
                        // Runs after the commit, so it needs no transaction and sees the stored
                        // rows. The INNER JOINs give one row per sale line and give none when the
                        // sale has no lines or its branch, point, warehouse or customer has no
                        // matching row; the report then gets an empty table.
                        SqlCommand cmdvqry = new SqlCommand(vqry, con);
                        cmdvqry.CommandTimeout = 30;
                        dt.Load(cmdvqry.ExecuteReader());

                        // The template is looked up at the startup folder plus reports\TKEY.rpt. A
                        // missing template only shows a message: the sale is already committed and
                        // pos.seguardo is still set to S below.
                        reportPath = Application.StartupPath;
                        reportPathFinal = System.IO.Path.Combine(reportPath, "reports", reportName);
                        if (!System.IO.File.Exists(reportPathFinal))
                        {
                            MessageBox.Show("No se encontro la plantilla de reporte: " + reportPathFinal);
                        }
                        else
                        {
                            // Report errors are handled here so that a printing failure after the
                            // commit never reaches the outer catch.
                            try
                            {
                                using (CrystalDecisions.CrystalReports.Engine.ReportDocument report = new CrystalDecisions.CrystalReports.Engine.ReportDocument())
                                {
                                    report.Load(reportPathFinal);
                                    // The template is bound to the in-memory table, so it prints
                                    // exactly the rows loaded above.
                                    report.SetDataSource(dt);
                                    // A blank printer setting leaves PrinterName as the loaded
                                    // report has it.
                                    if (!string.IsNullOrWhiteSpace(login.vImpresorVentas))
                                    {
                                        report.PrintOptions.PrinterName = login.vImpresorVentas;
                                    }
                                    report.Refresh();
                                    progressBar1.Value = 90;
                                    // Prints one uncollated copy; start and end page 0 ask for the
                                    // whole report.
                                    report.PrintToPrinter(1, false, 0, 0);
                                }
                            }
                            catch (Exception loadEx)
                            {
                                string loadInner = loadEx.InnerException != null ? "\nDetalle: " + loadEx.InnerException.Message : string.Empty;
                                MessageBox.Show("Error al inicializar/usar Crystal Reports. " + loadEx.Message + loadInner);
                            }
                        }
                        progressBar1.Value = 100;

                        con.Close();

                        // "S" here, or in the catch below once the commit is done, and "N" in the
                        // catches before it are how the calling sale screen learns whether the sale
                        // was stored. The form is hidden, not closed, in every case.
                        pos.seguardo = "S";
                        progressBar1.Visible = false;
                        this.Hide();
                    }
                }
                catch (Exception ex)
                {
                    // The raw error is shown first. For a failure before the commit, the rollback
                    // undoes the wallet charge, the document counter column, the header, the lines
                    // and the work of aplicar_venta.
                    MessageBox.Show(ex.Message);
                    // After the commit the sale is stored: nothing is rolled back.
                    if (!ventaConfirmada)
                    {
                        tr.Rollback();
                        MessageBox.Show("Error al guardar la venta Key, favor de reintentar");
                    }
                    pos.seguardo = ventaConfirmada ? "S" : "N";
                    progressBar1.Visible = false;
                    this.Hide();
                }
            }
            catch (Exception ex)
            {
                // Reached for connection failures, SQL errors while reserving the number
                // (including a deadlock on the last attempt) and exceptions raised inside the
                // transaction catch itself, such as a failed Rollback.
                MessageBox.Show(ex.Message);
                pos.seguardo = "N";
                progressBar1.Visible = false;
                this.Hide();
            }
        }

        /// <summary>
        /// Keeps the cash box numeric: control keys such as Backspace and Enter pass, digits pass,
        /// and a dot passes only while the box has none, so 12.5 can be typed but a second dot is
        /// dropped.
        /// </summary>
        private void txtefectivo_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.'))
                {
                    e.Handled = true;
                }
                // Allow only one decimal point
                if ((e.KeyChar == '.') && ((sender as TextBox).Text.IndexOf('.') > -1))
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            try
            {
                if (e.KeyChar == (char)Keys.Enter)
                {
                    // Enter with a blank or zero cash amount does nothing. Otherwise cash must
                    // cover the total: total 8.75 and cash 10 give change 1.25 and enable the save
                    // button, while short cash keeps focus here and leaves the button as it was.
                    if (!string.IsNullOrEmpty(txtefectivo.Text) && txtefectivo.Text != "0" && txtefectivo.Text != "0.00")
                    {
                        // Validar si el valor ingresado es mayor al total
                        decimal totalFactura;
                        decimal efectivoIngresado;

                        if (decimal.TryParse(txttotalfactura.Text, out totalFactura) &&
                            decimal.TryParse(txtefectivo.Text, out efectivoIngresado))
                        {
                            if (efectivoIngresado < totalFactura)
                            {
                                MessageBox.Show("Efectivo no puede ser menor al total de la factura.");
                                txtefectivo.Focus();
                                return;
                            }

                            // Calcular el cambio
                            decimal cambio = Math.Round(efectivoIngresado - totalFactura, 2);
                            txtcambio.Text = cambio.ToString("F2");
                            button1.Enabled = true;
                            button1.Focus();
                        }
                        else
                        {
                            // Reached when a box holds text that does not parse, such as a lone
                            // dot or a pasted value, which the key filter does not stop.
                            MessageBox.Show("Por favor, ingresa valores numéricos válidos.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same digit-and-one-dot filter as the cash box; Enter, character 13 like Keys.Enter,
        /// moves on to txtvalortarjetaefectivo.
        /// </summary>
        private void txtvalortarjeta_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.'))
                {
                    e.Handled = true;
                }
                // Allow only one decimal point
                if ((e.KeyChar == '.') && ((sender as TextBox).Text.IndexOf('.') > -1))
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            try
            {
                if (e.KeyChar == Convert.ToChar(Keys.Return))
                {
                    txtvalortarjetaefectivo.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same filter; Enter moves on to txttarjetaqr.
        /// </summary>
        private void txtvalortarjetaefectivo_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.'))
                {
                    e.Handled = true;
                }
                // Allow only one decimal point
                if ((e.KeyChar == '.') && ((sender as TextBox).Text.IndexOf('.') > -1))
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            try
            {
                if (e.KeyChar == Convert.ToChar(Keys.Return))
                {
                    txttarjetaqr.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same filter; Enter jumps straight to the save button.
        /// </summary>
        private void txtvalortarjetawallet_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.'))
                {
                    e.Handled = true;
                }
                // Allow only one decimal point
                if ((e.KeyChar == '.') && ((sender as TextBox).Text.IndexOf('.') > -1))
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            try
            {
                if (e.KeyChar == Convert.ToChar(Keys.Return))
                {
                    button1.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same filter; Enter starts the wallet split at txtwalletefectivo.
        /// </summary>
        private void txtvalorwallet_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.'))
                {
                    e.Handled = true;
                }
                // Allow only one decimal point
                if ((e.KeyChar == '.') && ((sender as TextBox).Text.IndexOf('.') > -1))
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            try
            {
                if (e.KeyChar == Convert.ToChar(Keys.Return))
                {
                    txtwalletefectivo.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void txtwalletefectivo_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.'))
                {
                    e.Handled = true;
                }
                // Allow only one decimal point
                if ((e.KeyChar == '.') && ((sender as TextBox).Text.IndexOf('.') > -1))
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error al validar entrada: " + ex.Message);
            }
            try
            {
                // On Enter a non-empty value is rewritten with two decimals before focus moves to
                // txtwallettarjeta, so 5.5 becomes 5.50. Math.Round rounds halves to even by
                // default: 2.345 becomes 2.34 and 2.355 becomes 2.36. Text that does not parse,
                // such as a lone dot, keeps focus here; an empty box moves on unchanged.
                if (e.KeyChar == (char)Keys.Enter)
                {
                    if (!string.IsNullOrEmpty(txtwalletefectivo.Text))
                    {
                        // Validar si el valor ingresado es numérico
                        if (decimal.TryParse(txtwalletefectivo.Text, out decimal vefectivo))
                        {
                            // Redondear a 2 decimales
                            vefectivo = Math.Round(vefectivo, 2);
                            txtwalletefectivo.Text = vefectivo.ToString("F2");
                        }
                        else
                        {
                            MessageBox.Show("Por favor, ingresa un valor numérico válido.");
                            txtwalletefectivo.Focus();
                            return;
                        }
                    }

                    // Avanzar al siguiente campo
                    txtwallettarjeta.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error al procesar la entrada: " + ex.Message);
            }
        }

        /// <summary>
        /// Same filter; Enter moves on to txtwalletqr, the last box of the chain txtvalorwallet,
        /// txtwalletefectivo, txtwallettarjeta, txtwalletqr.
        /// </summary>
        private void txtwallettarjeta_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.'))
                {
                    e.Handled = true;
                }
                // Allow only one decimal point
                if ((e.KeyChar == '.') && ((sender as TextBox).Text.IndexOf('.') > -1))
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            try
            {
                if (e.KeyChar == Convert.ToChar(Keys.Return))
                {
                    txtwalletqr.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Repeats the Enter check of txtefectivo_KeyPress when focus leaves the box, so change is
        /// computed even when the cashier tabs or clicks away. Here unparsable text also pulls
        /// focus back, which the Enter path does not do.
        /// </summary>
        private void txtefectivo_Leave(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(txtefectivo.Text) && txtefectivo.Text != "0" && txtefectivo.Text != "0.00")
                {
                    // Validar si el valor ingresado es mayor al total
                    decimal totalFactura;
                    decimal efectivoIngresado;

                    if (decimal.TryParse(txttotalfactura.Text, out totalFactura) &&
                        decimal.TryParse(txtefectivo.Text, out efectivoIngresado))
                    {
                        if (efectivoIngresado < totalFactura)
                        {
                            MessageBox.Show("Efectivo no puede ser menor al total de la factura.");
                            txtefectivo.Focus();
                            return;
                        }

                        // Calcular el cambio
                        decimal cambio = Math.Round(efectivoIngresado - totalFactura, 2);
                        txtcambio.Text = cambio.ToString("F2");
                        button1.Enabled = true;
                        button1.Focus();
                    }
                    else
                    {
                        MessageBox.Show("Por favor, ingresa valores numéricos válidos.");
                        txtefectivo.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void txtwalletefectivo_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The awaits return control to the form while the request runs, and exceptions after an
        /// await are still caught by this method's own try block, since it is async void.
        /// </summary>
        private async void txtcodcliente_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == Convert.ToChar(Keys.Return))
                {
                    if (txtcodcliente.Text != "")
                    {
                        using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
                        {
                            client.Timeout = TimeSpan.FromSeconds(15);
                            // The URL joins login.vApiUrl with the code as typed. The request
                            // gives up after 15 seconds, and the resulting exception is shown by
                            // the catch.
                            string url = login.vApiUrl + "/clientes/" + txtcodcliente.Text + "/datos-venta";
                            var response = await client.GetAsync(url);

                            if (response.IsSuccessStatusCode)
                            {
                                string json = await response.Content.ReadAsStringAsync();
                                var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                                // The JSON must be an object with every key read below. A missing
                                // key throws KeyNotFoundException and leaves the fields set before
                                // it already filled in; the ?? fallbacks for empleado and es_key
                                // only cover a null value.
                                var datos = serializer.Deserialize<System.Collections.Generic.Dictionary<string, object>>(json);

                                txtcodcliente.Text = Convert.ToString(datos["id_cliente"]);
                                txtnombrecliente.Text = Convert.ToString(datos["nombre_cliente"]);
                                txtgiro.Text = Convert.ToString(datos["giro"]);
                                txtdui.Text = Convert.ToString(datos["dui"]);
                                txtnit.Text = Convert.ToString(datos["nit"]);
                                txtdireccion.Text = Convert.ToString(datos["direccion"]);
                                txttelefono.Text = Convert.ToString(datos["telefonos"]);
                                txtsaldowallet.Text = Convert.ToString(datos["saldo"]);
                                txtcorreo.Text = Convert.ToString(datos["correo"]);
                                clienteEsEmpleado = Convert.ToString(datos["empleado"] ?? "N");
                                clienteEsKey = Convert.ToString(datos["es_key"] ?? "N");

                                double saldo = Convert.ToDouble(datos["saldo"]);

                                // A positive balance switches the sale to wallet: eswallet becomes
                                // S, the split boxes are enabled and every other payment amount is
                                // zeroed. The wallet amount is the smaller of balance and total,
                                // so a balance of 20 against 12.50 fills 12.50 and a balance of 5
                                // fills 5.
                                if (saldo > 0)
                                {
                                    esefectivo = "N";
                                    estarjeta = "N";
                                    eswallet = "S";
                                    esQR = "N";
                                    txtwalletefectivo.Enabled = true;
                                    txtwallettarjeta.Enabled = true;
                                    txtwalletqr.Enabled = true;
                                    txtefectivo.Text = "0.00";
                                    txtvalortarjetaefectivo.Text = "0.00";
                                    txtcambio.Text = "0.00";
                                    txtvalortarjeta.Text = "0.00";
                                    txttarjetaqr.Text = "0.00";
                                    txtvalorqr.Text = "0.00";
                                    txtefectivoqr.Text = "0.00";
                                    txtqrtarjeta.Text = "0.00";

                                    // When the balance covers the total, the total's original text
                                    // is copied rather than the parsed number.
                                    double totalDoc = Convert.ToDouble(pos.veltotaldocuemnto);
                                    if (saldo >= totalDoc)
                                    {
                                        txtvalorwallet.Text = pos.veltotaldocuemnto;
                                    }
                                    else
                                    {
                                        txtvalorwallet.Text = Convert.ToString(saldo);
                                    }
                                    txtwalletefectivo.Focus();
                                }
                                else
                                {
                                    // A zero or negative balance selects cash, with the cash box
                                    // enabled and focused.
                                    esefectivo = "S";
                                    estarjeta = "N";
                                    eswallet = "N";
                                    esQR = "N";
                                    txtefectivo.Enabled = true;
                                    txtefectivo.Focus();
                                }
                            }
                            else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                            {
                                // OK swaps in the generic customer 0 named VARIOS with blank
                                // details and cash payment; Cancel returns focus to the code box
                                // and keeps the typed code.
                                DialogResult vRespuesta = MessageBox.Show("Cliente no existente, colocar cliente Varios", "Continuar", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                                if (DialogResult.OK == vRespuesta)
                                {
                                    esefectivo = "S";
                                    estarjeta = "N";
                                    eswallet = "N";
                                    esQR = "N";

                                    txtcodcliente.Text = "0";
                                    txtnombrecliente.Text = "VARIOS";
                                    txtgiro.Text = "";
                                    txtdui.Text = "";
                                    txtnit.Text = "";
                                    txtdireccion.Text = "";
                                    txttelefono.Text = "";
                                    txtsaldowallet.Text = "0.00";
                                    txtvalortarjetaefectivo.Text = "0.00";
                                    clienteEsEmpleado = "N";
                                    clienteEsKey = "N";
                                    txtefectivo.Enabled = true;
                                    txtefectivo.Focus();
                                }
                                else
                                {
                                    txtcodcliente.Focus();
                                }
                            }
                            else
                            {
                                // Any other HTTP status shows the reason phrase and leaves the
                                // customer fields as they were.
                                MessageBox.Show("Error al obtener datos del cliente: " + response.ReasonPhrase);
                                txtcodcliente.Focus();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}

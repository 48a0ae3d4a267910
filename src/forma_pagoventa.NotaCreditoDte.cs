/*
 * Checks whether a credit note, identified by its sale id, has been registered in the DTE database
 * together with a matching type '05' annulment record, and reports the outcome in a message box.
 * One query left-joins the sale to its DTE document and then to the annulment document that
 * references it. The rest of the partial form class holds small input handlers that disable
 * controls, plus the Dispose override.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace MasterMenu
{
    public partial class forma_pagoventa : Form
    {
        /// <summary>
        /// Returns nothing to the caller: every outcome, including invalid input and database
        /// errors, ends in a message box, and no exception leaves this method.
        /// </summary>
        private void VerificarResultadoDteNotaCredito(string idVentaNotaCredito)
        {
            try
            {
                // Validar el identificador recibido para evitar consultas con valores no válidos
                if (!int.TryParse(idVentaNotaCredito, out int idVenta))
                {
                    // A null, empty or non-numeric id such as "12a" makes TryParse fail, so the
                    // user is warned and the database is never opened.
                    MessageBox.Show("No fue posible verificar la anulación en DTE: identificador de Nota de Crédito inválido.",
                                    "Verificación DTE", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The using blocks close the reader, command and connection even when an exception
                // jumps to the catch below.
                using (SqlConnection conn = new SqlConnection(login.cCadenaConeccion))
                {
                    conn.Open();

                    // Consulta usando LEFT JOIN para relacionar la Nota de Crédito y el documento anulado
                    string query = @"SELECT ventas.*,dte.iddte,dte.identificacion_numeroControl,dte.identificacion_codigoGeneracion,dte.sello_Recepcion,
                                               dteanulado.identificacion_codigoGeneracion codigogeneracionAnulado,dteanulado.sello_Recepcion selloAnulado
                                        FROM ventas 
                                        LEFT JOIN [DTEfacturacion].[dbo].[DTEDocumentos] dte ON ventas.id_venta = dte.IdDocumento_Origen
                                        LEFT JOIN [DTEfacturacion].[dbo].[DTEDocumentos] dteanulado ON dte.IdDocumento_Origen = dteanulado.Identificacion_anulado AND dteanulado.identificacion_tipoDte = '05'
                                        WHERE ventas.id_venta = @IdVenta";

                    // The second join matches on the first DTE row's IdDocumento_Origen and keeps
                    // only type '05' documents. Its aliased columns (codigogeneracionAnulado,
                    // selloAnulado) are the names the reader uses below.
                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        // Passing the parsed integer as a parameter keeps the id out of the SQL
                        // text.
                        cmd.Parameters.Add(new SqlParameter("@IdVenta", idVenta));

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            // Only the first returned row is examined, even if the joins produce
                            // several rows.
                            if (reader.Read())
                            {
                                // The credit note counts as registered if either its DTE id or its
                                // generation code is present.
                                bool estadoActualizado = (reader["iddte"] != DBNull.Value
                                                          || reader["identificacion_codigoGeneracion"] != DBNull.Value);
                                // The annulment counts as confirmed if either its generation code
                                // or its reception seal is present.
                                bool estadoDocumentoAnulado = (reader["codigogeneracionAnulado"] != DBNull.Value
                                                          || reader["selloAnulado"] != DBNull.Value);

                                // Obtener datos de la Nota de Crédito
                                string numeroControl = reader["identificacion_numeroControl"] != DBNull.Value ? reader["identificacion_numeroControl"].ToString() : "N/D";
                                // Each null column is shown as "N/D", so both messages always list
                                // all five values.
                                string codigoGeneracion = reader["identificacion_codigoGeneracion"] != DBNull.Value ? reader["identificacion_codigoGeneracion"].ToString() : "N/D";
                                string selloRecepcion = reader["sello_Recepcion"] != DBNull.Value ? reader["sello_Recepcion"].ToString() : "N/D";

                                // Obtener datos del documento anulado
                                string codigoGeneracionAnulado = reader["codigogeneracionAnulado"] != DBNull.Value ? reader["codigogeneracionAnulado"].ToString() : "N/D";
                                string selloRecepcionAnulado = reader["selloAnulado"] != DBNull.Value ? reader["selloAnulado"].ToString() : "N/D";

                                // Example: a row with a generation code but no type '05' match
                                // gives true and false, so the warning branch runs.
                                if (estadoActualizado && estadoDocumentoAnulado)
                                {
                                    string mensaje = $"Nota de Crédito procesada y anulada correctamente.\n\n" +
                                                     $"Número de control: {numeroControl}\n" +
                                                     $"Código de generación Nota de Crédito: {codigoGeneracion}\n" +
                                                     $"Sello recepción Nota de Crédito: {selloRecepcion}\n" +
                                                     $"Código documento anulado: {codigoGeneracionAnulado}\n" +
                                                     $"Sello recepción anulado: {selloRecepcionAnulado}";

                                    MessageBox.Show(mensaje, "Verificación DTE",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                {
                                    // Shows the same five values as the success message so the
                                    // user can see which part is missing.
                                    string mensaje = $"Advertencia: No se obtuvo confirmación de anulación en DTE.\n" +
                                                     $"El proceso podría no haber finalizado correctamente y se recomienda una revisión posterior.\n\n" +
                                                     $"Número de control: {numeroControl}\n" +
                                                     $"Código de generación Nota de Crédito: {codigoGeneracion}\n" +
                                                     $"Sello recepción Nota de Crédito: {selloRecepcion}\n" +
                                                     $"Código documento anulado: {codigoGeneracionAnulado}\n" +
                                                     $"Sello recepción anulado: {selloRecepcionAnulado}";

                                    MessageBox.Show(mensaje, "Verificación DTE",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            else
                            {
                                // Reached only when no ventas row has that id; a sale with no DTE
                                // rows still returns a row, with null DTE columns, and ends in the
                                // warning above.
                                MessageBox.Show("Advertencia: No se encontraron registros en DTE asociados a la Nota de Crédito. Se recomienda revisar el proceso.",
                                                "Verificación DTE", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches connection, query and read failures alike and shows only the exception's
                // message text.
                MessageBox.Show("Error al verificar la Nota de Crédito en DTE: " + ex.Message,
                                "Verificación DTE", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// When focus leaves the authorization number field, the field is disabled, so it can't be
        /// edited again until something re-enables it.
        /// </summary>
        private void numero_autorizacion_Leave(object sender, EventArgs e)
        {
           numero_autorizacion.Enabled = false;
        }

        private void txtvalortarjeta_Click(object sender, EventArgs e)
        {
            // Clicking this amount box, or any of the three below, disables button1.
            button1.Enabled = false;
        }

        private void txtvalortarjetaefectivo_Click(object sender, EventArgs e)
        {
            button1.Enabled = false;
        }

        private void txtwalletefectivo_Click(object sender, EventArgs e)
        {
            button1.Enabled = false;
        }

        private void txtwallettarjeta_Click(object sender, EventArgs e)
        {
            button1.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            // Components are released only during an explicit dispose, and only if the container
            // was created. The base class always runs afterwards.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

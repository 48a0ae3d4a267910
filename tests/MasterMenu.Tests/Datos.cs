/*
 * Builds test data by posting JSON to the stub service's REST API, and reads or changes rows with
 * one SqlClient command over the connection string in login.cCadenaConeccion. The customer code
 * that Cliente returns is what Venta parses into id_cliente, so a sale for a new customer needs
 * Cliente first.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;
using System.Text;
using System.Web.Script.Serialization;

namespace MasterMenu.Tests
{
    /// <summary>Test data set up through the stub service's API and its SQL Server stand-in.</summary>
    public static class Datos
    {
        private static readonly JavaScriptSerializer json = new JavaScriptSerializer();

        public static Dictionary<string, object> Api(string ruta, object cuerpo = null)
        {
            using (var cliente = new HttpClient())
            {
                var respuesta = cuerpo == null
                    ? cliente.GetAsync(Servicio.Api + ruta).Result
                    : cliente.PostAsync(Servicio.Api + ruta, new StringContent(json.Serialize(cuerpo), Encoding.UTF8, "application/json")).Result;
                string texto = respuesta.Content.ReadAsStringAsync().Result;
                // The body is read first, but a non-success status throws here, so callers get an
                // exception instead of a dictionary.
                respuesta.EnsureSuccessStatusCode();
                return json.Deserialize<Dictionary<string, object>>(texto);
            }
        }

        /// <summary>A new customer with a unique DUI; answers its code and DUI.</summary>
        public static (string codigo, string dui) Cliente(string nombre)
        {
            // With today's 18-digit tick counts, Substring(10) keeps the last 8 digits. For
            // example, ticks 638500000012345678 give the DUI 912345678-1, so calls made at
            // different ticks give different DUIs.
            string dui = "9" + DateTime.Now.Ticks.ToString().Substring(10) + "-1";
            return (Api("clientes", new { nombre_cliente = nombre, dui })["id_cliente"].ToString(), dui);
        }

        /// <summary>A sale of the given document type and total for a customer; answers its id.</summary>
        public static int Venta(string cliente, int tipo, double total, int punto = 1)
        {
            var venta = new
            {
                id_sucursal = 1, id_punto_venta = punto, id_bodega = 1, id_tipo_documento = tipo, fecha = DateTime.Today.ToString("yyyy-MM-dd"),
                numero_documento = 500, id_cliente = int.Parse(cliente), nombre_cliente = "Cliente " + cliente, total, v_efe = total,
                detalles = new[] { new { codigo_barra = "7501", codigo = "55", descripcion = "Cafe", cantidad = 1, precio = total, total } }
            };
            return Convert.ToInt32(Api("ventas", venta)["id_venta"]);
        }

        public static object Sql(string consulta, params (string nombre, object valor)[] parametros)
        {
            using (var conexion = new SqlConnection(login.cCadenaConeccion))
            using (var comando = new SqlCommand(consulta, conexion))
            {
                conexion.Open();
                foreach (var (nombre, valor) in parametros) comando.Parameters.AddWithValue(nombre, valor);
                // ExecuteScalar answers the first column of the first row, or null when there are
                // no rows. Tests also pass UPDATE statements through here and ignore the result.
                return comando.ExecuteScalar();
            }
        }
    }
}

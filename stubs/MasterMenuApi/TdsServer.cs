// Stand-in for SQL Server, which cannot be had here: a TCP listener on 127.0.0.1 that speaks just
// enough TDS 7.4 (PRELOGIN without encryption, LOGIN7, SQL batches and sp_executesql RPC calls)
// for the form's System.Data.SqlClient code, and runs each statement on the stub service's SQLite
// database. Any login is accepted; there is no security of any kind.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace MasterMenuApi;

/// <summary>
/// Accepts loopback clients and serves each one on a thread-pool task, which reads one TDS message
/// at a time, builds the reply tokens in a MemoryStream and sends them in packets of the size the
/// login asked for. Unlike SQL Server, it keeps no session state other than that packet size, and
/// it opens a new SQLite connection for every batch or RPC.
/// </summary>
public class TdsServer
{
    private const byte TipoLote = 0x01, TipoRpc = 0x03, TipoRespuesta = 0x04, TipoAtencion = 0x06, TipoLogin7 = 0x10, TipoPrelogin = 0x12;
    private const ushort DoneFinal = 0x00, DoneMas = 0x01, DoneError = 0x02, DoneCuenta = 0x10, DoneAtencion = 0x20;
    private static readonly byte[] Intercalacion = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    private readonly Db db;
    private readonly int puerto;
    private readonly ILogger log;

    public TdsServer(Db db, int puerto, ILogger log)
    {
        this.db = db;
        this.puerto = puerto;
        this.log = log;
    }

    public void Start()
    {
        var listener = new TcpListener(IPAddress.Loopback, puerto);
        listener.Start();
        log.LogInformation("TDS escuchando en 127.0.0.1:{puerto}", puerto);
        new Thread(() =>
        {
            while (true)
            {
                var cliente = listener.AcceptTcpClient();
                Task.Run(() => Atender(cliente));
            }
        }) { IsBackground = true }.Start();
    }

    private void Atender(TcpClient cliente)
    {
        using (cliente)
        using (var red = cliente.GetStream())
        {
            int tamanoPaquete = 4096;
            try
            {
                while (LeerMensaje(red, out byte tipo, out byte[] datos))
                {
                    var r = new MemoryStream();
                    switch (tipo)
                    {
                        case TipoPrelogin:
                            RespuestaPrelogin(r);
                            break;
                        case TipoLogin7:
                            tamanoPaquete = BitConverter.ToInt32(datos, 8);
                            RespuestaLogin(r, tamanoPaquete);
                            break;
                        case TipoLote:
                            Ejecutar(r, Ucs2(datos, SaltarEncabezados(datos), datos.Length - SaltarEncabezados(datos)), new List<(string, object?)>(), false);
                            break;
                        case TipoRpc:
                            Rpc(r, datos);
                            break;
                        case TipoAtencion:
                            Done(r, 0xFD, DoneAtencion, 0, 0);
                            break;
                        default:
                            Error(r, 50000, $"Solicitud TDS 0x{tipo:X2} no soportada por el sustituto");
                            Done(r, 0xFD, DoneError, 0, 0);
                            break;
                    }
                    EnviarMensaje(red, r.ToArray(), tamanoPaquete);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException)
            {
            }
        }
    }

    private static bool LeerMensaje(Stream red, out byte tipo, out byte[] datos)
    {
        var mensaje = new MemoryStream();
        tipo = 0;
        var encabezado = new byte[8];
        while (true)
        {
            if (!LeerExacto(red, encabezado, 8)) { datos = Array.Empty<byte>(); return false; }
            tipo = encabezado[0];
            int largo = (encabezado[2] << 8) | encabezado[3];
            var cuerpo = new byte[largo - 8];
            if (!LeerExacto(red, cuerpo, cuerpo.Length)) { datos = Array.Empty<byte>(); return false; }
            mensaje.Write(cuerpo);
            if ((encabezado[1] & 0x01) != 0) break;
        }
        datos = mensaje.ToArray();
        return true;
    }

    private static bool LeerExacto(Stream red, byte[] destino, int cuenta)
    {
        int leido = 0;
        while (leido < cuenta)
        {
            int n = red.Read(destino, leido, cuenta - leido);
            if (n == 0) return false;
            leido += n;
        }
        return true;
    }

    private static void EnviarMensaje(Stream red, byte[] datos, int tamanoPaquete)
    {
        int porPaquete = tamanoPaquete - 8, posicion = 0;
        byte numero = 1;
        do
        {
            int parte = Math.Min(porPaquete, datos.Length - posicion);
            bool ultimo = posicion + parte >= datos.Length;
            var paquete = new byte[parte + 8];
            paquete[0] = TipoRespuesta;
            paquete[1] = (byte)(ultimo ? 0x01 : 0x00);
            paquete[2] = (byte)(paquete.Length >> 8);
            paquete[3] = (byte)paquete.Length;
            paquete[5] = 0x35;
            paquete[6] = numero++;
            Array.Copy(datos, posicion, paquete, 8, parte);
            red.Write(paquete);
            posicion += parte;
        } while (posicion < datos.Length);
        red.Flush();
    }

    private static void RespuestaPrelogin(MemoryStream r)
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then the terminator.
        byte[][] valores = { new byte[] { 16, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[4], new byte[] { 0x00 } };
        int posicion = valores.Length * 5 + 1;
        for (int i = 0; i < valores.Length; i++)
        {
            r.WriteByte((byte)i);
            r.WriteByte((byte)(posicion >> 8)); r.WriteByte((byte)posicion);
            r.WriteByte(0); r.WriteByte((byte)valores[i].Length);
            posicion += valores[i].Length;
        }
        r.WriteByte(0xFF);
        foreach (var v in valores) r.Write(v);
    }

    private static void RespuestaLogin(MemoryStream r, int tamanoPaquete)
    {
        CambioEntorno(r, 1, BVarchar("MASTERMENU"), BVarchar("master"));
        CambioEntorno(r, 7, new byte[] { 5 }.Concat(Intercalacion).ToArray(), new byte[] { 0 });
        CambioEntorno(r, 4, BVarchar(tamanoPaquete.ToString()), BVarchar("4096"));
        var ack = new MemoryStream();
        ack.WriteByte(1);
        ack.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        ack.Write(BVarchar("MasterMenu TDS"));
        ack.Write(new byte[] { 16, 0, 0, 0 });
        r.WriteByte(0xAD);
        Corto(r, (int)ack.Length);
        r.Write(ack.ToArray());
        Done(r, 0xFD, DoneFinal, 0, 0);
    }

    private static void CambioEntorno(MemoryStream r, byte tipo, byte[] nuevo, byte[] anterior)
    {
        r.WriteByte(0xE3);
        Corto(r, 1 + nuevo.Length + anterior.Length);
        r.WriteByte(tipo);
        r.Write(nuevo);
        r.Write(anterior);
    }

    private static int SaltarEncabezados(byte[] datos) => BitConverter.ToInt32(datos, 0);

    private void Rpc(MemoryStream r, byte[] d)
    {
        int p = SaltarEncabezados(d);
        bool esExecuteSql;
        if (d[p] == 0xFF && d[p + 1] == 0xFF) { esExecuteSql = BitConverter.ToUInt16(d, p + 2) == 10; p += 4; }
        else
        {
            int largo = BitConverter.ToUInt16(d, p);
            esExecuteSql = Ucs2(d, p + 2, largo * 2).Equals("sp_executesql", StringComparison.OrdinalIgnoreCase);
            p += 2 + largo * 2;
        }
        p += 2; // option flags
        var parametros = new List<(string nombre, object? valor)>();
        while (p < d.Length)
        {
            int largoNombre = d[p];
            string nombre = Ucs2(d, p + 1, largoNombre * 2);
            p += 1 + largoNombre * 2 + 1; // name, status flags
            parametros.Add((nombre, LeerValor(d, ref p)));
        }
        // Any RPC other than sp_executesql gets error 2812 here, including a call to a named
        // stored procedure, which SQL Server would run.
        if (!esExecuteSql || parametros.Count == 0)
        {
            Error(r, 2812, "El sustituto de SQL Server solo ejecuta sp_executesql");
            Done(r, 0xFE, DoneError, 0, 0);
            return;
        }
        // The second sp_executesql argument, the parameter declaration list, is skipped. Values
        // therefore reach SQLite as decoded, with no declared types, whereas SQL Server types the
        // parameters by that declaration.
        Ejecutar(r, Convert.ToString(parametros[0].valor) ?? "", parametros.Skip(2).ToList(), true);
    }

    private static object? LeerValor(byte[] d, ref int p)
    {
        byte tipo = d[p++];
        switch (tipo)
        {
            case 0x26: case 0x68: case 0x6D: // INTN, BITN, FLTN
            {
                p++;
                int largo = d[p++];
                var bytes = d.AsSpan(p, largo);
                p += largo;
                if (largo == 0) return null;
                if (tipo == 0x68) return (long)bytes[0];
                if (tipo == 0x6D) return largo == 4 ? BitConverter.ToSingle(bytes) : BitConverter.ToDouble(bytes);
                return largo switch { 1 => bytes[0], 2 => BitConverter.ToInt16(bytes), 4 => BitConverter.ToInt32(bytes), _ => BitConverter.ToInt64(bytes) };
            }
            case 0x6A: case 0x6C: // DECIMALN, NUMERICN
            {
                p++;
                p++; // precision
                byte escala = d[p++];
                int largo = d[p++];
                if (largo == 0) return null;
                var magnitud = new System.Numerics.BigInteger(d.AsSpan(p + 1, largo - 1), isUnsigned: true);
                decimal valor = (decimal)magnitud / (decimal)Math.Pow(10, escala);
                bool positivo = d[p] == 1;
                p += largo;
                return (double)(positivo ? valor : -valor);
            }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: // NVARCHAR, NCHAR, BIGVARCHAR, BIGCHAR
            {
                int maximo = BitConverter.ToUInt16(d, p);
                p += 2 + 5; // max length, collation
                bool unicode = tipo == 0xE7 || tipo == 0xEF;
                byte[]? bytes;
                if (maximo == 0xFFFF)
                {
                    ulong total = BitConverter.ToUInt64(d, p);
                    p += 8;
                    if (total == ulong.MaxValue) return null;
                    var partes = new MemoryStream();
                    for (int parte; (parte = BitConverter.ToInt32(d, p)) != 0; p += 4 + parte)
                        partes.Write(d, p + 4, parte);
                    p += 4;
                    bytes = partes.ToArray();
                }
                else
                {
                    int largo = BitConverter.ToUInt16(d, p);
                    p += 2;
                    if (largo == 0xFFFF) return null;
                    bytes = d.AsSpan(p, largo).ToArray();
                    p += largo;
                }
                return unicode ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
            }
            default:
                // Parameter types other than those above, such as datetime or varbinary, throw
                // here, where SQL Server accepts them. Atender does not catch this exception, so
                // its using blocks close the client's connection.
                throw new NotSupportedException($"Tipo de parámetro TDS 0x{tipo:X2} no soportado por el sustituto");
        }
    }

    private void Ejecutar(MemoryStream r, string sql, List<(string nombre, object? valor)> parametros, bool esRpc)
    {
        // The [DTEfacturacion].[dbo]. and dbo. prefixes are removed so that SQLite finds the
        // tables by their bare names; SQL Server resolves these prefixes as a database and a
        // schema.
        sql = Regex.Replace(sql, @"\[DTEfacturacion\]\.\[dbo\]\.|\bdbo\.", "", RegexOptions.IgnoreCase);
        byte fin = esRpc ? (byte)0xFF : (byte)0xFD;
        try
        {
            using var con = db.Open();
            using var cmd = Db.Command(con, sql, parametros.ToArray());
            using var lector = cmd.ExecuteReader();
            do
            {
                if (lector.FieldCount == 0) continue;
                var filas = new List<object?[]>();
                while (lector.Read())
                {
                    var fila = new object?[lector.FieldCount];
                    for (int i = 0; i < fila.Length; i++) fila[i] = lector.IsDBNull(i) ? null : lector.GetValue(i);
                    filas.Add(fila);
                }
                EscribirFilas(r, lector, filas);
                Done(r, fin, DoneMas | DoneCuenta, 0xC1, filas.Count);
            } while (lector.NextResult());
            long cambios = Math.Max(lector.RecordsAffected, 0);
            Done(r, fin, (ushort)((esRpc ? DoneMas : DoneFinal) | DoneCuenta), 0xC3, cambios);
        }
        catch (SqliteException ex)
        {
            log.LogWarning("SQL rechazado: {mensaje}", ex.Message);
            // SQLite failures come back as error 50000 carrying SQLite's own message, not the
            // error number SQL Server would raise for the same problem.
            Error(r, 50000, ex.Message);
            Done(r, fin, (ushort)((esRpc ? DoneMas : DoneFinal) | DoneError), 0, 0);
        }
        if (esRpc)
        {
            r.WriteByte(0x79);
            r.Write(BitConverter.GetBytes(0));
            Done(r, 0xFE, DoneFinal, 0xE0, 0);
        }
    }

    private static void EscribirFilas(MemoryStream r, SqliteDataReader lector, List<object?[]> filas)
    {
        int columnas = lector.FieldCount;
        // Each column's type comes from its values: all integers, any number, else text.
        var tipos = new byte[columnas];
        for (int i = 0; i < columnas; i++)
        {
            var valores = filas.Select(f => f[i]).Where(v => v != null).ToList();
            // A column with no rows, or with only nulls, falls to nvarchar, where SQL Server would
            // report the column's declared type.
            tipos[i] = valores.Count > 0 && valores.All(v => v is long) ? (byte)0x26
                : valores.Count > 0 && valores.All(v => v is long || v is double) ? (byte)0x6D : (byte)0xE7;
        }
        r.WriteByte(0x81);
        Corto(r, columnas);
        for (int i = 0; i < columnas; i++)
        {
            r.Write(new byte[] { 0, 0, 0, 0, 0x01, 0x00, tipos[i] });
            if (tipos[i] == 0xE7) { Corto(r, 8000); r.Write(Intercalacion); }
            else r.WriteByte(8);
            r.Write(BVarchar(lector.GetName(i)));
        }
        foreach (var fila in filas)
        {
            r.WriteByte(0xD1);
            for (int i = 0; i < columnas; i++)
            {
                var v = fila[i];
                if (tipos[i] == 0xE7)
                {
                    if (v == null) { Corto(r, 0xFFFF); continue; }
                    var texto = Encoding.Unicode.GetBytes(v is double x ? x.ToString(System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(v)!);
                    Corto(r, texto.Length);
                    r.Write(texto);
                }
                else if (v == null) r.WriteByte(0);
                else
                {
                    r.WriteByte(8);
                    r.Write(tipos[i] == 0x26 ? BitConverter.GetBytes((long)v) : BitConverter.GetBytes(Convert.ToDouble(v)));
                }
            }
        }
    }

    private static void Error(MemoryStream r, int numero, string mensaje)
    {
        var e = new MemoryStream();
        e.Write(BitConverter.GetBytes(numero));
        e.WriteByte(1);
        e.WriteByte(16);
        Corto(e, mensaje.Length);
        e.Write(Encoding.Unicode.GetBytes(mensaje));
        e.Write(BVarchar("MasterMenuApi"));
        e.Write(BVarchar(""));
        e.Write(BitConverter.GetBytes(1));
        r.WriteByte(0xAA);
        Corto(r, (int)e.Length);
        r.Write(e.ToArray());
    }

    private static void Done(MemoryStream r, byte token, ushort estado, ushort comando, long filas)
    {
        r.WriteByte(token);
        Corto(r, estado);
        Corto(r, comando);
        r.Write(BitConverter.GetBytes(filas));
    }

    private static void Corto(Stream r, int valor)
    {
        r.WriteByte((byte)valor);
        r.WriteByte((byte)(valor >> 8));
    }

    private static byte[] BVarchar(string texto) => new[] { (byte)texto.Length }.Concat(Encoding.Unicode.GetBytes(texto)).ToArray();

    private static string Ucs2(byte[] d, int inicio, int largo) => Encoding.Unicode.GetString(d, inicio, largo);
}

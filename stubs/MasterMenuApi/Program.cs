// Stand-in for the MasterMenu REST API (the maker's server, which cannot be had here). It does
// the real work on a SQLite database built from sql/schema.sql and seed.sql, records the DTE
// (electronic invoice) authority's answers and the DTE e-mails instead of sending them, and runs
// the SQL Server stand-in of TdsServer.cs on the same database. Binds to 127.0.0.1 only.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;
using MasterMenuApi;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
var log = app.Logger;
var db = new Db(Path.Combine(AppContext.BaseDirectory, app.Configuration["Database"] ?? "mastermenu-stub.db"));
var tds = new TdsServer(db, app.Configuration.GetValue("TdsPort", 14330), log);
tds.Start();

// The screens join the base URL both with and without a slash: a doubled '/' is taken as one.
app.Use((ctx, next) =>
{
    ctx.Request.Path = new PathString(Regex.Replace(ctx.Request.Path.Value ?? "", "/{2,}", "/"));
    return next();
});
app.UseRouting();

const string Ahora = "yyyy-MM-dd HH:mm:ss";
const string CamposCliente = "id_cliente, nombre_cliente, giro, dui, nit, direccion, telefonos, saldo, correo, empleado, es_key";
var api = app.MapGroup("/api");

api.MapGet("/clientes/{codigo}/datos-venta", (string codigo) =>
{
    var rows = db.Query($"SELECT {CamposCliente} FROM clientes WHERE CAST(id_cliente AS TEXT) = @c OR (dui = @c AND dui <> '')", ("@c", codigo));
    return rows.Count > 0 ? Results.Ok(rows[0]) : Results.NotFound(new { mensaje = "Cliente no existe" });
});

api.MapGet("/clientes/datos-venta/nombre/{nombre}", (string nombre) =>
{
    var rows = db.Query($"SELECT {CamposCliente} FROM clientes WHERE nombre_cliente = @n", ("@n", nombre));
    return rows.Count > 0 ? Results.Ok(rows[0]) : Results.NotFound(new { mensaje = "Cliente no existe" });
});

api.MapGet("/clientes/autocomplete", (string? search) =>
    db.Query("SELECT nombre_cliente FROM clientes WHERE nombre_cliente LIKE '%' || @s || '%' ORDER BY nombre_cliente LIMIT 10", ("@s", search ?? "")));

api.MapGet("/clientes/autocomplete-dui", (string? search) =>
    db.Query("SELECT dui FROM clientes WHERE dui <> '' AND dui LIKE @s || '%' ORDER BY dui LIMIT 10", ("@s", search ?? "")));

api.MapPost("/clientes", (JsonElement c) =>
{
    string nombre = Texto(c, "nombre_cliente");
    if (string.IsNullOrWhiteSpace(nombre))
        return Results.BadRequest(new { mensaje = "El nombre del cliente es obligatorio" });
    using var con = db.Open();
    using var tx = con.BeginTransaction();
    long id = Convert.ToInt64(Db.Command(con, "SELECT COALESCE(MAX(id_cliente), 0) + 1 FROM clientes").ExecuteScalar());
    Db.Command(con, "INSERT INTO clientes (id_cliente, nombre_cliente, dui, nit, giro, direccion, telefonos, correo, saldo, empleado, es_key) VALUES (@id, @nombre, @dui, @nit, @giro, @direccion, @telefonos, @correo, 0, 'N', 'N')",
        ("@id", id), ("@nombre", nombre.Trim()), ("@dui", Texto(c, "dui")), ("@nit", Texto(c, "nit")), ("@giro", Texto(c, "giro")),
        ("@direccion", Texto(c, "direccion")), ("@telefonos", Texto(c, "telefonos")), ("@correo", Texto(c, "correo"))).ExecuteNonQuery();
    tx.Commit();
    log.LogInformation("Cliente {id} creado: {nombre}", id, nombre);
    return Results.Ok(new { id_cliente = id });
});

api.MapPost("/ventas", (JsonElement v, bool? isKey) =>
{
    using var con = db.Open();
    using var tx = con.BeginTransaction();
    long idCliente = (long)Numero(v, "id_cliente");
    var saldo = Db.Command(con, "SELECT saldo FROM clientes WHERE id_cliente = @id", ("@id", idCliente)).ExecuteScalar();
    if (saldo == null)
        return Results.BadRequest(new { mensaje = $"Cliente {idCliente} no existe" });
    double wallet = Numero(v, "v_wallet");
    if (wallet > Convert.ToDouble(saldo, CultureInfo.InvariantCulture) + 0.001)
        return Results.BadRequest(new { mensaje = "El valor de wallet excede el saldo del cliente" });

    long idVenta = Convert.ToInt64(Db.Command(con, "SELECT COALESCE(MAX(id_venta), 0) + 1 FROM ventas").ExecuteScalar());
    var columnas = new (string columna, object? valor)[]
    {
        ("id_venta", idVenta), ("id_sucursal", Numero(v, "id_sucursal")), ("id_punto", Numero(v, "id_punto_venta")),
        ("id_bodega", Numero(v, "id_bodega")), ("tipo_documento", ((long)Numero(v, "id_tipo_documento")).ToString()),
        ("fecha_documento", Texto(v, "fecha")), ("numero_documento", Numero(v, "numero_documento")), ("id_cliente", idCliente),
        ("nombre_cliente", Texto(v, "nombre_cliente")), ("dui_cliente", Texto(v, "nrc")), ("nit_cliente", Texto(v, "nit")),
        ("giro_cliente", Texto(v, "giro")), ("direccion_cliente", Texto(v, "direccion")), ("telefonos_cliente", Texto(v, "telefono")),
        ("sub_total", Numero(v, "subtotal")), ("total", Numero(v, "total")), ("iva", Numero(v, "iva")),
        ("efectivo", Numero(v, "v_efe")), ("valor_tarjeta", Numero(v, "v_tar")), ("valor_tarjeta_efectivo", Numero(v, "v_tar_efe")),
        ("valor_tarjeta_qr", Numero(v, "v_qr")), ("valor_wallet", wallet), ("valor_wallet_efectivo", Numero(v, "v_wa_efe")),
        ("valor_wallet_tarjeta", Numero(v, "v_wa_tar")), ("valor_wallet_qr", Numero(v, "v_wa_qr")), ("saldo_wallet", Numero(v, "v_saldo_wallet")),
        ("valor_qr", Numero(v, "v_valor_qr")), ("efectivo_qr", Numero(v, "v_qr_efe")), ("tarjeta_qr", Numero(v, "v_qr_tar")),
        ("cambio", Numero(v, "cambio")), ("creado_por", Texto(v, "usuario")), ("fecha_hora_creado", DateTime.Now.ToString(Ahora)),
        ("numero_autorizacion", Texto(v, "numero_autorizacion")), ("vale_cepa_aero", Texto(v, "codigo_vale")),
        ("idventaref", v.TryGetProperty("id_venta_referencia", out var r) && r.ValueKind == JsonValueKind.Number ? r.GetInt64() : null),
        ("es_key", isKey == true ? "S" : "N"),
    };
    Db.Command(con, $"INSERT INTO ventas ({string.Join(", ", columnas.Select(c => c.columna))}) VALUES ({string.Join(", ", columnas.Select(c => "@" + c.columna))})",
        columnas.Select(c => ("@" + c.columna, c.valor)).ToArray()).ExecuteNonQuery();
    foreach (var d in v.GetProperty("detalles").EnumerateArray())
    {
        Db.Command(con, "INSERT INTO detalle_ventas (id_venta, codigo_barra, cod_producto, descripcion, cantidad, precio, total) VALUES (@id, @barra, @codigo, @descripcion, @cantidad, @precio, @total)",
            ("@id", idVenta), ("@barra", Texto(d, "codigo_barra")), ("@codigo", Texto(d, "codigo")), ("@descripcion", Texto(d, "descripcion")),
            ("@cantidad", Numero(d, "cantidad")), ("@precio", Numero(d, "precio")), ("@total", Numero(d, "total"))).ExecuteNonQuery();
    }
    if (wallet > 0)
        Db.Command(con, "UPDATE clientes SET saldo = ROUND(saldo - @wallet, 2) WHERE id_cliente = @id", ("@wallet", wallet), ("@id", idCliente)).ExecuteNonQuery();
    tx.Commit();
    log.LogInformation("Venta {id} guardada para el cliente {cliente}", idVenta, idCliente);
    return Results.Ok(new { id_venta = idVenta });
});

api.MapGet("/ventas/validar-referencia/{id}", (long id) =>
{
    var rows = db.Query("SELECT fecha_hora_creado FROM ventas WHERE id_venta = @id", ("@id", id));
    if (rows.Count == 0)
        return new[] { new { esValida = 0, mensaje = $"La venta de referencia {id} no existe." } };
    var creada = DateTime.ParseExact((string)rows[0]["fecha_hora_creado"]!, Ahora, CultureInfo.InvariantCulture);
    if (DateTime.Now - creada > TimeSpan.FromMinutes(1440))
        return new[] { new { esValida = 0, mensaje = $"La venta de referencia {id} tiene más de 24 horas; no se puede emitir la nota de crédito." } };
    return new[] { new { esValida = 1, mensaje = "Referencia válida" } };
});

api.MapPost("/ventas/{id}/generar-dte", (long id) =>
{
    var venta = db.Query("SELECT tipo_documento FROM ventas WHERE id_venta = @id", ("@id", id));
    if (venta.Count == 0) return Results.NotFound(new { mensaje = $"Venta {id} no existe" });
    string tipoDte = (string)venta[0]["tipo_documento"]! switch { "3" => "03", "4" => "05", _ => "01" };
    string numeroControl = $"DTE-{tipoDte}-M001P001-{id:D15}";
    string codigo = Guid.NewGuid().ToString().ToUpperInvariant();
    // The stamp is the year plus 36 random hex digits; no authority issues it.
    string sello = DateTime.Now.Year + Convert.ToHexString(RandomNumberGenerator.GetBytes(18));
    using var con = db.Open();
    Db.Command(con, "INSERT INTO DTEDocumentos (IdDocumento_Origen, identificacion_numeroControl, identificacion_codigoGeneracion, sello_Recepcion, Identificacion_anulado, identificacion_tipoDte) VALUES (@id, @control, @codigo, @sello, @anulado, @tipo)",
        ("@id", id), ("@control", numeroControl), ("@codigo", codigo), ("@sello", sello), ("@anulado", tipoDte == "05" ? id : null), ("@tipo", tipoDte)).ExecuteNonQuery();
    log.LogInformation("DTE {tipo} de la venta {id}: {codigo}", tipoDte, id, codigo);
    return Results.Ok(new { identificacion_numeroControl = numeroControl, identificacion_codigoGeneracion = codigo, sello_Recepcion = sello });
});

api.MapGet("/ventas/{id}/reporte-formato", (long id, bool? omitirDTE) =>
{
    string dte = omitirDTE == true ? "" : ", dte.identificacion_numeroControl, dte.identificacion_codigoGeneracion, dte.sello_Recepcion";
    return db.Query($@"SELECT v.id_venta, s.nombre_sucursal, p.nombre_punto, v.tipo_documento, v.fecha_documento, v.numero_documento,
            v.id_cliente, v.nombre_cliente, v.dui_cliente, v.nit_cliente, v.giro_cliente, v.direccion_cliente, v.telefonos_cliente,
            v.sub_total, v.iva, v.total, v.efectivo, v.valor_tarjeta, v.valor_tarjeta_efectivo, v.valor_tarjeta_qr, v.valor_wallet,
            v.valor_wallet_efectivo, v.valor_wallet_tarjeta, v.valor_wallet_qr, v.valor_qr, v.efectivo_qr, v.tarjeta_qr, v.cambio,
            v.creado_por, v.fecha_hora_creado, v.numero_autorizacion, d.codigo_barra, d.cod_producto, d.descripcion, d.cantidad,
            d.precio, d.total AS total_linea, c.saldo, c.correo{dte}
        FROM ventas v
        INNER JOIN detalle_ventas d ON d.id_venta = v.id_venta
        INNER JOIN clientes c ON c.id_cliente = v.id_cliente
        LEFT JOIN sucursales s ON s.id_sucursal = v.id_sucursal
        LEFT JOIN puntos_venta p ON p.id_punto = v.id_punto
        LEFT JOIN DTEDocumentos dte ON dte.IdDocumento_Origen = v.id_venta
        WHERE v.id_venta = @id ORDER BY d.id_detalle", ("@id", id));
});

api.MapPost("/ventas/{id}/enviar-correo-dte", (long id, JsonElement body) =>
{
    string correo = Texto(body, "correo");
    using var con = db.Open();
    Db.Command(con, "INSERT INTO correos_dte (id_venta, correo, fecha_hora) VALUES (@id, @correo, @fecha)",
        ("@id", id), ("@correo", correo), ("@fecha", DateTime.Now.ToString(Ahora))).ExecuteNonQuery();
    log.LogInformation("Correo DTE de la venta {id} registrado para {correo}", id, correo);
    return Results.Ok(new { enviado = true });
});

api.MapGet("/sucursales/activas", () =>
    db.Query("SELECT id_sucursal, nombre_sucursal FROM sucursales WHERE activa = 1 ORDER BY id_sucursal"));

api.MapGet("/sucursales/{id}/puntos-venta", (long id) =>
    db.Query("SELECT id_punto, nombre_punto FROM puntos_venta WHERE id_sucursal = @id ORDER BY id_punto", ("@id", id)));

api.MapGet("/reportes/ventas", (string fechaInicio, string fechaFin, long idSucursal, long? idPunto) =>
    db.Query(@"SELECT id_venta, fecha_hora_creado, numero_documento, tipo_documento, nombre_cliente, total FROM ventas
        WHERE fecha_hora_creado BETWEEN @inicio AND @fin AND id_sucursal = @sucursal AND (@punto IS NULL OR id_punto = @punto)
        ORDER BY id_venta", ("@inicio", fechaInicio), ("@fin", fechaFin), ("@sucursal", idSucursal), ("@punto", idPunto)));

api.MapGet("/reportes/saldos-colaboradores", () =>
    db.Query("SELECT id_cliente, nombre_cliente, dui, nit, giro, direccion, telefonos, saldo, carnet FROM clientes WHERE empleado = 'S' ORDER BY id_cliente"));

app.Run();

static string Texto(JsonElement e, string nombre) =>
    e.TryGetProperty(nombre, out var v) && v.ValueKind != JsonValueKind.Null ? v.ToString() : "";

static double Numero(JsonElement e, string nombre) =>
    e.TryGetProperty(nombre, out var v) && v.ValueKind == JsonValueKind.Number ? Math.Round(v.GetDouble(), 2) : 0;

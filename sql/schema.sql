-- MasterMenu tables used by the payment screen, the reports, the REST API and the form's own SQL.
CREATE TABLE sucursales (
    id_sucursal INTEGER NOT NULL PRIMARY KEY,
    nombre_sucursal VARCHAR(100) NOT NULL,
    activa INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE puntos_venta (
    id_punto INTEGER NOT NULL PRIMARY KEY,
    id_sucursal INTEGER NOT NULL,
    nombre_punto VARCHAR(100) NOT NULL
);

CREATE TABLE bodegas (
    id_bodega INTEGER NOT NULL PRIMARY KEY,
    id_sucursal INTEGER NOT NULL,
    nombre_bodega VARCHAR(100) NOT NULL
);

CREATE TABLE clientes (
    id_cliente INTEGER NOT NULL PRIMARY KEY,
    nombre_cliente VARCHAR(200) NOT NULL,
    dui VARCHAR(20),
    nit VARCHAR(20),
    giro VARCHAR(200),
    direccion VARCHAR(300),
    telefonos VARCHAR(100),
    correo VARCHAR(200),
    saldo DECIMAL(12, 2) NOT NULL DEFAULT 0,
    empleado CHAR(1) NOT NULL DEFAULT 'N',
    es_key CHAR(1) NOT NULL DEFAULT 'N',
    carnet VARCHAR(20)
);

CREATE TABLE ventas (
    id_venta INTEGER NOT NULL PRIMARY KEY,
    id_sucursal INTEGER NOT NULL,
    id_punto INTEGER NOT NULL,
    id_bodega INTEGER NOT NULL,
    tipo_documento VARCHAR(2) NOT NULL,
    fecha_documento VARCHAR(10) NOT NULL,
    numero_documento BIGINT NOT NULL,
    id_cliente INTEGER NOT NULL,
    nombre_cliente VARCHAR(200),
    dui_cliente VARCHAR(20),
    nit_cliente VARCHAR(20),
    giro_cliente VARCHAR(200),
    direccion_cliente VARCHAR(300),
    telefonos_cliente VARCHAR(100),
    sub_total DECIMAL(12, 2),
    total DECIMAL(12, 2),
    iva DECIMAL(12, 2),
    efectivo DECIMAL(12, 2),
    valor_tarjeta DECIMAL(12, 2),
    valor_tarjeta_efectivo DECIMAL(12, 2),
    valor_tarjeta_qr DECIMAL(12, 2),
    valor_wallet DECIMAL(12, 2),
    valor_wallet_efectivo DECIMAL(12, 2),
    valor_wallet_tarjeta DECIMAL(12, 2),
    valor_wallet_qr DECIMAL(12, 2),
    saldo_wallet DECIMAL(12, 2),
    valor_qr DECIMAL(12, 2),
    efectivo_qr DECIMAL(12, 2),
    tarjeta_qr DECIMAL(12, 2),
    cambio DECIMAL(12, 2),
    creado_por VARCHAR(50),
    fecha_hora_creado VARCHAR(19) NOT NULL,
    numero_autorizacion VARCHAR(50),
    vale_cepa_aero VARCHAR(50),
    idventaref INTEGER,
    es_key CHAR(1) NOT NULL DEFAULT 'N'
);

CREATE TABLE detalle_ventas (
    id_detalle INTEGER NOT NULL PRIMARY KEY,
    id_venta INTEGER NOT NULL,
    codigo_barra VARCHAR(50),
    cod_producto VARCHAR(20),
    descripcion VARCHAR(200),
    cantidad DECIMAL(12, 2),
    precio DECIMAL(12, 2),
    total DECIMAL(12, 2)
);

CREATE TABLE DTEDocumentos (
    iddte INTEGER NOT NULL PRIMARY KEY,
    IdDocumento_Origen INTEGER NOT NULL,
    identificacion_numeroControl VARCHAR(40),
    identificacion_codigoGeneracion VARCHAR(40),
    sello_Recepcion VARCHAR(60),
    Identificacion_anulado INTEGER,
    identificacion_tipoDte VARCHAR(2)
);

CREATE TABLE correos_dte (
    id_correo INTEGER NOT NULL PRIMARY KEY,
    id_venta INTEGER NOT NULL,
    correo VARCHAR(200) NOT NULL,
    fecha_hora VARCHAR(19) NOT NULL
);

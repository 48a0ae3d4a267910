-- Seed data for the stub service: loaded into a fresh database on every start.
INSERT INTO sucursales (id_sucursal, nombre_sucursal, activa) VALUES (1, 'Sucursal Centro', 1);
INSERT INTO sucursales (id_sucursal, nombre_sucursal, activa) VALUES (2, 'Sucursal Norte', 0);
INSERT INTO puntos_venta (id_punto, id_sucursal, nombre_punto) VALUES (1, 1, 'Caja 1');
INSERT INTO puntos_venta (id_punto, id_sucursal, nombre_punto) VALUES (2, 1, 'Caja 2');
INSERT INTO puntos_venta (id_punto, id_sucursal, nombre_punto) VALUES (3, 2, 'Caja Norte');
INSERT INTO bodegas (id_bodega, id_sucursal, nombre_bodega) VALUES (1, 1, 'Bodega Central');
INSERT INTO clientes (id_cliente, nombre_cliente, dui, nit, giro, direccion, telefonos, correo, saldo, empleado, es_key, carnet)
    VALUES (0, 'VARIOS', '', '', '', '', '', '', 0, 'N', 'N', NULL);
INSERT INTO clientes (id_cliente, nombre_cliente, dui, nit, giro, direccion, telefonos, correo, saldo, empleado, es_key, carnet)
    VALUES (1, 'Juan Perez', '01234567-8', '0614-010190-101-1', 'Comercio', 'Colonia Escalon, San Salvador', '2222-1111', 'juan.perez@example.com', 0, 'N', 'N', NULL);
INSERT INTO clientes (id_cliente, nombre_cliente, dui, nit, giro, direccion, telefonos, correo, saldo, empleado, es_key, carnet)
    VALUES (2, 'Maria Lopez', '02345678-9', '0614-020290-102-2', 'Empleada', 'Santa Tecla', '2222-2222', 'maria.lopez@example.com', 25.00, 'S', 'N', 'EMP-002');
INSERT INTO clientes (id_cliente, nombre_cliente, dui, nit, giro, direccion, telefonos, correo, saldo, empleado, es_key, carnet)
    VALUES (3, 'Distribuidora Key', '03456789-0', '0614-030390-103-3', 'Distribucion', 'Soyapango', '2222-3333', 'compras@key.example.com', 0, 'N', 'S', NULL);

INSERT INTO tipo_usuario (id, tipo, baja) VALUES (1, 'Administrador', 0), (2, 'Gerente Tecnico', 0), (3, 'Inspector', 0);
-- Primer Administrador: usuario admin, contraseña Ralmerel2026 (SHA1, como la compara el login).
INSERT INTO usuario (nombre, nom_usuario, email, password, id_tipo, baja)
VALUES ('Administrador', 'admin', 'admin@localhost', '732621d38907b1ab4ebaf279d3b5792dde98618c', 1, 0);

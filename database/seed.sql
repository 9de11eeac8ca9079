INSERT INTO tipo_usuario (id, tipo, baja) VALUES (1, 'Administrador', 0), (2, 'Gerente Tecnico', 0), (3, 'Inspector', 0);
-- Primer Administrador: usuario admin, contraseña Ralmerel2026 (SHA1, como la compara el login).
INSERT INTO usuario (nombre, nom_usuario, email, password, id_tipo, baja)
VALUES ('Administrador', 'admin', 'admin@localhost', '732621d38907b1ab4ebaf279d3b5792dde98618c', 1, 0);
-- Estados de México con su clave c_Estado del SAT.
INSERT INTO cestado (c_Estado, estado) VALUES ('AGU', 'Aguascalientes'), ('BCN', 'Baja California'), ('BCS', 'Baja California Sur'), ('CAM', 'Campeche'),
('CHP', 'Chiapas'), ('CHH', 'Chihuahua'), ('CMX', 'Ciudad de México'), ('COA', 'Coahuila de Zaragoza'), ('COL', 'Colima'), ('DUR', 'Durango'),
('GUA', 'Guanajuato'), ('GRO', 'Guerrero'), ('HID', 'Hidalgo'), ('JAL', 'Jalisco'), ('MEX', 'Estado de México'), ('MIC', 'Michoacán de Ocampo'),
('MOR', 'Morelos'), ('NAY', 'Nayarit'), ('NLE', 'Nuevo León'), ('OAX', 'Oaxaca'), ('PUE', 'Puebla'), ('QUE', 'Querétaro'), ('ROO', 'Quintana Roo'),
('SLP', 'San Luis Potosí'), ('SIN', 'Sinaloa'), ('SON', 'Sonora'), ('TAB', 'Tabasco'), ('TAM', 'Tamaulipas'), ('TLA', 'Tlaxcala'),
('VER', 'Veracruz de Ignacio de la Llave'), ('YUC', 'Yucatán'), ('ZAC', 'Zacatecas');

ALTER DATABASE CHARACTER SET utf8mb3;


CREATE TABLE `bita_cbita_preg_IT_MTO` (
    `id` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `id_bitacora` int NOT NULL,
    `pregunta` varchar(450) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    CONSTRAINT `PK_bita_cbita_preg_IT_MTO` PRIMARY KEY (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_cbitacoras` (
    `id` int NOT NULL,
    `clave_bita` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `nom_bita` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `clasificacion` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NULL DEFAULT '0',
    CONSTRAINT `PK_bita_cbitacoras` PRIMARY KEY (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `cequipo_clasificacion` (
    `id` int NOT NULL,
    `descripcion` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NOT NULL,
    CONSTRAINT `PK_cequipo_clasificacion` PRIMARY KEY (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `cestado` (
    `id` int NOT NULL AUTO_INCREMENT,
    `c_Estado` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `estado` varchar(200) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    CONSTRAINT `PK_cestado` PRIMARY KEY (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `cliente` (
    `rfc` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `id` int NOT NULL AUTO_INCREMENT,
    `razon_social` varchar(300) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `alias` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `calle` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `cp_fiscal` varchar(10) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `municipio` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `localidad` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `estado` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `telefono` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `moral` tinyint(1) NOT NULL,
    `rfc_representante` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `nombre_representante` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NULL DEFAULT '0',
    `email` varchar(200) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `fecha_creacion_cliente` timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP,
    `c_Estado` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `num_int` varchar(45) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `num_ext` varchar(45) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `colonia` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    KEY `idx_cliente_id` (`id`),
    CONSTRAINT `PRIMARY` PRIMARY KEY (`rfc`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `clista_a_preguntas` (
    `id` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `id_view` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL DEFAULT '""',
    `pregunta` varchar(1000) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `isVisible` tinyint(1) NULL DEFAULT '1',
    `seccion` int NULL,
    `id_name` varchar(45) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    CONSTRAINT `PK_clista_a_preguntas` PRIMARY KEY (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `clista_b_preguntas` (
    `id` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `id_view` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL DEFAULT '',
    `pregunta` varchar(1000) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `isVisible` tinyint(1) NULL DEFAULT '1',
    `seccion` int NULL,
    `id_name` varchar(45) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `tipo_titulo` int NULL,
    CONSTRAINT `PK_clista_b_preguntas` PRIMARY KEY (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `clista_c_preguntas` (
    `id` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `id_view` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL DEFAULT '',
    `pregunta` varchar(1000) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `isVisible` tinyint(1) NULL DEFAULT '1',
    `seccion` int NULL,
    `id_name` varchar(45) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `tipo_titulo` int NULL,
    CONSTRAINT `PK_clista_c_preguntas` PRIMARY KEY (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `cnormatividad` (
    `id` int NOT NULL AUTO_INCREMENT,
    `normatividad` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NULL DEFAULT '0',
    CONSTRAINT `PK_cnormatividad` PRIMARY KEY (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `empresa` (
    `id` int NOT NULL AUTO_INCREMENT,
    `rfc` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `razon_social` varchar(300) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `domicilio` varchar(255) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `cp_fiscal` int NULL,
    `municipio` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `localidad` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `estado` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `rfc_representante` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `nombre_representante` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NULL DEFAULT '0',
    `email` varchar(200) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `num_acreditacion` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `host` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `clave` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `puerto` int NULL,
    `from` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    CONSTRAINT `PK_empresa` PRIMARY KEY (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `inspector` (
    `credencial` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `id` int NOT NULL AUTO_INCREMENT,
    `rfc` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `nombre` varchar(200) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NOT NULL,
    KEY `idx_inspector_id` (`id`),
    CONSTRAINT `PRIMARY` PRIMARY KEY (`credencial`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `tipo_usuario` (
    `id` int NOT NULL,
    `tipo` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NOT NULL,
    CONSTRAINT `PK_tipo_usuario` PRIMARY KEY (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `vendedor` (
    `id` int NOT NULL AUTO_INCREMENT,
    `nombre` varchar(200) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `alias` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NOT NULL,
    CONSTRAINT `PK_vendedor` PRIMARY KEY (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `cequipo_tipo` (
    `id` int NOT NULL,
    `descripcion` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NOT NULL,
    `id_clasificacion` int NOT NULL,
    CONSTRAINT `PK_cequipo_tipo` PRIMARY KEY (`id`),
    CONSTRAINT `fk__cequipotipo_idclasificacion` FOREIGN KEY (`id_clasificacion`) REFERENCES `cequipo_clasificacion` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `crequerimientos` (
    `id` int NOT NULL AUTO_INCREMENT,
    `requerimiento` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `id_clasificacion` int NOT NULL,
    `baja` tinyint(1) NULL DEFAULT '0',
    CONSTRAINT `PK_crequerimientos` PRIMARY KEY (`id`),
    CONSTRAINT `crequerimientos_ibfk_1` FOREIGN KEY (`id_clasificacion`) REFERENCES `cequipo_clasificacion` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `estacion` (
    `id` int NOT NULL AUTO_INCREMENT,
    `codigo_interno` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `rfc_cliente` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `lacre` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `nombre_estacion` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `codigo_estacion` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `tipo_instalacion` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `calle` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `localidad` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `municipio` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `estado` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `cp` varchar(10) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `telefono` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `email` varchar(200) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `persona_contacto` varchar(60) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NOT NULL,
    `status` varchar(45) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `num_int` varchar(45) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `num_ext` varchar(45) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `colonia` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `email_cuenta` varchar(200) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `clave` varchar(255) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `codigo_verificacion` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `salt` varchar(255) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `isActivate` tinyint(1) NULL DEFAULT '0',
    `fecha_creacion` timestamp NULL,
    `fecha_modificacion` timestamp NULL,
    `usuario_modificacion` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `estado_string` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `ultima_sesion_bitacora` timestamp NULL,
    `logo` blob NULL,
    `email_notificacion` varchar(254) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    CONSTRAINT `PK_estacion` PRIMARY KEY (`id`),
    CONSTRAINT `fk_rfc_cliente` FOREIGN KEY (`rfc_cliente`) REFERENCES `cliente` (`rfc`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `revision` (
    `id` int NOT NULL AUTO_INCREMENT,
    `num_revision` int NOT NULL,
    `vigor` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NULL,
    `id_empresa` int NOT NULL,
    `fecha_creacion` datetime NULL,
    `doc` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    CONSTRAINT `PK_revision` PRIMARY KEY (`id`),
    CONSTRAINT `fk_revicion_id_empresa` FOREIGN KEY (`id_empresa`) REFERENCES `empresa` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `usuario` (
    `id` int NOT NULL AUTO_INCREMENT,
    `nombre` varchar(200) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `nom_usuario` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `email` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `password` varchar(300) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `id_tipo` int NOT NULL,
    `baja` tinyint(1) NULL DEFAULT '0',
    `codigo` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    CONSTRAINT `PK_usuario` PRIMARY KEY (`id`),
    CONSTRAINT `fk_usuario_tipo` FOREIGN KEY (`id_tipo`) REFERENCES `tipo_usuario` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `cequipo` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_tipo` int NOT NULL,
    `descripcion` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `marca` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `modelo` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `nserie` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `capacidad` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `producto_manejado` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `version_interfas` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NULL DEFAULT '0',
    `identificador` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    CONSTRAINT `PK_cequipo` PRIMARY KEY (`id`),
    CONSTRAINT `fk_cequipo_idtipo` FOREIGN KEY (`id_tipo`) REFERENCES `cequipo_tipo` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_actualiza_precio` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_estacion` int NOT NULL,
    `id_bitacora` int NOT NULL,
    `folio` int NULL,
    `fecha_creacion` timestamp NOT NULL,
    `modificacion` timestamp NULL,
    CONSTRAINT `PK_bita_actualiza_precio` PRIMARY KEY (`id`),
    CONSTRAINT `bita_actualiza_precio_ibfk_1` FOREIGN KEY (`id_estacion`) REFERENCES `estacion` (`id`),
    CONSTRAINT `bita_actualiza_precio_ibfk_2` FOREIGN KEY (`id_bitacora`) REFERENCES `bita_cbitacoras` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_bitacora_reg_IT_MTO` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_estacion` int NOT NULL,
    `id_bitacora` int NOT NULL,
    `folio` int NULL,
    `fecha_creacion` timestamp NOT NULL,
    `fecha_operacion` timestamp NULL,
    `hora_inicio` time NULL,
    `hora_fin` time NULL,
    `realizado_por` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `firma_realiza` blob NULL,
    `supervisado_por` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `firma_supervisa` blob NULL,
    CONSTRAINT `PK_bita_bitacora_reg_IT_MTO` PRIMARY KEY (`id`),
    CONSTRAINT `bita_bitacora_reg_IT_MTO_ibfk_1` FOREIGN KEY (`id_estacion`) REFERENCES `estacion` (`id`),
    CONSTRAINT `bita_bitacora_reg_IT_MTO_ibfk_2` FOREIGN KEY (`id_bitacora`) REFERENCES `bita_cbitacoras` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_cfirmaAutorizada` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_estacion` int NULL,
    `id_bitacora` int NULL,
    `clasificacion` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `nombre` varchar(300) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `firma` blob NULL,
    `baja` tinyint(1) NULL,
    CONSTRAINT `PK_bita_cfirmaAutorizada` PRIMARY KEY (`id`),
    CONSTRAINT `bita_cfirmaAutorizada_ibfk_1` FOREIGN KEY (`id_estacion`) REFERENCES `estacion` (`id`),
    CONSTRAINT `bita_cfirmaAutorizada_ibfk_2` FOREIGN KEY (`id_bitacora`) REFERENCES `bita_cbitacoras` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_cproducto` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_estacion` int NOT NULL,
    `producto` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NULL DEFAULT '0',
    CONSTRAINT `PK_bita_cproducto` PRIMARY KEY (`id`),
    CONSTRAINT `fk_producto_estacion` FOREIGN KEY (`id_estacion`) REFERENCES `estacion` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_ctecnicos` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_estacion` int NULL,
    `id_bitacora` int NULL,
    `clasificacion` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `nombre` varchar(300) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `telefono` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NULL,
    CONSTRAINT `PK_bita_ctecnicos` PRIMARY KEY (`id`),
    CONSTRAINT `bita_ctecnicos_ibfk_1` FOREIGN KEY (`id_estacion`) REFERENCES `estacion` (`id`),
    CONSTRAINT `bita_ctecnicos_ibfk_2` FOREIGN KEY (`id_bitacora`) REFERENCES `bita_cbitacoras` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_dispensario` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_estacion` int NOT NULL,
    `id_bitacora` int NOT NULL,
    `folio` int NULL,
    `fecha_creacion` timestamp NOT NULL,
    `fecha_operacion` timestamp NULL,
    `modificacion` timestamp NULL,
    `descripcion_act` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `nombre_realiza` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `firma_realiza` blob NULL,
    `nombre_supervisa` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `firma_supervisa` blob NULL,
    CONSTRAINT `PK_bita_dispensario` PRIMARY KEY (`id`),
    CONSTRAINT `bita_dispensario_ibfk_1` FOREIGN KEY (`id_estacion`) REFERENCES `estacion` (`id`),
    CONSTRAINT `bita_dispensario_ibfk_2` FOREIGN KEY (`id_bitacora`) REFERENCES `bita_cbitacoras` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_recepcion_producto` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_estacion` int NOT NULL,
    `id_bitacora` int NOT NULL,
    `folio` int NULL,
    `fecha_creacion` timestamp NOT NULL,
    `modificacion` timestamp NULL,
    `guantes` tinyint(1) NULL,
    `tierra_fisica` tinyint(1) NULL,
    `extintores` tinyint(1) NULL,
    `calzas` tinyint(1) NULL,
    `biombos` tinyint(1) NULL,
    `num_sello_1` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `num_sello_2` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `nombre_chofer` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `firma_chofer` blob NULL,
    `observaciones` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `firma_autoriza` blob NULL,
    CONSTRAINT `PK_bita_recepcion_producto` PRIMARY KEY (`id`),
    CONSTRAINT `bita_recepcion_producto_ibfk_1` FOREIGN KEY (`id_estacion`) REFERENCES `estacion` (`id`),
    CONSTRAINT `bita_recepcion_producto_ibfk_2` FOREIGN KEY (`id_bitacora`) REFERENCES `bita_cbitacoras` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_reg_limpieza_varias` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_estacion` int NOT NULL,
    `id_bitacora` int NOT NULL,
    `folio` int NOT NULL,
    `fecha_creacion` timestamp NOT NULL,
    `fecha_operacion` timestamp NULL,
    `fecha_final` timestamp NULL,
    `notas` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `supervisado_por` blob NULL,
    `empresa_realiza` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `residuo_recolectado` varchar(200) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `cant_residuo` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `hora_revision` time NULL,
    `firma_encargado` blob NULL,
    `registro_no_programado` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `modificacion` timestamp NULL,
    CONSTRAINT `PK_bita_reg_limpieza_varias` PRIMARY KEY (`id`),
    CONSTRAINT `bita_reg_limpieza_varias_ibfk_1` FOREIGN KEY (`id_estacion`) REFERENCES `estacion` (`id`),
    CONSTRAINT `bita_reg_limpieza_varias_ibfk_2` FOREIGN KEY (`id_bitacora`) REFERENCES `bita_cbitacoras` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_reg_mto` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_estacion` int NOT NULL,
    `id_bitacora` int NOT NULL,
    `fecha_creacion` timestamp NOT NULL,
    `fecha_operacion` datetime NULL,
    `supervisado_por` blob NULL,
    `modificacion` timestamp NULL,
    `notas` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `hora_inicio` time NULL,
    `hora_final` time NULL,
    `desc_actividad` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `nombre_realiza` varchar(200) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `firma_realiza` blob NULL,
    `nombre_supervisa` varchar(200) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `firma_supervisa` blob NULL,
    `folio` int NULL,
    CONSTRAINT `PK_bita_reg_mto` PRIMARY KEY (`id`),
    CONSTRAINT `bita_reg_mto_ibfk_1` FOREIGN KEY (`id_estacion`) REFERENCES `estacion` (`id`),
    CONSTRAINT `bita_reg_mto_ibfk_2` FOREIGN KEY (`id_bitacora`) REFERENCES `bita_cbitacoras` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `equipos_detalle` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_estacion` int NOT NULL,
    `baja` tinyint(1) NULL DEFAULT '0',
    `clave_sat` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `descripcion` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `marca` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `modelo` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `nserie` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `capacidad` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `producto_manejado` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `version_interfaz` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `identificador` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `id_tipo` int NOT NULL,
    CONSTRAINT `PK_equipos_detalle` PRIMARY KEY (`id`),
    CONSTRAINT `equipo_detalle_fk_tipo` FOREIGN KEY (`id_tipo`) REFERENCES `cequipo_tipo` (`id`),
    CONSTRAINT `equipos_detalle_ibfk_1` FOREIGN KEY (`id_estacion`) REFERENCES `estacion` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `solicitud_servicio` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_empresa` int NOT NULL,
    `num_orden_servicio` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `id_estacion` int NOT NULL,
    `clave_inspector` varchar(15) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `fecha_creacion` timestamp NULL,
    `fecha_solicitud` date NOT NULL,
    `nombre_solicitante` varchar(245) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `cancelado` tinyint(1) NOT NULL,
    `id_usuario` int NOT NULL,
    `id_revision` int NOT NULL,
    `fecha_ultima_modificacion` timestamp NULL,
    `usuario_ultima_modificacion` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `id_vendedor` int NULL,
    CONSTRAINT `PK_solicitud_servicio` PRIMARY KEY (`id`),
    CONSTRAINT `fk__solicitud_id_empresa` FOREIGN KEY (`id_empresa`) REFERENCES `empresa` (`id`),
    CONSTRAINT `fk__solicitud_id_estacion` FOREIGN KEY (`id_estacion`) REFERENCES `estacion` (`id`),
    CONSTRAINT `fk__solicitud_id_inspector` FOREIGN KEY (`clave_inspector`) REFERENCES `inspector` (`credencial`),
    CONSTRAINT `fk_solicitud_id_revision` FOREIGN KEY (`id_revision`) REFERENCES `revision` (`id`),
    CONSTRAINT `fk_solicitud_id_usuario` FOREIGN KEY (`id_usuario`) REFERENCES `usuario` (`id`),
    CONSTRAINT `fk_solicitud_id_vendedor` FOREIGN KEY (`id_vendedor`) REFERENCES `vendedor` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_actualiza_precio_detalle` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_act_precio` int NOT NULL,
    `numeral` int NULL,
    `folio_cre` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `fecha_act` timestamp NULL,
    `precio_regular` decimal(8,2) NULL,
    `precio_prem` decimal(8,2) NULL,
    `precio_diesel` decimal(8,2) NULL,
    `firma_autoriza` blob NULL,
    CONSTRAINT `PK_bita_actualiza_precio_detalle` PRIMARY KEY (`id`),
    CONSTRAINT `bita_actualiza_precio_detalle_ibfk_1` FOREIGN KEY (`id_act_precio`) REFERENCES `bita_actualiza_precio` (`id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_resp_IT_MTO` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_bitacora_reg` int NOT NULL,
    `id_pregunta_ITMTO` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `respuesta` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `observacion` varchar(300) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `pregunta_libre` varchar(300) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    CONSTRAINT `PK_bita_resp_IT_MTO` PRIMARY KEY (`id`),
    CONSTRAINT `bita_resp_IT_MTO_ibfk_1` FOREIGN KEY (`id_bitacora_reg`) REFERENCES `bita_bitacora_reg_IT_MTO` (`id`) ON DELETE CASCADE,
    CONSTRAINT `bita_resp_IT_MTO_ibfk_2` FOREIGN KEY (`id_pregunta_ITMTO`) REFERENCES `bita_cbita_preg_IT_MTO` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_dispensario_detalle` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_reg_dispensario` int NOT NULL,
    `num_dispensario` int NULL,
    `posicion_carga` int NULL,
    `hora_inicio` time NULL,
    `hora_final` time NULL,
    CONSTRAINT `PK_bita_dispensario_detalle` PRIMARY KEY (`id`),
    CONSTRAINT `bita_dispensario_detalle_ibfk_1` FOREIGN KEY (`id_reg_dispensario`) REFERENCES `bita_dispensario` (`id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_recepcion_producto_detalle` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_recepcion` int NOT NULL,
    `id_producto` int NOT NULL,
    `litros` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `fac_rem` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `hora_inicio` time NULL,
    `hora_fin` time NULL,
    CONSTRAINT `PK_bita_recepcion_producto_detalle` PRIMARY KEY (`id`),
    CONSTRAINT `bita_recepcion_producto_detalle_ibfk_1` FOREIGN KEY (`id_recepcion`) REFERENCES `bita_recepcion_producto` (`id`) ON DELETE CASCADE,
    CONSTRAINT `bita_recepcion_producto_detalle_ibfk_2` FOREIGN KEY (`id_producto`) REFERENCES `bita_cproducto` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_dias_limpieza` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_reg_limpieza` int NOT NULL,
    `day_name` varchar(15) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `fecha` date NOT NULL,
    `hora_revision` time NULL,
    `supervisado` blob NULL,
    CONSTRAINT `PK_bita_dias_limpieza` PRIMARY KEY (`id`),
    CONSTRAINT `bita_dias_limpieza_ibfk_1` FOREIGN KEY (`id_reg_limpieza`) REFERENCES `bita_reg_limpieza_varias` (`id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_cpreg_mto_preventivo` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_reg_mto` int NOT NULL,
    `guante` tinyint(1) NULL DEFAULT '0',
    `chaleco` tinyint(1) NULL DEFAULT '0',
    `casco` tinyint(1) NULL DEFAULT '0',
    `extintor` tinyint(1) NULL DEFAULT '0',
    `arnes` tinyint(1) NULL DEFAULT '0',
    `biombos` tinyint(1) NULL DEFAULT '0',
    `lentes` tinyint(1) NULL DEFAULT '0',
    `otro` varchar(255) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    CONSTRAINT `PK_bita_cpreg_mto_preventivo` PRIMARY KEY (`id`),
    CONSTRAINT `bita_cpreg_mto_preventivo_ibfk_1` FOREIGN KEY (`id_reg_mto`) REFERENCES `bita_reg_mto` (`id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_resul_herme` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_reg_mto` int NOT NULL,
    `fecha_creacion` timestamp NOT NULL,
    `fecha_operacion` timestamp NULL,
    `empresa_realiza` varchar(255) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `tecnico_realiza` varchar(255) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `acre_ema` varchar(255) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `informe` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `hora_inicio` time NULL,
    `hora_final` time NULL,
    `firma_responsable` blob NULL,
    CONSTRAINT `PK_bita_resul_herme` PRIMARY KEY (`id`),
    CONSTRAINT `bita_resul_herme_ibfk_1` FOREIGN KEY (`id_reg_mto`) REFERENCES `bita_reg_mto` (`id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_resul_linea` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_reg_mto` int NOT NULL,
    `fecha_creacion` timestamp NOT NULL,
    `fecha_operacion` timestamp NULL,
    `num_linea` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `producto` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `perdida` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `resultado` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    CONSTRAINT `PK_bita_resul_linea` PRIMARY KEY (`id`),
    CONSTRAINT `bita_resul_linea_ibfk_1` FOREIGN KEY (`id_reg_mto`) REFERENCES `bita_reg_mto` (`id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_resul_tanque` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_reg_mto` int NOT NULL,
    `fecha_creacion` timestamp NOT NULL,
    `fecha_operacion` timestamp NULL,
    `num_tanque` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `producto` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `capacidad` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `resultado` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `pared_tanque` varchar(250) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    CONSTRAINT `PK_bita_resul_tanque` PRIMARY KEY (`id`),
    CONSTRAINT `bita_resul_tanque_ibfk_1` FOREIGN KEY (`id_reg_mto`) REFERENCES `bita_reg_mto` (`id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `acta_recepcion` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_empresa` int NOT NULL,
    `id_solicitud` int NOT NULL,
    `fecha_creacion` datetime NOT NULL,
    `fecha_acta` date NOT NULL,
    `inspector_medicion` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `inspector_informaticos` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `aceptacion_terminos` tinyint(1) NULL,
    `cancelado` tinyint(1) NULL DEFAULT '0',
    `fecha_ultima_modificacion` timestamp NULL,
    `usuario_ultima_modificacion` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `status` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `id_revision` int NULL,
    CONSTRAINT `PK_acta_recepcion` PRIMARY KEY (`id`),
    CONSTRAINT `acta_recepcion_fk_rev` FOREIGN KEY (`id_revision`) REFERENCES `revision` (`id`),
    CONSTRAINT `acta_recepcion_ibfk_1` FOREIGN KEY (`id_empresa`) REFERENCES `empresa` (`id`),
    CONSTRAINT `acta_recepcion_ibfk_2` FOREIGN KEY (`id_solicitud`) REFERENCES `solicitud_servicio` (`id`),
    CONSTRAINT `acta_recepcion_ibfk_4` FOREIGN KEY (`inspector_medicion`) REFERENCES `inspector` (`credencial`),
    CONSTRAINT `acta_recepcion_ibfk_5` FOREIGN KEY (`inspector_informaticos`) REFERENCES `inspector` (`credencial`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `certificado` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_empresa` int NOT NULL,
    `id_solicitud` int NOT NULL,
    `folio_certificado` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `fecha_emision` date NOT NULL,
    `fecha_ultima_verifi` datetime NULL,
    `resultado_ultima_verifi` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `resultado_certificado_H` tinyint(1) NULL,
    `info_adicional` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `cancelado` tinyint(1) NULL DEFAULT '0',
    `status` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `fecha_modificacion` datetime NULL,
    `usuario_modificacion` varchar(200) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `id_revision` int NULL,
    CONSTRAINT `PK_certificado` PRIMARY KEY (`id`),
    CONSTRAINT `certificado_fk_rev` FOREIGN KEY (`id_revision`) REFERENCES `revision` (`id`),
    CONSTRAINT `certificado_ibfk_1` FOREIGN KEY (`id_empresa`) REFERENCES `empresa` (`id`),
    CONSTRAINT `certificado_ibfk_2` FOREIGN KEY (`id_solicitud`) REFERENCES `solicitud_servicio` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `contrato_servicio` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_empresa` int NOT NULL,
    `id_solicitud` int NOT NULL,
    `fecha_creacion` datetime NOT NULL,
    `fecha_contrato` date NOT NULL,
    `cancelado` tinyint(1) NULL DEFAULT '0',
    `fecha_ultima_modificacion` timestamp NULL,
    `usuario_ultima_modificacion` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `status` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `id_revision` int NULL,
    CONSTRAINT `PK_contrato_servicio` PRIMARY KEY (`id`),
    CONSTRAINT `contrato_servicio_fk_rev` FOREIGN KEY (`id_revision`) REFERENCES `revision` (`id`),
    CONSTRAINT `contrato_servicio_ibfk_1` FOREIGN KEY (`id_empresa`) REFERENCES `empresa` (`id`),
    CONSTRAINT `contrato_servicio_ibfk_2` FOREIGN KEY (`id_solicitud`) REFERENCES `solicitud_servicio` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `listas_inspeccion` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_empresa` int NOT NULL,
    `id_solicitud` int NOT NULL,
    `tipo_lista` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `fecha_creacion` datetime NOT NULL,
    `fecha_recopila` datetime NULL,
    `fecha_eval_sitio` datetime NULL,
    `cancelado` tinyint(1) NULL DEFAULT '0',
    `fecha_ultima_modificacion` timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP(),
    `usuario_ultima_modificacion` varchar(100) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `inspector_medicion` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `inspector_informaticos` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `observaciones_generales` varchar(300) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `status` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `persona_atiende` varchar(150) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `finalizada` tinyint(1) NULL DEFAULT '0',
    `id_revision` int NULL,
    CONSTRAINT `PK_listas_inspeccion` PRIMARY KEY (`id`),
    CONSTRAINT `listas_inspeccion_fk-rev` FOREIGN KEY (`id_revision`) REFERENCES `revision` (`id`),
    CONSTRAINT `listas_inspeccion_ibfk_1` FOREIGN KEY (`id_empresa`) REFERENCES `empresa` (`id`),
    CONSTRAINT `listas_inspeccion_ibfk_2` FOREIGN KEY (`id_solicitud`) REFERENCES `solicitud_servicio` (`id`),
    CONSTRAINT `listas_inspeccion_ibfk_4` FOREIGN KEY (`inspector_medicion`) REFERENCES `inspector` (`credencial`),
    CONSTRAINT `listas_inspeccion_ibfk_5` FOREIGN KEY (`inspector_informaticos`) REFERENCES `inspector` (`credencial`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `bita_resp_lim_diario` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_dia` int NOT NULL,
    `id_pregunta` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
    `respuesta` tinyint(1) NOT NULL,
    CONSTRAINT `PK_bita_resp_lim_diario` PRIMARY KEY (`id`),
    CONSTRAINT `bita_resp_lim_diario_ibfk_1` FOREIGN KEY (`id_dia`) REFERENCES `bita_dias_limpieza` (`id`) ON DELETE CASCADE,
    CONSTRAINT `bita_resp_lim_diario_ibfk_2` FOREIGN KEY (`id_pregunta`) REFERENCES `bita_cbita_preg_IT_MTO` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `cumplimiento_certificado` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_certificado` int NOT NULL,
    `id_requerimiento` int NOT NULL,
    `opinion` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `detalle` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NULL DEFAULT '0',
    CONSTRAINT `PK_cumplimiento_certificado` PRIMARY KEY (`id`),
    CONSTRAINT `cumplimiento_certificado_ibfk_1` FOREIGN KEY (`id_certificado`) REFERENCES `certificado` (`id`) ON DELETE CASCADE,
    CONSTRAINT `cumplimiento_certificado_ibfk_2` FOREIGN KEY (`id_requerimiento`) REFERENCES `crequerimientos` (`id`)
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `equipo_prog_certificado` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_certificado` int NOT NULL,
    `descripcion_equipo` varchar(500) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NULL DEFAULT '0',
    CONSTRAINT `PK_equipo_prog_certificado` PRIMARY KEY (`id`),
    CONSTRAINT `equipo_prog_certificado_ibfk_1` FOREIGN KEY (`id_certificado`) REFERENCES `certificado` (`id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `normatividad_certificado` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_certificado` int NOT NULL,
    `normativa` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NULL DEFAULT '0',
    CONSTRAINT `PK_normatividad_certificado` PRIMARY KEY (`id`),
    CONSTRAINT `normatividad_certificado_ibfk_1` FOREIGN KEY (`id_certificado`) REFERENCES `certificado` (`id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `provedores_certificado` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_certificado` int NOT NULL,
    `rfc` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `razon_social` varchar(300) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `baja` tinyint(1) NULL DEFAULT '0',
    CONSTRAINT `PK_provedores_certificado` PRIMARY KEY (`id`),
    CONSTRAINT `provedores_certificado_ibfk_1` FOREIGN KEY (`id_certificado`) REFERENCES `certificado` (`id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `lista_a_respuestas` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_pregunta_a` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `respuesta` int NOT NULL,
    `descripcion` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `id_lista_inspeccion` int NOT NULL,
    CONSTRAINT `PK_lista_a_respuestas` PRIMARY KEY (`id`),
    CONSTRAINT `lista_a_respuestas_ibfk_1` FOREIGN KEY (`id_pregunta_a`) REFERENCES `clista_a_preguntas` (`id`),
    CONSTRAINT `lista_a_respuestas_ibfk_2` FOREIGN KEY (`id_lista_inspeccion`) REFERENCES `listas_inspeccion` (`id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `lista_b_respuestas` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_pregunta_b` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `respuesta` int NOT NULL,
    `descripcion` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `documentos` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `id_lista_inspeccion` int NOT NULL,
    CONSTRAINT `PK_lista_b_respuestas` PRIMARY KEY (`id`),
    CONSTRAINT `lista_b_respuestas_ibfk_1` FOREIGN KEY (`id_pregunta_b`) REFERENCES `clista_b_preguntas` (`id`),
    CONSTRAINT `lista_b_respuestas_ibfk_2` FOREIGN KEY (`id_lista_inspeccion`) REFERENCES `listas_inspeccion` (`id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE TABLE `lista_c_respuestas` (
    `id` int NOT NULL AUTO_INCREMENT,
    `id_pregunta_c` varchar(20) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `respuesta` int NOT NULL,
    `descripcion` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `documentos` text CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NULL,
    `id_lista_inspeccion` int NOT NULL,
    CONSTRAINT `PK_lista_c_respuestas` PRIMARY KEY (`id`),
    CONSTRAINT `lista_c_respuestas_ibfk_1` FOREIGN KEY (`id_pregunta_c`) REFERENCES `clista_c_preguntas` (`id`),
    CONSTRAINT `lista_c_respuestas_ibfk_2` FOREIGN KEY (`id_lista_inspeccion`) REFERENCES `listas_inspeccion` (`id`) ON DELETE CASCADE
) CHARACTER SET=utf8mb3 COLLATE=utf8mb3_general_ci;


CREATE INDEX `acta_recepcion_fk_rev_idx` ON `acta_recepcion` (`id_revision`);


CREATE INDEX `id_empresa` ON `acta_recepcion` (`id_empresa`);


CREATE INDEX `id_solicitud` ON `acta_recepcion` (`id_solicitud`);


CREATE INDEX `idx_acta_id` ON `acta_recepcion` (`id`);


CREATE INDEX `inspector_informaticos` ON `acta_recepcion` (`inspector_informaticos`);


CREATE INDEX `inspector_medicion` ON `acta_recepcion` (`inspector_medicion`);


CREATE INDEX `id_bitacora` ON `bita_actualiza_precio` (`id_bitacora`);


CREATE INDEX `id_estacion` ON `bita_actualiza_precio` (`id_estacion`);


CREATE INDEX `idx_actualiza_id` ON `bita_actualiza_precio` (`id`);


CREATE INDEX `bita_actualiza_precio_detalle_ibfk_1` ON `bita_actualiza_precio_detalle` (`id_act_precio`);


CREATE INDEX `idx_actualiza_detalle_id` ON `bita_actualiza_precio_detalle` (`id`);


CREATE INDEX `id_bitacora1` ON `bita_bitacora_reg_IT_MTO` (`id_bitacora`);


CREATE INDEX `idx_bitacora_IT_MTO_cuenta_folio` ON `bita_bitacora_reg_IT_MTO` (`id_estacion`, `id_bitacora`, `folio`);


CREATE INDEX `idx_bitacora_IT_MTO_id` ON `bita_bitacora_reg_IT_MTO` (`id`);


CREATE UNIQUE INDEX `id` ON `bita_cbita_preg_IT_MTO` (`id`);


CREATE UNIQUE INDEX `clave_bita` ON `bita_cbitacoras` (`clave_bita`);


CREATE UNIQUE INDEX `id1` ON `bita_cbitacoras` (`id`);


CREATE INDEX `id_bitacora2` ON `bita_cfirmaAutorizada` (`id_bitacora`);


CREATE INDEX `id_estacion1` ON `bita_cfirmaAutorizada` (`id_estacion`);


CREATE INDEX `idx_firmaAut_id` ON `bita_cfirmaAutorizada` (`id`);


CREATE INDEX `id_reg_mto` ON `bita_cpreg_mto_preventivo` (`id_reg_mto`);


CREATE INDEX `idx_preg_preven_id` ON `bita_cpreg_mto_preventivo` (`id`);


CREATE INDEX `fk_producto_estacion_idx` ON `bita_cproducto` (`id_estacion`);


CREATE INDEX `idx_cproducto_id` ON `bita_cproducto` (`id`);


CREATE INDEX `id_bitacora3` ON `bita_ctecnicos` (`id_bitacora`);


CREATE INDEX `id_estacion2` ON `bita_ctecnicos` (`id_estacion`);


CREATE INDEX `idx_tecnicoResi_id` ON `bita_ctecnicos` (`id`);


CREATE INDEX `id_reg_limpieza` ON `bita_dias_limpieza` (`id_reg_limpieza`);


CREATE INDEX `idx_dias_limpieza_id` ON `bita_dias_limpieza` (`id`);


CREATE INDEX `id_bitacora4` ON `bita_dispensario` (`id_bitacora`);


CREATE INDEX `id_estacion3` ON `bita_dispensario` (`id_estacion`);


CREATE INDEX `idx_dispensario_id` ON `bita_dispensario` (`id`);


CREATE INDEX `bita_dispensario_detalle_ibfk_1` ON `bita_dispensario_detalle` (`id_reg_dispensario`);


CREATE INDEX `idx_dispensario_detalle_id` ON `bita_dispensario_detalle` (`id`);


CREATE INDEX `id_bitacora5` ON `bita_recepcion_producto` (`id_bitacora`);


CREATE INDEX `id_estacion4` ON `bita_recepcion_producto` (`id_estacion`);


CREATE INDEX `idx_recepcion_id` ON `bita_recepcion_producto` (`id`);


CREATE INDEX `bita_recepcion_producto_detalle_ibfk_1` ON `bita_recepcion_producto_detalle` (`id_recepcion`);


CREATE INDEX `id_producto` ON `bita_recepcion_producto_detalle` (`id_producto`);


CREATE INDEX `idx_recepcion_detalle_id` ON `bita_recepcion_producto_detalle` (`id`);


CREATE INDEX `id_bitacora6` ON `bita_reg_limpieza_varias` (`id_bitacora`);


CREATE INDEX `id_estacion5` ON `bita_reg_limpieza_varias` (`id_estacion`);


CREATE INDEX `idx_limpieza_id` ON `bita_reg_limpieza_varias` (`id`);


CREATE INDEX `id_bitacora7` ON `bita_reg_mto` (`id_bitacora`);


CREATE INDEX `id_estacion6` ON `bita_reg_mto` (`id_estacion`);


CREATE INDEX `idx_regmto_id` ON `bita_reg_mto` (`id`);


CREATE INDEX `bita_resp_IT_MTO_ibfk_1` ON `bita_resp_IT_MTO` (`id_bitacora_reg`);


CREATE INDEX `id_pregunta_ITMTO` ON `bita_resp_IT_MTO` (`id_pregunta_ITMTO`);


CREATE INDEX `idx_resp_IT_MTO_id` ON `bita_resp_IT_MTO` (`id`);


CREATE INDEX `bita_resp_lim_diario_ibfk_1` ON `bita_resp_lim_diario` (`id_dia`);


CREATE INDEX `id_pregunta` ON `bita_resp_lim_diario` (`id_pregunta`);


CREATE INDEX `idx_resp_lim_id` ON `bita_resp_lim_diario` (`id`);


CREATE INDEX `id_reg_mto1` ON `bita_resul_herme` (`id_reg_mto`);


CREATE INDEX `idx_resul_herme_id` ON `bita_resul_herme` (`id`);


CREATE INDEX `id_reg_mto2` ON `bita_resul_linea` (`id_reg_mto`);


CREATE INDEX `idx_resul_linea_id` ON `bita_resul_linea` (`id`);


CREATE INDEX `id_reg_mto3` ON `bita_resul_tanque` (`id_reg_mto`);


CREATE INDEX `idx_resul_tanque_id` ON `bita_resul_tanque` (`id`);


CREATE INDEX `fk_cequipo_idtipo` ON `cequipo` (`id_tipo`);


CREATE INDEX `idx_equipo_id` ON `cequipo` (`id`);


CREATE INDEX `idx_equipo_marca` ON `cequipo` (`marca`, `descripcion`);


CREATE INDEX `fk__cequipotipo_idclasificacion` ON `cequipo_tipo` (`id_clasificacion`);


CREATE INDEX `idx_tipo_id` ON `cequipo_tipo` (`id`);


CREATE INDEX `certificado_fk_rev_idx` ON `certificado` (`id_revision`);


CREATE UNIQUE INDEX `folio_certificado_UNIQUE` ON `certificado` (`folio_certificado`);


CREATE INDEX `id_empresa1` ON `certificado` (`id_empresa`);


CREATE INDEX `id_solicitud1` ON `certificado` (`id_solicitud`);


CREATE INDEX `idx_certificado_id` ON `certificado` (`id`);


CREATE INDEX `idx_cestado_id` ON `cestado` (`c_Estado`);


CREATE INDEX `idx_cliente_email` ON `cliente` (`email`);




CREATE UNIQUE INDEX `idx_cliente_rfc` ON `cliente` (`rfc`);


CREATE UNIQUE INDEX `id_name_UNIQUE` ON `clista_a_preguntas` (`id_name`);


CREATE INDEX `idx_clista_a_id` ON `clista_a_preguntas` (`id`);


CREATE INDEX `idx_clista_b_id` ON `clista_b_preguntas` (`id`);


CREATE INDEX `idx_clista_c_id` ON `clista_c_preguntas` (`id`);


CREATE INDEX `idx_cnormatividad_id` ON `cnormatividad` (`id`);


CREATE INDEX `contrato_servicio_fk_rev_idx` ON `contrato_servicio` (`id_revision`);


CREATE INDEX `contrato_servicio_ibfk_1` ON `contrato_servicio` (`id_empresa`);


CREATE INDEX `contrato_servicio_ibfk_2` ON `contrato_servicio` (`id_solicitud`);


CREATE INDEX `idx_contrato_id` ON `contrato_servicio` (`id`);


CREATE INDEX `id_clasificacion` ON `crequerimientos` (`id_clasificacion`);


CREATE INDEX `idx_crequerimiento_id` ON `crequerimientos` (`id`);


CREATE INDEX `cumplimiento_certificado_ibfk_1` ON `cumplimiento_certificado` (`id_certificado`);


CREATE INDEX `id_requerimiento` ON `cumplimiento_certificado` (`id_requerimiento`);


CREATE INDEX `idx_cumplimiento_id` ON `cumplimiento_certificado` (`id`);


CREATE INDEX `idx_empresa_id` ON `empresa` (`id`);


CREATE UNIQUE INDEX `rfc` ON `empresa` (`rfc`);


CREATE INDEX `equipo_prog_certificado_ibfk_1` ON `equipo_prog_certificado` (`id_certificado`);


CREATE INDEX `idx_equipo_prog_id` ON `equipo_prog_certificado` (`id`);


CREATE INDEX `equipo_detalle_fk_tipo_idx` ON `equipos_detalle` (`id_tipo`);


CREATE INDEX `idx_equipodetalle_id` ON `equipos_detalle` (`id`);


CREATE INDEX `idx_equipodetalle_idestacion` ON `equipos_detalle` (`id_estacion`);


CREATE INDEX `idx_estacion_id` ON `estacion` (`id`);


CREATE INDEX `idx_estacion_rfc` ON `estacion` (`rfc_cliente`);




CREATE INDEX `id_lista_inspeccion` ON `lista_a_respuestas` (`id_lista_inspeccion`);


CREATE INDEX `idx_lista_a_id` ON `lista_a_respuestas` (`id`);


CREATE INDEX `lista_a_respuestas_ibfk_1` ON `lista_a_respuestas` (`id_pregunta_a`);


CREATE INDEX `id_lista_inspeccion1` ON `lista_b_respuestas` (`id_lista_inspeccion`);


CREATE INDEX `id_pregunta_b` ON `lista_b_respuestas` (`id_pregunta_b`);


CREATE INDEX `idx_lista_b_id` ON `lista_b_respuestas` (`id`);


CREATE INDEX `id_lista_inspeccion2` ON `lista_c_respuestas` (`id_lista_inspeccion`);


CREATE INDEX `id_pregunta_c` ON `lista_c_respuestas` (`id_pregunta_c`);


CREATE INDEX `idx_lista_c_id` ON `lista_c_respuestas` (`id`);


CREATE INDEX `id_empresa2` ON `listas_inspeccion` (`id_empresa`);


CREATE INDEX `id_solicitud2` ON `listas_inspeccion` (`id_solicitud`);


CREATE INDEX `idx_lista_id` ON `listas_inspeccion` (`id`);


CREATE INDEX `inspector_informaticos1` ON `listas_inspeccion` (`inspector_informaticos`);


CREATE INDEX `inspector_medicion1` ON `listas_inspeccion` (`inspector_medicion`);


CREATE INDEX `listas_inspeccion_fk-rev_idx` ON `listas_inspeccion` (`id_revision`);


CREATE INDEX `idx_normatividad_id` ON `normatividad_certificado` (`id`);


CREATE INDEX `normatividad_certificado_ibfk_1` ON `normatividad_certificado` (`id_certificado`);


CREATE INDEX `idx_provedores_id` ON `provedores_certificado` (`id`);


CREATE INDEX `provedores_certificado_ibfk_1` ON `provedores_certificado` (`id_certificado`);


CREATE INDEX `fk_revicion_id_empresa_idx` ON `revision` (`id_empresa`);


CREATE INDEX `idx_revision_id` ON `revision` (`id`);


CREATE INDEX `fk__solicitud_id_empresa` ON `solicitud_servicio` (`id_empresa`);


CREATE INDEX `fk__solicitud_id_estacion` ON `solicitud_servicio` (`id_estacion`);


CREATE INDEX `fk__solicitud_id_inspector` ON `solicitud_servicio` (`clave_inspector`);


CREATE INDEX `fk_solicitud_id_revision_idx` ON `solicitud_servicio` (`id_revision`);


CREATE INDEX `fk_solicitud_id_vendedor_idx` ON `solicitud_servicio` (`id_vendedor`);


CREATE INDEX `fk_solicitud_idusuario_idx` ON `solicitud_servicio` (`id_usuario`);


CREATE INDEX `idx_solicitud_id` ON `solicitud_servicio` (`id`);


CREATE INDEX `idx_tipo_id1` ON `tipo_usuario` (`id`);


CREATE INDEX `fk_usuario_tipo_idx` ON `usuario` (`id_tipo`);


CREATE INDEX `idx_usuario_id` ON `usuario` (`id`);


CREATE INDEX `idx_usuario_nombre` ON `usuario` (`nombre`);


CREATE INDEX `idx_vendedor_id` ON `vendedor` (`id`);



/*
 * Reads and writes client, equipment catalog and state records in MySQL through Dapper, with a
 * fresh connection opened inside each method and disposed at its end. The activation and update
 * writes report success from the affected-row count. Insert and update re-read the stored row so
 * callers get the database's copy. Equipment lookups return dynamic row sequences built by joining
 * the equipment, type and classification tables.
 */
using Dapper;
using Entidades;
using Entidades.ModelBitacorasDTO;
using MySql.Data.MySqlClient;
using System;
using System.Threading.Tasks;

namespace DatosMySql.Repositories;

public class ClienteRepository : IClienteRepository
{
    private readonly MySqlConfiguracion _connectionString;
    public ClienteRepository(MySqlConfiguracion connectionString)
    {
        _connectionString = connectionString;
    }

    protected MySqlConnection dbConnection()
    {
        return new MySqlConnection(_connectionString.ConnectionString);
    }

    /// <summary>
    /// Sets cuenta_activada for the client with this RFC; false means ExecuteAsync reported zero
    /// affected rows, as happens for an RFC with no matching row.
    /// </summary>
    public async Task<bool> ActivarServicioBitacoras(string rfcCliente)
    {
        using var db = dbConnection();
        var sql = "UPDATE cliente SET cuenta_activada=true WHERE rfc=@rfcCliente";
        return await db.ExecuteAsync(sql, new { rfcCliente }) > 0;
    }

    /// <summary>
    /// Same as ActivarServicioBitacoras but clears the flag instead of setting it.
    /// </summary>
    public async Task<bool> DesactivarServicioBitacoras(string rfcCliente)
    {
        using var db = dbConnection();
        var sql = "UPDATE cliente SET cuenta_activada=false WHERE rfc=@rfcCliente";
        return await db.ExecuteAsync(sql, new { rfcCliente }) > 0;
    }

    public async Task<Cliente> InsertCliente(Cliente cliente)
    {
        using var db = dbConnection();
        // The INSERT and SELECT LAST_INSERT_ID() run as one batch in the same session, so
        // QuerySingleAsync reads the id generated by this insert.
        var sql = @"INSERT INTO cliente(rfc,razon_social,alias,domicilio,cp_fiscal,municipio,localidad,estado,telefono,moral,rfc_representante,nombre_representante,fecha_creacion_cliente,id_tipo)
	                    VALUES(@rfc,@razon_social,@alias,@domicilio,@cp_fiscal,@municipio,@localidad,@estado,@telefono,@moral,@rfc_representante,@nombre_representante,@fecha_creacion_cliente,@id_tipo);
                        SELECT LAST_INSERT_ID();";
        var id = await db.QuerySingleAsync<int>(sql, new
        {
            rfc = cliente.rfc,
            razon_social = cliente.razon_social,
            alias = cliente.alias,
            domicilio = cliente.domicilio,
            cp_fiscal = cliente.cp_fiscal,
            municipio = cliente.municipio,
            localidad = cliente.localidad,
            estado = cliente.estado,
            telefono = cliente.telefono,
            moral = cliente.moral,
            rfc_representante = cliente.rfc_representante,
            nombre_representante = cliente.nombre_representante,
            fecha_creacion_cliente = cliente.fecha_creacion_cliente,
            id_tipo = cliente.id_tipo,
        });
        // Reloads the row by that id so columns filled by the database are included; returns null
        // if no row is found.
        return await db.QueryFirstOrDefaultAsync<Cliente>("SELECT * FROM cliente WHERE id=@id", new { id });
    }

    public async Task<Tuple<bool, Cliente>> UpdateCliente(Cliente cliente)
    {
        using var db = dbConnection();
        // rfc is only the lookup key and is never changed, and fecha_creacion_cliente and id_tipo
        // are left as stored; the whole Cliente is passed, so Dapper binds its properties by
        // parameter name.
        var sql = "UPDATE cliente SET razon_social=@razon_social,alias=@alias,domicilio=@domicilio,cp_fiscal=@cp_fiscal,municipio=@municipio,localidad=@localidad,estado=@estado,telefono=@telefono,moral=@moral,rfc_representante=@rfc_representante,nombre_representante=@nombre_representante WHERE rfc=@rfc";
        if(await db.ExecuteAsync(sql, cliente) > 0)
        {
            var response = await db.QueryFirstOrDefaultAsync<Cliente>("SELECT * FROM cliente WHERE rfc=@rfc",new { rfc = cliente.rfc });
            return Tuple.Create(true, response);
        }
        // On zero affected rows the caller gets false together with the unchanged input object,
        // not a copy read from the database.
        return Tuple.Create(false, cliente);
    }

	public async Task<Cliente> GetCliente(string email)
	{
		using var db = dbConnection();
		// Only clients flagged isnuevo=1 are found; the result is null when none match, and the
		// first row when several share the email.
		var sql = "SELECT * FROM cliente WHERE email=@email and isnuevo=1";
		return await db.QueryFirstOrDefaultAsync<Cliente>(sql, new { email = email });
	}

	public async Task<bool> UpdateCodigoActivacion(string rfc, string codigo)
	{
		using var db = dbConnection();
		var sql = "UPDATE cliente SET codigo_activacion=@codigo WHERE rfc=@rfc";
		return await db.ExecuteAsync(sql, new { rfc = rfc, codigo = codigo }) > 0;
	}

    public async Task<dynamic> GetEquipos(int idEstacion)
    {
        using var db = dbConnection();
        // Ordered by classification id then type id, so a classification's equipment stays
        // together; rows with baja set are included.
        var sql = @"SELECT ed.id,ed.id_estacion,ed.clave_sat, ed.id_tipo,et.descripcion as tipo, et.id_clasificacion,ec.descripcion as clasificacion,ed.descripcion,
                        ed.marca,ed.nserie,ed.modelo,ed.capacidad,ed.producto_manejado,ed.version_interfaz,ed.identificador,ed.baja 
                        FROM equipos_detalle ed INNER JOIN cequipo_tipo et ON et.id=ed.id_tipo INNER JOIN cequipo_clasificacion ec ON ec.id=et.id_clasificacion
                        WHERE ed.id_estacion = @idEstacion
                        ORDER BY ec.id, et.id asc";
        return await db.QueryAsync(sql, new { idEstacion = idEstacion });
    }

    public async Task<dynamic> GetEquiposFilter(int idTipo)
    {
        using var db = dbConnection();
        // Returns only catalog equipment of the given type that is not marked baja.
        var sql = @"SELECT e.id,e.id_tipo,et.id_clasificacion,e.descripcion,e.marca,e.modelo,e.nserie,e.capacidad,e.producto_manejado,e.version_interfas,e.identificador,et.descripcion as tipo,ec.descripcion as clasificacion
                        FROM cequipo e INNER JOIN cequipo_tipo et ON e.id_tipo=et.id INNER JOIN cequipo_clasificacion ec ON ec.id=et.id_clasificacion
                       WHERE e.id_tipo=@idTipo and et.id_clasificacion=et.id_clasificacion AND e.baja=0;";
        return await db.QueryAsync(sql, new { idTipo = idTipo});
    }

    public async Task<dynamic> GetEstados()
    {
        using var db = dbConnection();
        // value and label present each state as a selection option; c_Estado 'XX' with estado
        // 'Name' gives the label 'Name (XX)'.
        var sql = "SELECT id,c_Estado,estado,c_Estado as value, CONCAT(estado,' (',c_Estado,')') as label FROM cestado;";
        return await db.QueryAsync(sql);
    }

    public async Task<int> GetNextIDClasificacion()
    {
        using var db = dbConnection();
        // IFNULL makes an empty table yield 1; with a highest id of 7 this returns 8.
        var sql = "SELECT IFNULL(MAX(id), 0) + 1 AS id FROM cequipo_clasificacion;";
        return await db.QuerySingleAsync<int>(sql);
    }

    public async Task<int> GetNextIDTipoEquipo()
    {
        using var db = dbConnection();
        // Same highest-id-plus-one rule as GetNextIDClasificacion, applied to cequipo_tipo.
        var sql = "SELECT IFNULL(MAX(id), 0) + 1 AS id FROM cequipo_tipo;";
        return await db.QuerySingleAsync<int>(sql);
    }

    public async Task<dynamic> GetTipoEquipoString()
    {
        using var db = dbConnection();
        // The inner join leaves out any type whose classification row does not exist; baja is
        // returned as stored.
        var sql = "SELECT et.id,et.descripcion as tipo,ec.descripcion as clasificacion,et.baja FROM cequipo_tipo et INNER JOIN cequipo_clasificacion ec ON ec.id=et.id_clasificacion";
        return await db.QueryAsync(sql);
    }

    public async Task<dynamic> GetEquipos()
    {
        using var db = dbConnection();
        // The CASE turns baja into a 'Desactivado' or 'Activo' label, so inactive catalog
        // equipment is listed too.
        var sql = @"SELECT e.id,e.id_tipo,et.descripcion as tipo,e.descripcion,e.marca,e.modelo,e.nserie,e.capacidad,e.producto_manejado,e.version_interfas,e.identificador,CASE 
                                WHEN e.baja = true THEN 'Desactivado'
                                ELSE 'Activo' END AS estado 
                        FROM cequipo e inner join cequipo_tipo et on et.id=e.id_tipo;";
        return await db.QueryAsync(sql);
    }

    public async Task<dynamic> GetEquipos_Programas()
    {
        using var db = dbConnection();
        // Unlike the parameterless GetEquipos, only equipment not marked baja is returned, sorted
        // by description.
        var sql = @"SELECT e.id,e.id_tipo,et.descripcion as tipo,e.descripcion,e.marca,e.modelo,e.nserie,e.capacidad,e.producto_manejado,e.version_interfas,e.identificador
                        FROM cequipo e inner join cequipo_tipo et on et.id=e.id_tipo 
                        WHERE e.baja=0 ORDER BY e.descripcion";
        return await db.QueryAsync(sql);
    }
}

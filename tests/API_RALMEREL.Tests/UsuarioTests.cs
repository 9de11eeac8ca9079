/*
 * Drives the user endpoints through the HTTP API and checks results both in the JSON responses and
 * directly in the usuario table. Helpers seed users straight into the database, build request
 * bodies and pick one user out of a returned list. The tests cover creation, edits, soft deletion
 * and re-enabling by an administrator, and the refusal to remove an administrator. They also cover
 * password changes followed by fresh logins, and an inspector being denied every management
 * endpoint.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dapper;

namespace API_RALMEREL.Tests;

[Collection("api")]
public class UsuarioTests(ApiFactory api)
{
    /// <summary>
    /// Seeds an active user (baja 0) without going through the API and returns the generated user
    /// name. It stores the SHA1 hash of the password, so both the API login and the SQL checks
    /// compare against it.
    /// </summary>
    static async Task<string> Usuario(int tipo, string password)
    {
        using var db = ApiFactory.Db();
        var nom = ApiFactory.Unico("u").ToLower();
        await db.ExecuteAsync("INSERT INTO usuario (nombre, nom_usuario, email, password, id_tipo, baja) VALUES ('Usuario de Prueba', @nom, CONCAT(@nom, '@localhost'), SHA1(@password), @tipo, 0)", new { nom, password, tipo });
        return nom;
    }

    /// <summary>
    /// Builds the request body. The defaults of empty strings and type 0 let callers pass only the
    /// fields an endpoint reads, for example just the user name for deleteUser and enabledUser.
    /// </summary>
    static object Datos(string nom, string nombre = "", int tipo = 0, string password = "") => new { nom_usuario = nom, email = nom + "@localhost", nombre, id_tipo = tipo, password };

    /// <summary>
    /// Single throws when the name appears zero or several times, so each lookup also asserts that
    /// the user occurs exactly once in the returned list.
    /// </summary>
    static JsonElement Fila(JsonElement lista, string nom) => lista.EnumerateArray().Single(u => u.GetProperty("nom_usuario").GetString() == nom);

    [Fact]
    public async Task Un_administrador_da_de_alta_usuarios_que_entran_y_no_se_da_de_baja_al_ultimo_administrador()
    {
        var client = await api.Login();
        Assert.Equal(3, (await client.GetFromJsonAsync<JsonElement>("api/Usuario/getTipoUsuario")).GetArrayLength());
        string a = ApiFactory.Unico("a").ToLower(), b = ApiFactory.Unico("b").ToLower();
        // insertUser answers with the full user list, so the new row is found in it and its type
        // label checked: id_tipo 1 gives Administrador and 3 gives Inspector.
        var resp = await client.PostAsJsonAsync("api/Usuario/insertUser", Datos(a, "Ana Admin", 1, "Clave2026A"));
        Assert.Equal("Administrador", Fila(await resp.Content.ReadFromJsonAsync<JsonElement>(), a).GetProperty("tipo").GetString());
        resp = await client.PostAsJsonAsync("api/Usuario/insertUser", Datos(b, "Beto Inspector", 3, "Clave2026B"));
        Assert.Equal("Inspector", Fila(await resp.Content.ReadFromJsonAsync<JsonElement>(), b).GetProperty("tipo").GetString());
        var repetido = await client.PostAsJsonAsync("api/Usuario/insertUser", Datos(a, "Otra Ana", 2, "Clave2026C"));
        Assert.Equal(HttpStatusCode.BadRequest, repetido.StatusCode);
        Assert.Equal("ERROR:Usuario ya existe registrado.", await repetido.Content.ReadAsStringAsync());

        var admin = await api.Login(a, "Clave2026A");
        Assert.Equal("Beto Inspector", Fila(await admin.GetFromJsonAsync<JsonElement>("api/Usuario/getUsers"), b).GetProperty("nombre").GetString());
        resp = await admin.PostAsJsonAsync("api/Usuario/updateUser", Datos(b, "Beto Gerente", 2));
        Assert.Equal("Gerente Tecnico", Fila(await resp.Content.ReadFromJsonAsync<JsonElement>(), b).GetProperty("tipo").GetString());
        Assert.Equal(HttpStatusCode.OK, (await admin.PostAsJsonAsync("api/Usuario/deleteUser", Datos(b))).StatusCode);
        using var db = ApiFactory.Db();
        // The password comparison yields 1 or 0, so the expected Beto Gerente211 reads as name
        // Beto Gerente, id_tipo 2, baja 1 and an unchanged hash. This proves that updateUser
        // without a password keeps the old one and that deleteUser only marks the row.
        var sql = "SELECT CONCAT(nombre, id_tipo, baja, password = SHA1('Clave2026B')) FROM usuario WHERE nom_usuario = @b";
        Assert.Equal("Beto Gerente211", await db.ExecuteScalarAsync<string>(sql, new { b }));
        resp = await admin.PostAsJsonAsync("api/Usuario/enabledUser", Datos(b));
        Assert.False(Fila(await resp.Content.ReadFromJsonAsync<JsonElement>(), b).GetProperty("baja").GetBoolean());

        // Con admin y a activos, a se da de baja; luego admin queda como único administrador activo.
        Assert.Equal(HttpStatusCode.OK, (await admin.PostAsJsonAsync("api/Usuario/deleteUser", Datos(a))).StatusCode);
        // The same session then tries to remove the already disabled user again. The
        // last-administrator message comes back as 400, and the row stays at baja 1.
        var ultimo = await admin.PostAsJsonAsync("api/Usuario/deleteUser", Datos(a));
        Assert.Equal(HttpStatusCode.BadRequest, ultimo.StatusCode);
        Assert.StartsWith("No es posible eliminar al usuario Administrador", await ultimo.Content.ReadAsStringAsync());
        Assert.Equal(1, await db.ExecuteScalarAsync<int>("SELECT baja FROM usuario WHERE nom_usuario = @a", new { a }));
    }

    [Fact]
    public async Task Cambiar_la_contrasena_de_un_usuario_deja_entrar_solo_con_la_nueva()
    {
        var nom = await Usuario(2, "Vieja2026X");
        var client = await api.Login();
        var mala = await client.PostAsJsonAsync("api/Usuario/updatePassword", Datos(nom, password: "sinmayuscula1"));
        Assert.Equal(HttpStatusCode.BadRequest, mala.StatusCode);
        var resp = await client.PostAsJsonAsync("api/Usuario/updatePassword", Datos(nom, password: "Nueva2026X"));
        Assert.Equal("La contraseña se actualizó correctamente", await resp.Content.ReadAsStringAsync());
        using var db = ApiFactory.Db();
        Assert.Equal(1, await db.ExecuteScalarAsync<int>("SELECT password = SHA1('Nueva2026X') FROM usuario WHERE nom_usuario = @nom", new { nom }));
        // A client with no session logs in by passing the name and password in the path: the new
        // password gives 200 and the old one 404.
        var anonimo = api.CreateClient();
        Assert.Equal(HttpStatusCode.OK, (await anonimo.GetAsync($"api/Login/loginSistemaRalmerel/{nom}/Nueva2026X")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await anonimo.GetAsync($"api/Login/loginSistemaRalmerel/{nom}/Vieja2026X")).StatusCode);
    }

    [Fact]
    public async Task La_sesion_propia_da_su_tipo_y_un_inspector_no_administra_usuarios()
    {
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.CreateClient().GetAsync("api/Usuario/permisosUserCurrent")).StatusCode);
        var nom = await Usuario(3, "Inspec2026X");
        var otro = await Usuario(2, "Gerente2026X");
        var client = await api.Login(nom, "Inspec2026X");
        Assert.Equal(3, await client.GetFromJsonAsync<int>("api/Usuario/permisosUserCurrent"));
        var sesion = await client.GetFromJsonAsync<JsonElement>("api/Usuario/getSessionUserPublic");
        Assert.Equal(nom, sesion.GetProperty("nom_user").GetString());
        Assert.Equal("Inspector", sesion.GetProperty("tipo_user").GetString());

        // For an inspector the list request returns the permission error text. Changing another
        // user's password gives 400 and leaves that user's stored hash untouched.
        var lista = await client.GetAsync("api/Usuario/getUsers");
        Assert.Equal("ERROR:Usuario No tiene permiso para realizar esta petición", await lista.Content.ReadAsStringAsync());
        var cambio = await client.PostAsJsonAsync("api/Usuario/updatePassword", Datos(otro, password: "Nueva2026X"));
        Assert.Equal(HttpStatusCode.BadRequest, cambio.StatusCode);
        using var db = ApiFactory.Db();
        Assert.Equal(1, await db.ExecuteScalarAsync<int>("SELECT password = SHA1('Gerente2026X') FROM usuario WHERE nom_usuario = @otro", new { otro }));

        var nuevo = ApiFactory.Unico("n").ToLower();
        foreach (var (ruta, datos) in new[] { ("insertUser", Datos(nuevo, "Nuevo Admin", 1, "Clave2026Z")), ("updateUser", Datos(nom, "Ya Admin", 1)), ("deleteUser", Datos(otro)), ("enabledUser", Datos(otro)) })
        {
            // The other user is disabled right before enabledUser, so a successful enable would
            // have changed baja and shown up in the final check.
            if (ruta == "enabledUser") await db.ExecuteAsync("UPDATE usuario SET baja = 1 WHERE nom_usuario = @otro", new { otro });
            var resp = await client.PostAsJsonAsync("api/Usuario/" + ruta, datos);
            Assert.Equal("ERROR:Usuario No tiene permiso para realizar esta petición", await resp.Content.ReadAsStringAsync());
        }
        Assert.Equal(0, await db.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM usuario WHERE nom_usuario = @nuevo", new { nuevo }));
        // Ordered by id, the inspector is expected first, still type 3 and active, and the other
        // user still type 2 and disabled. So neither updateUser nor enabledUser took effect.
        Assert.Equal(["3 0", "2 1"], await db.QueryAsync<string>("SELECT CONCAT(id_tipo, ' ', baja) FROM usuario WHERE nom_usuario IN (@nom, @otro) ORDER BY id", new { nom, otro }));
    }
}

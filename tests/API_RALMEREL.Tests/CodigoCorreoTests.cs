/*
 * Tests the flows that send a code by email, and the postal-code lookup. Each flow asks for a
 * code, reads it from the last mail sent to the address, and checks that it matches the column
 * stored in the database. The code is then used to get a token and set a password, and the tests
 * check that a spent or wrong code stops working. Order matters in each test: request, then
 * validate, then update, then reuse.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using Dapper;

namespace API_RALMEREL.Tests;

// Endpoints that mail a code (through the SMTP stand-in) or look up a postal code (through the DIPOMEX stand-in).
[Collection("api")]
public class CodigoCorreoTests(ApiFactory api)
{
    /// <summary>
    /// Takes the first run of exactly six digits with word boundaries in the last mail to the
    /// address, and fails the test if there is none.
    /// </summary>
    static string CodigoDelCorreo(string email)
    {
        var codigo = Regex.Match(ApiFactory.LastMailTo(email), @"\b\d{6}\b").Value;
        Assert.Matches(@"^\d{6}$", codigo);
        return codigo;
    }

    [Fact]
    public async Task Un_usuario_restablece_su_contrasena_con_el_codigo_que_recibe_por_correo()
    {
        var nom = ApiFactory.Unico("U");
        var email = nom.ToLower() + "@localhost";
        using var db = ApiFactory.Db();
        // The user is inserted by SQL with a password hashed by MySQL SHA1.
        await db.ExecuteAsync("INSERT INTO usuario (nombre, nom_usuario, email, password, id_tipo, baja) VALUES ('Olvidadizo', @nom, @email, SHA1('Vieja2026'), 2, 0)", new { nom, email });
        var client = api.CreateClient();

        // An email no user has is refused.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("api/Login/solicitarCodigoRalmerel/nadie@localhost")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"api/Login/solicitarCodigoRalmerel/{email}")).StatusCode);
        var codigo = CodigoDelCorreo(email);
        Assert.Equal(codigo, await db.ExecuteScalarAsync<string>("SELECT codigo FROM usuario WHERE nom_usuario = @nom", new { nom }));

        // Five wrong attempts are made; 000000x is not six digits alone.
        for (var i = 0; i < 5; i++)
            Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync($"api/Login/ValidarCodigoRalmerel/{email}/000000x")).StatusCode);
        // After five failures even the right code is refused.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync($"api/Login/ValidarCodigoRalmerel/{email}/{codigo}")).StatusCode);
        // A fresh request issues a new code that works.
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"api/Login/solicitarCodigoRalmerel/{email}")).StatusCode);
        codigo = CodigoDelCorreo(email);
        var sesion = await client.GetFromJsonAsync<JsonElement>($"api/Login/ValidarCodigoRalmerel/{email}/{codigo}");
        // The token from validation is sent as a bearer token on updatePassword.
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", sesion.GetProperty("token").GetString());
        var resp = await client.PostAsJsonAsync("api/Login/updatePassword", new { password = "Nueva2026x", codigo });
        Assert.Equal(HttpStatusCode.OK, resp.StatusCode);
        // A used code is stored with true appended to it.
        Assert.Equal(codigo + "true", await db.ExecuteScalarAsync<string>("SELECT codigo FROM usuario WHERE nom_usuario = @nom", new { nom }));
        // The new password works for a normal login.
        Assert.Equal(HttpStatusCode.OK, (await api.CreateClient().GetAsync($"api/Login/loginSistemaRalmerel/{nom}/Nueva2026x")).StatusCode);
        // Sending the same code again is refused.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsJsonAsync("api/Login/updatePassword", new { password = "Otra2026x", codigo })).StatusCode);
    }

    [Fact]
    public async Task Una_estacion_activa_su_cuenta_con_el_codigo_del_correo_y_luego_entra()
    {
        var (_, rfc, idEstacion) = await ApiFactory.DatosBase();
        var email = ApiFactory.Unico("e").ToLower() + "@localhost";
        using var db = ApiFactory.Db();
        // The station gets the test email and is marked inactive, which is what solicitarCodigo
        // needs.
        await db.ExecuteAsync("UPDATE estacion SET email_cuenta = @email, isActivate = 0 WHERE id = @idEstacion", new { email, idEstacion });
        var client = api.CreateClient();

        // Login is refused before the account is activated.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync($"api/Login/loginSistemaBitacoras/{email}/Clave2026x")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"api/Login/solicitarCodigo/{email}")).StatusCode);
        var codigo = CodigoDelCorreo(email);
        Assert.Equal(codigo, await db.ExecuteScalarAsync<string>("SELECT codigo_verificacion FROM estacion WHERE id = @idEstacion", new { idEstacion }));
        // The code with a 1 put in front has seven digits and is refused.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync($"api/Login/ValidarCodigo/{email}/1{codigo}")).StatusCode);
        var sesion = await client.GetFromJsonAsync<JsonElement>($"api/Login/ValidarCodigo/{email}/{codigo}");
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", sesion.GetProperty("token").GetString());

        // A password without an uppercase letter is refused.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsJsonAsync("api/Bitacoras/updatePassword", new { email, password = "sinmayuscula1", codigo })).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await client.PostAsJsonAsync("api/Bitacoras/updatePassword", new { email, password = "Clave2026x", codigo })).StatusCode);
        // Setting the password activates the account and clears the stored code.
        Assert.True(await db.ExecuteScalarAsync<bool>("SELECT isActivate AND codigo_verificacion IS NULL FROM estacion WHERE id = @idEstacion", new { idEstacion }));
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync($"api/Login/ValidarCodigo/{email}/{codigo}")).StatusCode);
        var login = await api.CreateClient().GetFromJsonAsync<JsonElement>($"api/Login/loginSistemaBitacoras/{email}/Clave2026x");
        Assert.Equal(email, login.GetProperty("email").GetString());
        // An account that is already active cannot ask for an activation code.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync($"api/Login/solicitarCodigo/{email}")).StatusCode);
    }

    [Fact]
    public async Task Una_cuenta_activa_recibe_un_codigo_nuevo_para_recuperar_su_contrasena()
    {
        var email = ApiFactory.Unico("r").ToLower() + "@localhost";
        // LoginEstacion leaves an active station account for this email.
        var (_, idEstacion) = await api.LoginEstacion(email);
        using var db = ApiFactory.Db();
        // A known code is seeded so the test can show that it gets replaced.
        await db.ExecuteAsync("UPDATE estacion SET codigo_verificacion = '111111' WHERE id = @idEstacion", new { idEstacion });
        var client = api.CreateClient();

        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("api/Login/solicitarCodigoPassword/sincuenta@localhost")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"api/Login/solicitarCodigoPassword/{email}")).StatusCode);
        var codigo = CodigoDelCorreo(email);
        Assert.NotEqual("111111", codigo);
        Assert.Equal(codigo, await db.ExecuteScalarAsync<string>("SELECT codigo_verificacion FROM estacion WHERE id = @idEstacion", new { idEstacion }));
    }

    [Fact]
    public async Task El_codigo_postal_da_su_municipio_y_colonias_y_uno_desconocido_da_error()
    {
        var client = api.CreateClient();
        // GetStringAsync throws on any status other than success, so both lookups answer with a
        // success status and report failure only through the error field.
        var cp = JsonDocument.Parse(await client.GetStringAsync("api/Catalogos/buscarCP/3100")).RootElement;
        Assert.False(cp.GetProperty("error").GetBoolean());
        Assert.Equal("Benito Juárez", cp.GetProperty("codigo_postal").GetProperty("municipio").GetString());
        // The known postal code gives the municipality and two neighborhoods.
        Assert.Equal(2, cp.GetProperty("codigo_postal").GetProperty("colonias").GetArrayLength());

        var desconocido = JsonDocument.Parse(await client.GetStringAsync("api/Catalogos/buscarCP/99999")).RootElement;
        Assert.True(desconocido.GetProperty("error").GetBoolean());
    }
}

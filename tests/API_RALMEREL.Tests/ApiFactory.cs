using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Dapper;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using MySql.Data.MySqlClient;

namespace API_RALMEREL.Tests;

// The real Program on the test database that tests/run.sh makes from database/schema.sql and seed.sql.
public class ApiFactory : WebApplicationFactory<Program>
{
    /// <summary>
    /// The API and Db() share this database, so rows inserted directly are visible to the
    /// endpoints.
    /// </summary>
    public const string ConnectionString = "Server=127.0.0.1;Port=3306;Database=ralmerel_test;Uid=ralmerel;Pwd=ralmerel";
    /// <summary>
    /// CallerFilePath is filled in at compile time. MailDir is therefore found from this source
    /// file, not from the working directory.
    /// </summary>
    public static readonly string MailDir = Path.GetFullPath(Path.Combine(Here(), "../../stubs/mail"));
    static string Here([CallerFilePath] string path = "") => Path.GetDirectoryName(path)!;

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseEnvironment("Development");
        // Overrides the app's connection string key so requests hit the test database.
        builder.UseSetting("ConnectionStrings:MySqlConnectionRalmerel", ConnectionString);
    }

    // A real 1x1 PNG, for signatures and logos.
    public static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

    /// <summary>
    /// A new connection per call; the caller disposes it.
    /// </summary>
    public static MySqlConnection Db() => new(ConnectionString);

    /// <summary>
    /// GetProperty throws KeyNotFoundException if the login answer has no token.
    /// </summary>
    public async Task<HttpClient> Login(string user = "admin", string password = "Ralmerel2026")
    {
        var client = CreateClient();
        var sesion = await client.GetFromJsonAsync<JsonElement>($"api/Login/loginSistemaRalmerel/{user}/{password}");
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", sesion.GetProperty("token").GetString());
        return client;
    }

    // A client and a station whose Bitácoras account is active with the given password; returns a logged-in client.
    public async Task<(HttpClient client, int idEstacion)> LoginEstacion(string email, string password = "Estacion2026")
    {
        using var db = Db();
        var rfc = Unico("T");
        // A fresh RFC per call keeps tests from colliding on the client key. The password is
        // stored through MySQL SHA1(), and isActivate = 1.
        await db.ExecuteAsync("INSERT INTO cliente (rfc, razon_social, moral, email) VALUES (@rfc, 'Gasolinera de Prueba SA de CV', 1, @email)", new { rfc, email });
        // The INSERT and LAST_INSERT_ID() run in one batch on the same connection, so the id
        // returned is this row's.
        var id = await db.ExecuteScalarAsync<int>(@"INSERT INTO estacion (rfc_cliente, nombre_estacion, baja, email_cuenta, clave, isActivate)
            VALUES (@rfc, 'Estación de Prueba', 0, @email, SHA1(@password), 1); SELECT LAST_INSERT_ID();", new { rfc, email, password });
        var client = CreateClient();
        var sesion = await client.GetFromJsonAsync<JsonElement>($"api/Login/loginSistemaBitacoras/{email}/{password}");
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", sesion.GetProperty("token").GetString());
        return (client, id);
    }

    // The newest mail that the SMTP stand-in stored for this address.
    public static string LastMailTo(string email) => Directory.GetFiles(MailDir, "*.eml").OrderBy(File.GetLastWriteTimeUtc)
        .Select(File.ReadAllText).Last(m => m.Contains(email));

    /// <summary>
    /// Prefix plus 32 uppercase hex digits, cut to 13 characters, the length of an RFC. "T" keeps
    /// 12 random digits and "INS" keeps 10. A prefix of 13 or more characters leaves no randomness.
    /// </summary>
    public static string Unico(string prefijo) => (prefijo + Guid.NewGuid().ToString("N").ToUpper())[..13];

    // Data that the staff endpoints rest on: the company, the current revision of each document, an inspector,
    // a client with one station; returns the inspector's credential, the client's RFC and the station's id.
    public static async Task<(string credencial, string rfc, int idEstacion)> DatosBase()
    {
        using var db = Db();
        // The company and revisions are seeded once per database; later calls reuse them. The
        // cross join writes one revision per document name, so 6 rows for the single company.
        if (await db.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM empresa") == 0)
        {
            await db.ExecuteAsync("INSERT INTO empresa (rfc, razon_social, nombre_representante, baja) VALUES ('RAL010101AAA', 'RALMEREL SA de CV', 'Representante Legal', 0)");
            await db.ExecuteAsync(@"INSERT INTO revision (num_revision, vigor, baja, id_empresa, fecha_creacion, doc)
                SELECT 3, '2026-01-01', 0, id, NOW(), d.doc FROM empresa,
                (SELECT 'SOLICITUD' doc UNION SELECT 'CONTRATO' UNION SELECT 'CERTIFICADO' UNION SELECT 'LISTA_A' UNION SELECT 'LISTA_B' UNION SELECT 'LISTA_C') d");
        }
        // The inspector, client and station are new on every call, so tests don't share them.
        var credencial = Unico("INS");
        await db.ExecuteAsync("INSERT INTO inspector (credencial, rfc, nombre, baja) VALUES (@credencial, 'INSP800101AAA', 'Inspector de Prueba', 0)", new { credencial });
        var rfc = Unico("C");
        await db.ExecuteAsync("INSERT INTO cliente (rfc, razon_social, moral, email) VALUES (@rfc, 'Gasolinera de Prueba SA de CV', 1, 'cliente@localhost')", new { rfc });
        var idEstacion = await db.ExecuteScalarAsync<int>(@"INSERT INTO estacion (rfc_cliente, nombre_estacion, cp, baja) VALUES (@rfc, 'Estación de Prueba', '76000', 0);
            SELECT LAST_INSERT_ID();", new { rfc });
        return (credencial, rfc, idEstacion);
    }
}

public static class Respuestas
{
    // Asserts the status (showing the body when it differs) and reads the body as JSON; a plain-text answer as a JSON string.
    public static async Task<JsonElement> Json(this Task<HttpResponseMessage> peticion, HttpStatusCode esperado = HttpStatusCode.OK)
    {
        var resp = await peticion;
        var texto = await resp.Content.ReadAsStringAsync();
        Assert.True(resp.StatusCode == esperado, texto);
        // Only bodies starting with '[' or '{' are parsed. Anything else, including an empty body
        // or leading whitespace, becomes a JSON string. On a status mismatch the assert message
        // shows the body.
        return texto.StartsWith('[') || texto.StartsWith('{') ? JsonDocument.Parse(texto).RootElement : JsonSerializer.SerializeToElement(texto);
    }
}

/// <summary>
/// Every class in the "api" collection shares one ApiFactory, and xUnit never runs those classes in
/// parallel with each other.
/// </summary>
[CollectionDefinition("api")]
public class ApiCollection : ICollectionFixture<ApiFactory> { }

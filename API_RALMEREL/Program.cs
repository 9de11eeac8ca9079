/*
 * Builds and starts the web API. Logging, database access, repositories, mapping, mail, JWT
 * authentication and controllers are registered on the builder, then the request pipeline is set
 * up and the app runs. Every registration must happen before Build, and the middleware order after
 * it decides what each request sees.
 */
using System.Text;
using System.Text.Json.Serialization;
using API_RALMEREL.Bitacoras;
using API_RALMEREL.Models;
using DatosMySql;
using DatosMySql.Repositories;
using DatosMySql.Repositories.BitacorasRepositories;
using Entidades.Maper1;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using Serilog;

var builder = WebApplication.CreateBuilder(args);

// Logs go to the console and to files under logs in the working directory, with a new file each
// day.
builder.Host.UseSerilog((context, configuration) => configuration
    .WriteTo.Console()
    .WriteTo.File(Path.Combine(Directory.GetCurrentDirectory(), "logs", "log-.txt"), rollingInterval: RollingInterval.Day));

// One connection string feeds both the EF context and the MySqlConfiguracion singleton, so both
// data paths use the same database; tests replace it through the ConnectionStrings setting.
var connectionString = builder.Configuration.GetConnectionString("MySqlConnectionRalmerel");
builder.Services.AddDbContext<renlanix_ralmerel_certificadoContext>(options =>
    options.UseMySql(connectionString, new MariaDbServerVersion(new Version(10, 11))));
builder.Services.AddSingleton(new MySqlConfiguracion(connectionString));
builder.Services.AddScoped<IUsuarioRepository, UsuarioRepository>();
builder.Services.AddScoped<IClienteRepository, ClienteRepository>();
builder.Services.AddScoped<IConfiguracionRepository, ConfiguracionRepository>();
builder.Services.AddScoped<IContratoRepository, ContratoRepository>();
builder.Services.AddScoped<ISolicitudServicioRepository, SolicitudServicioRepository>();
builder.Services.AddScoped<IListasInspeccionRepository, ListasInspeccionRepository>();
builder.Services.AddScoped<ICertificadoRepository, CertificadoRepository>();
builder.Services.AddScoped<IBitacoraRepository, BitacoraRepository>();
builder.Services.AddAutoMapper(typeof(MappingProfile));
builder.Services.Configure<SmtpSettings>(builder.Configuration.GetSection("SmtpSettings"));
builder.Services.AddScoped<EmailService>();
builder.Services.AddScoped<IBitacorasServices, BitacorasServices>();

// A token is accepted when its signature checks out against the JWT_KEY:Key secret; issuer and
// audience are not checked.
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(options => options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidateIssuer = false,
        ValidateAudience = false,
        ValidateIssuerSigningKey = true,
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(builder.Configuration["JWT_KEY:Key"]!))
    });
builder.Services.AddAuthorization();
// IgnoreCycles lets entities that point back at each other, such as a record and its detail lines,
// be written as JSON, with the repeated reference left out.
builder.Services.AddControllers()
    .AddJsonOptions(options => options.JsonSerializerOptions.ReferenceHandler = ReferenceHandler.IgnoreCycles);

var app = builder.Build();

app.UseSerilogRequestLogging();
// Authentication must run before authorization, so that the user from the token is known when
// access is checked.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();

app.Run();

public partial class Program { }

/*
 * Manages station email verification codes and two per-station directories: technicians with phone
 * numbers and authorized signatures with images. Each directory entry is scoped either to a
 * clasificacion or to an id_bitacora; an empty clasificacion always selects the id_bitacora scope.
 * The Create methods insert or update one row, save, then re-query and return the whole directory
 * for that same scope, while the Get methods only run the query. The private lookups return an
 * Exception object as a value instead of throwing, so callers receive either an array of projected
 * rows or an Exception, both typed as object.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.EntityFrameworkCore;
using API_RALMEREL.Helpers;
using API_RALMEREL.Models;
using System.Text.Json;
using API_RALMEREL.Models.ModelBitacoraDTO;

namespace API_RALMEREL.Bitacoras
{
    public class BitacorasServices : IBitacorasServices
    {
        /// <summary>
        /// Shared EF Core context; every query and SaveChangesAsync call in this service goes
        /// through it, so pending changes made by one method are saved by its own SaveChangesAsync
        /// call.
        /// </summary>
        private readonly API_RALMEREL.Models.renlanix_ralmerel_certificadoContext _context;
        /// <summary>
        /// Used only to email the verification code to a station.
        /// </summary>
        private readonly EmailService _emailService;

        public BitacorasServices(renlanix_ralmerel_certificadoContext context, EmailService emailService)
        {
            _context = context;
            _emailService = emailService;
        } // constructor



        #region get directorios

        /// <summary>
        /// Signature directory for one station and classification. An empty or null clasificacion
        /// yields a returned (not thrown) Exception. The query does not filter on baja, so
        /// deactivated entries are included and callers receive the flag with each row.
        /// </summary>
        private async Task<object> getDirectorioFirma(string clasificacion, int idEstacion)
        {
            if (string.IsNullOrEmpty(clasificacion))
            {
                return new Exception("Error inesperado, no fue posible localizar el directorio de firmas de la clasificacion seleccionada");
            }
                

            var firmaElements = await _context.bita_cfirmaAutorizada.Where(b => b.id_estacion == idEstacion && b.clasificacion == clasificacion).Select(b => new { b.id, b.clasificacion, b.nombre, b.firma, b.baja }).ToArrayAsync();

            var firmas = firmaElements == null ? new Exception("Error inesperado, no se guardo correctamente el registro") : (object)firmaElements;

            return firmas;
        }

        /// <summary>
        /// Same lookup scoped to a bitacora; null or 0 returns an Exception value. Rows carry
        /// id_bitacora instead of clasificacion in the projection, so the two overloads return
        /// differently shaped objects.
        /// </summary>
        private async Task<object> getDirectorioFirma(int? idBitacora, int idEstacion)
        {
            if (idBitacora == null || idBitacora == 0)
            {
                return new Exception("Error inesperado, no fue posible localizar la bitacora, verifica el número de bitácora");
            }

            var firmaElements = await _context.bita_cfirmaAutorizada.Where(b => b.id_estacion == idEstacion && b.id_bitacora == idBitacora).Select(b => new { b.id, b.id_bitacora, b.nombre, b.firma, b.baja }).ToArrayAsync();

            var firmas = firmaElements == null ? new Exception("Error inesperado, no se guardo correctamente el registro") : (object)firmaElements;

            return firmas;
        }

        /// <summary>
        /// Technician directory for one station and classification; like the signature lookup,
        /// empty input returns an Exception value and deactivated rows are not filtered out.
        /// </summary>
        private async Task<object> getDirectorioTecnico(string clasificacion, int idEstacion)
        {
            if (string.IsNullOrEmpty(clasificacion))
            {
                return new Exception("Error inesperado, no fue posible localizar el directorio telefónico de la clasificacion seleccionada");
            }
               

            var firmaElements = await _context.bita_ctecnicos.Where(b => b.id_estacion == idEstacion && b.clasificacion == clasificacion).Select(b => new { b.id, b.clasificacion, b.nombre, b.telefono, b.baja }).ToArrayAsync();

            var firmas = firmaElements == null ? new Exception("Error inesperado, no se guardo correctamente el registro") : (object)firmaElements;

            return firmas;
        }

        /// <summary>
        /// Technician lookup scoped to a bitacora; null or 0 returns an Exception value rather than
        /// an empty list.
        /// </summary>
        private async Task<object> getDirectorioTecnico(int? idBitacora, int idEstacion)
        {
            if (idBitacora == null || idBitacora == 0)
            {
                return new Exception("Error inesperado, no fue posible localizar la bitacora, verifica el número de bitácora");
            }

            var firmaElements = await _context.bita_ctecnicos.Where(b => b.id_estacion == idEstacion && b.id_bitacora == idBitacora).Select(b => new { b.id, b.id_bitacora, b.nombre, b.telefono, b.baja }).ToArrayAsync();

            var firmas = firmaElements == null ? new Exception("Error inesperado, no se guardo correctamente el registro") : (object)firmaElements;

            return firmas;
        }


        #endregion

        #region codigo verificacion email

        /// <summary>
        /// Activation flow: throws when no station has this email or when the account is already
        /// active, otherwise stores a fresh code and emails it.
        /// </summary>
        public async Task<object> GetCodigoVerificacion(string email)
        {
            var estacion = await _context.estacions.FirstOrDefaultAsync(e => e.email_cuenta == email);
            if (estacion == null)
            {
                throw new Exception("Este correo NO tiene una cuenta creada, comunícate con tu proveedor para crear una cuenta con este correo.");
            }

            if (estacion.isActivate == true)
            {
                throw new Exception("La cuenta ya ha sido activada.");
            }

            // The new code replaces any earlier one, so only the most recently sent code is stored
            // on the station.
            var cod = RandomNumberString.RandomNumber(6);

            estacion.codigo_verificacion = cod;

            // The code is saved before the email goes out, so the stored code is the one the user
            // receives; IntentosCodigo.Reiniciar is then called with a key built from the station
            // id, e.g. "estacion:15".
            await _context.SaveChangesAsync();
            IntentosCodigo.Reiniciar("estacion:" + estacion.id);

            var codigoVerificacion = await _context.estacions.Where(e => e.id == estacion.id).FirstOrDefaultAsync();

            // Sending happens only when the re-read station holds the same code; otherwise
            // execution falls through to the generic error at the end.
            if (codigoVerificacion.codigo_verificacion == cod)
            {
                var enviado = await _emailService.SendMailCodigo(estacion);

                if (enviado)
                {
                    return "Se ha enviado un código al correo registrado, verifica tu bandeja de entrada o la carpeta spam, y escribélo para validar tu correo.";

                }

                // A failed send leaves the new code saved on the station.
                throw new Exception("ERROR: no fue posible enviar el código al correo, intenta nuevamente.");
            }


            throw new Exception("ERROR: Inesperado, no fue posible enviar el código de verificación de la cuenta, intenta nuevamente.");

        }

        /// <summary>
        /// Password-reset variant of the code request. It blocks only a station that is inactive
        /// and has no clave; for example isActivate false with a non-empty clave still gets a code,
        /// and an active account always proceeds past this check.
        /// </summary>
        public async Task<object> GetCodigoVerificacionPassword(string email)
        {
            var estacion = await _context.estacions.FirstOrDefaultAsync(e => e.email_cuenta == email);
            if (estacion == null)
            {
                throw new Exception("Este correo NO tiene una cuenta creada, comunícate con tu proveedor para crear una cuenta con este correo.");
            }

            if (estacion.isActivate == false && string.IsNullOrEmpty(estacion.clave))
            {
                throw new Exception("No es posible restablecer la contraseña, Primero debes activar tu cuenta validando el email. Click el Registrate");
            }

            var cod = RandomNumberString.RandomNumber(6);

            estacion.codigo_verificacion = cod;

            await _context.SaveChangesAsync();
            IntentosCodigo.Reiniciar("estacion:" + estacion.id);

            var codigoVerificacion = await _context.estacions.Where(e => e.id == estacion.id).FirstOrDefaultAsync();

            if (codigoVerificacion.codigo_verificacion == cod)
            {
                var enviado = await _emailService.SendMailCodigo(estacion);

                if (enviado)
                {
                    return "Se ha enviado un código al correo registrado, verifica tu bandeja de entrada o la carpeta spam, y escribélo para validar tu correo.";
                }

                throw new Exception("ERROR: no fue posible enviar el código al correo, intenta nuevamente.");
            }

            throw new Exception("ERROR: Inesperado, no fue posible enviar el código de verificación de la cuenta, intenta nuevamente.");
        }

        #endregion


        #region bitacora directorio telefónico y firma digital

        /// <summary>
        /// Inserts a technician when id is 0, stamping the caller's station and baja false; any
        /// other id updates only nombre and telefono of a row that must belong to idEstacion,
        /// leaving its scope and baja unchanged.
        /// </summary>
        public async Task<object> CreateDirectorioTecnico(JsonElement obj, int idEstacion)
        {
            var bita = Utils.ConvertJsonElementToModel<bita_ctecnico>(obj);

            if (bita.id == 0)
            {
                bita.id_estacion = idEstacion;
                bita.baja = false;
                this._context.bita_ctecnicos.Add(bita);
            }
            else
            {
                // Matching on both id and station means an id from another station is reported as
                // not found instead of being edited.
                var actualizar = await this._context.bita_ctecnicos.FirstOrDefaultAsync(b => b.id == bita.id && b.id_estacion == idEstacion)
                    ?? throw new Exception("ERROR: No se encontraron registros, verifica los datos enviados");
                actualizar.nombre = bita.nombre;
                actualizar.telefono = bita.telefono;
            }

            await this._context.SaveChangesAsync();

            // The scope of the returned directory comes from the incoming payload, not from the
            // stored row, so an update sent without clasificacion returns the id_bitacora
            // directory of that payload.
            if (string.IsNullOrEmpty(bita.clasificacion))
            {
                bita.clasificacion = null;
                var directorio = await getDirectorioTecnico(bita.id_bitacora, idEstacion);
                return directorio;
            }
            else
            {
                bita.id_bitacora = null;
                var directorio = await getDirectorioTecnico(bita.clasificacion, idEstacion);
                return directorio;
            }



        }

        /// <summary>
        /// Reads the uploaded signature file fully into memory, then updates or inserts a signature
        /// entry and returns the refreshed directory for the payload's scope.
        /// </summary>
        public async Task<object> CreateDirectorioFirma(DirectorioFirmasDTO obj, int idEstacion)
        {
            // Convertir el IFormFile a un array de bytes
            using (var memoryStream = new MemoryStream())
            {
                await obj.firma.CopyToAsync(memoryStream);

                // Updating replaces the name and image but leaves clasificacion and id_bitacora as
                // stored.
                if (obj.id > 0)
                {
                    var firma = await _context.bita_cfirmaAutorizada.FirstOrDefaultAsync(b => b.id == obj.id && b.id_estacion == idEstacion)
                        ?? throw new Exception("ERROR: No se encontraron registros, verifica los datos enviados");

                    firma.nombre = obj.nombre;
                    // The image bytes are passed through Utils.ResizeImagen before storage, both
                    // here and on insert.
                    firma.firma = Utils.ResizeImagen(memoryStream.ToArray());

                }
                else
                {
                    var firma = new bita_cfirmaAutorizadum();

                    // A new entry gets exactly one scope: id_bitacora when clasificacion is empty,
                    // otherwise clasificacion.
                    if (string.IsNullOrEmpty(obj.clasificacion))
                    {
                        firma.id_bitacora = obj.id_bitacora;
                    }
                    else
                    {
                        firma.clasificacion = obj.clasificacion;
                    }

                    firma.id_estacion = idEstacion;
                    firma.nombre = obj.nombre;
                    firma.firma = Utils.ResizeImagen(memoryStream.ToArray());
                    firma.baja = false;
                    this._context.bita_cfirmaAutorizada.Add(firma);
                }

                await _context.SaveChangesAsync();

                // Same scope rule as on insert, so a newly created entry appears in the list that
                // is returned.
                if (string.IsNullOrEmpty(obj.clasificacion))
                {
                    obj.clasificacion = null;
                    var firmas = await getDirectorioFirma(obj.id_bitacora, idEstacion);
                    return firmas;
                }
                else
                {
                    obj.id_bitacora = null;
                    var firmas = await getDirectorioFirma(obj.clasificacion, idEstacion);
                    return firmas;
                }


            }

        }

        /// <summary>
        /// Read-only signature lookup. The station id comes from the payload through
        /// Convert.ToInt32, which turns a null value into 0, and the scope follows the
        /// empty-clasificacion rule.
        /// </summary>
        public async Task<object> GetDirectorioFirmas(bita_cfirmaAutorizadum obj)
        {
            if (string.IsNullOrEmpty(obj.clasificacion))
            {
                obj.clasificacion = null;
                var firmas = await getDirectorioFirma(obj.id_bitacora, Convert.ToInt32(obj.id_estacion));
                return firmas;
            }
            else
            {
                obj.id_bitacora = null;
                var firmas = await getDirectorioFirma(obj.clasificacion, Convert.ToInt32(obj.id_estacion));
                return firmas;
            }
        }

        /// <summary>
        /// Read-only technician lookup with the same station conversion and scope rule as the
        /// signature version.
        /// </summary>
        public async Task<object> GetDirectorioTecnicos(bita_ctecnico obj)
        {
            if (string.IsNullOrEmpty(obj.clasificacion))
            {
                obj.clasificacion = null;
                var firmas = await getDirectorioTecnico(obj.id_bitacora,  Convert.ToInt32(obj.id_estacion));
                return firmas;
            }
            else
            {
                obj.id_bitacora = null;
                var firmas = await getDirectorioTecnico(obj.clasificacion, Convert.ToInt32(obj.id_estacion));
                return firmas;
            }
        }
        #endregion
    }
}

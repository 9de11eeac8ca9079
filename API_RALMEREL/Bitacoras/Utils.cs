/*
 * Stateless helpers for the log services: JSON-to-model conversion, decoding of uploaded files and
 * base64 strings, time parsing, image shrinking with SkiaSharp, and HTML template loading. The
 * serializer options are the only shared field.
 */
using SkiaSharp;
using System.Globalization;
using System.Text.Json;

namespace API_RALMEREL.Bitacoras
{
    public static class Utils
    {
        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        /// <summary>
        /// Uses web defaults: camelCase, case-insensitive property names, and numbers accepted from
        /// strings. A JSON null still yields null despite the non-null return type.
        /// </summary>
        public static T ConvertJsonElementToModel<T>(JsonElement json)
        {
            return JsonSerializer.Deserialize<T>(json.GetRawText(), jsonOptions)!;
        }

        public static byte[]? ConvertFormFileToByte(IFormFile? file)
        {
            if (file == null) return null;
            using var memoryStream = new MemoryStream();
            file.CopyTo(memoryStream);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Strips a data-URL prefix: "data:image/png;base64,AAAA" decodes only "AAAA". Invalid
        /// base64 throws FormatException.
        /// </summary>
        public static byte[] ConvertBase64ToByte(string base64)
        {
            int coma = base64.IndexOf(',');
            return Convert.FromBase64String(coma >= 0 ? base64[(coma + 1)..] : base64);
        }

        /// <summary>
        /// Null or empty gives null. "14:30" parses with invariant culture, and unparseable text
        /// throws.
        /// </summary>
        public static TimeOnly? ConvertStringToTimeOnly(string? hora)
        {
            return string.IsNullOrEmpty(hora) ? null : TimeOnly.Parse(hora, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Images at most 400 px wide and 65535 bytes are returned as is. Otherwise the width
        /// starts at min(400, width) and shrinks to 3/4 on each pass (400, 300, 225, 168), with
        /// height kept proportional (1600x1200 becomes 400x300), until the PNG fits in 65535 bytes.
        /// </summary>
        public static byte[] ResizeImagen(byte[] imagen)
        {
            const int anchoMaximo = 400, maximoBytes = 65535;
            using var codec = SKCodec.Create(new MemoryStream(imagen)) ?? throw new Exception("ERROR: el archivo no es una imagen válida.");
            using var original = SKBitmap.Decode(codec);
            if (original.Width <= anchoMaximo && imagen.Length <= maximoBytes) return imagen;
            for (int ancho = Math.Min(anchoMaximo, original.Width); ; ancho = ancho * 3 / 4)
            {
                var info = new SKImageInfo(ancho, original.Height * ancho / original.Width);
                using var redimensionada = original.Resize(info, new SKSamplingOptions(SKFilterMode.Linear));
                using var data = redimensionada.Encode(SKEncodedImageFormat.Png, 100);
                if (data.Size <= maximoBytes) return data.ToArray();
            }
        }

        /// <summary>
        /// Reads Templates/&lt;nombre&gt;.html under the application base directory; a missing file
        /// faults the returned task.
        /// </summary>
        public static Task<string> GetTemplateString(string nombre)
        {
            return File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "Templates", nombre + ".html"));
        }
    }
}

using System.Collections.Concurrent;

namespace API_RALMEREL.Helpers
{
    /// <summary>
    /// Cuenta los intentos de cada código de verificación enviado por correo: cada código admite 5, y uno nuevo los reinicia.
    /// </summary>
    public static class IntentosCodigo
    {
        private const int Maximo = 5;
        private static readonly ConcurrentDictionary<string, int> intentos = new();

        /// <summary>
        /// Counts one attempt for the account before the code is compared. Every call, even a
        /// correct one, adds one, so the sixth call fails whatever is sent.
        /// </summary>
        internal static bool Valido(string cuenta, string? guardado, string? enviado)
        {
            return intentos.AddOrUpdate(cuenta, 1, (_, n) => n + 1) <= Maximo && !string.IsNullOrEmpty(guardado) && guardado == enviado;
        }

        internal static void Reiniciar(string cuenta)
        {
            intentos.TryRemove(cuenta, out _);
        }
    }
}

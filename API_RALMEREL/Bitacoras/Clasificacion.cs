/*
 * Holds four lowercase string constants used as fixed classification labels; being const, their
 * values compile into callers.
 */
namespace API_RALMEREL.Bitacoras
{
    public class Clasificacion
    {
        public const string Limpieza = "limpieza";
        public const string Mantenimiento = "mantenimiento";
        public const string Gestion = "gestion";
        public const string InstruccionesTrabajo = "instrucciones de trabajo";
    }
}

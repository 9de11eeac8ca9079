/*
 * Recursively turns a System.Text.Json JsonElement into plain CLR values usable through dynamic.
 * Objects become ExpandoObject, arrays become List<object>, and scalars become string, double,
 * bool or null. Each nested value passes back through the same method, so the output depth follows
 * the input document.
 */
using System.Dynamic;
using System.Text.Json;

namespace API_RALMEREL.Helpers
{
    class JsonToDynamic
    {
        public static dynamic ConvertirJsonElementADinamico(JsonElement jsonElement)
        {
            switch (jsonElement.ValueKind)
            {
                case JsonValueKind.Object:
                    IDictionary<string, object> expando = new ExpandoObject();
                    foreach (var propiedad in jsonElement.EnumerateObject())
                    {
                        // Duplicate property names within one JSON object make Add throw
                        // ArgumentException.
                        expando.Add(propiedad.Name, ConvertirJsonElementADinamico(propiedad.Value));
                    }
                    return expando;

                case JsonValueKind.Array:
                    var lista = new List<object>();
                    foreach (var elemento in jsonElement.EnumerateArray())
                    {
                        lista.Add(ConvertirJsonElementADinamico(elemento));
                    }
                    return lista;

                case JsonValueKind.String:
                    return jsonElement.GetString();

                case JsonValueKind.Number:
                    // Every number becomes double, so 3 comes back as 3.0, and integers above 2^53
                    // can lose precision.
                    return jsonElement.GetDouble();

                case JsonValueKind.True:
                    return true;

                case JsonValueKind.False:
                    return false;

                case JsonValueKind.Null:
                default:
                    return null;
            }
        }
    }
}

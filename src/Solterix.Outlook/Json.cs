/*
 * Writes objects as indented JSON text and reads JSON back into a type, both through Newtonsoft's
 * JsonConvert.
 */
using Newtonsoft.Json;

namespace Solterix.Outlook
{
    public static class Json
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.Indented);
        }

        public static T? Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}

/*
 * Thin static wrappers over Json.NET's JsonConvert with its default settings, turning JSON text
 * into a typed object and an object back into JSON.
 */
using Newtonsoft.Json;

namespace CommonUtil
{
    public class JSONUtil
    {
        public static T JsonToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string ObjectToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}

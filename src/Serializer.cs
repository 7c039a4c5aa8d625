/*
 * Writes an object to a file as JSON, public fields included, and reads it back. Loading a path
 * with no file gives the type's default, which is null for a class.
 */
using System.IO;
using System.Text.Json;

namespace Bigfoot
{
    public static class Serializer
    {
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

        public static T LoadSerializableObjectFromFile<T>(string path)
        {
            if (!File.Exists(path))
            {
                return default(T);
            }
            return JsonSerializer.Deserialize<T>(File.ReadAllText(path), _options);
        }

        public static void SaveSerializableObjectToFile(object obj, string path)
        {
            // Serializing by the runtime type keeps the fields of a derived object.
            File.WriteAllText(path, JsonSerializer.Serialize(obj, obj.GetType(), _options));
        }
    }
}

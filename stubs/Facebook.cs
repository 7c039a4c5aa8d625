// Stand-in for the Facebook SDK: sign-in is not available, app requests answer what a test set; MiniJSON via System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
    public delegate void FacebookDelegate(FBResult result);

    public class FBResult
    {
        public string Text;
        public string Error;

        public FBResult(string text, string error)
        {
            Text = text;
            Error = error;
        }
    }

    public static class FB
    {
        public static bool IsLoggedIn;
        public static string AppRequestAnswer = string.Empty;

        /// <summary>
        /// Never signs in: the callback gets the error at once, with empty text, where the SDK
        /// would show its sign-in dialog.
        /// </summary>
        public static void Login(string scope, FacebookDelegate callback)
        {
            Debug.Log("Facebook: sign-in is not available");
            callback(new FBResult(string.Empty, "Sign-in is not available"));
        }

        public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, string data, string title, FacebookDelegate callback)
        {
            // Every argument but the callback is ignored and no dialog opens; the callback gets
            // AppRequestAnswer with an empty error at once.
            callback(new FBResult(AppRequestAnswer, string.Empty));
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            try
            {
                using (var document = JsonDocument.Parse(json))
                {
                    return Convert(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var property in element.EnumerateObject())
                    {
                        dict[property.Name] = Convert(property.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in element.EnumerateArray())
                    {
                        list.Add(Convert(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long number;
                    return element.TryGetInt64(out number) ? (object)number : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}

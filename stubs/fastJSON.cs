// Stand-in for fastJSON: ToJSON hands on to System.Text.Json.
using System.Text.Json;

namespace fastJSON
{
    public static class JSON
    {
        public static string ToJSON(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType());
        }
    }
}

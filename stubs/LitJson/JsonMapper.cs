// Stand-in for LitJson: JsonMapper as the game calls it, parsing handed on to System.Text.Json.
using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        // Parses JSON text into a JsonData tree; integers that fit an int become int, else long, else double.
        public static JsonData ToObject(string json)
        {
            JsonDocumentOptions options = new JsonDocumentOptions();
            options.CommentHandling = JsonCommentHandling.Skip;
            using (JsonDocument document = JsonDocument.Parse(json, options))
            {
                return JsonData.FromElement(document.RootElement);
            }
        }
    }
}

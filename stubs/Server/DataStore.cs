// Stands in for the ZennoVex app's back-end server: the in-memory state, loaded from the seed file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ZennoVex.Server
{
    /// <summary>
    /// Every collection of the seed file (a JSON array under a top-level name) and every other
    /// top-level value, kept in memory. What is posted or put is stored here, and what is read comes
    /// from here. Access goes through Lock so that requests see a consistent state.
    /// </summary>
    public class DataStore
    {
        private readonly JsonObject _root;

        public object Lock { get; } = new object();

        public DataStore(JsonObject root)
        {
            _root = root;
        }

        public static DataStore Load(string seedFile)
        {
            var root = JsonNode.Parse(File.ReadAllText(seedFile), documentOptions: new System.Text.Json.JsonDocumentOptions { CommentHandling = System.Text.Json.JsonCommentHandling.Skip, AllowTrailingCommas = true })!.AsObject();
            var store = new DataStore(root) { DaysMoved = (DateTime.UtcNow.Date - DateTime.ParseExact(root["seedDay"]!.GetValue<string>(), "yyyy-MM-dd", CultureInfo.InvariantCulture)).Days };
            store.MoveDates(root);
            return store;
        }

        /// <summary>
        /// The whole days from the seed's seedDay to the day the server started: every date of the seed is served moved by them.
        /// </summary>
        public int DaysMoved { get; private set; }

        /// <summary>
        /// A date of the seed (yyyy-MM-dd, maybe with a time) as the server serves it: moved by DaysMoved, its time and
        /// format kept. Any other text stays as it is.
        /// </summary>
        public string Moved(string text)
        {
            if (!Regex.IsMatch(text, @"^\d{4}-\d{2}-\d{2}(T[\d:.]+(Z|[+-]\d{2}:\d{2})?)?$"))
            {
                return text;
            }

            return DateTime.ParseExact(text[..10], "yyyy-MM-dd", CultureInfo.InvariantCulture).AddDays(DaysMoved).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + text[10..];
        }

        private void MoveDates(JsonNode node)
        {
            foreach (var child in (node is JsonObject obj ? obj.Select(x => x.Value) : node as JsonArray ?? Enumerable.Empty<JsonNode>()).ToList())
            {
                if (child is JsonValue value && value.TryGetValue<string>(out var text))
                {
                    child.ReplaceWith(Moved(text));
                }
                else if (child != null)
                {
                    MoveDates(child);
                }
            }
        }

        public JsonObject Organization => Object("organization");

        /// <summary>
        /// A top-level object of the seed; created empty when the seed has none.
        /// </summary>
        public JsonObject Object(string name)
        {
            if (_root[name] is JsonObject obj)
            {
                return obj;
            }

            obj = new JsonObject();
            _root[name] = obj;
            return obj;
        }

        /// <summary>
        /// A top-level array of the seed; created empty when the seed has none.
        /// </summary>
        public JsonArray Collection(string name)
        {
            if (_root[name] is JsonArray array)
            {
                return array;
            }

            array = new JsonArray();
            _root[name] = array;
            return array;
        }

        public IEnumerable<JsonObject> Items(string collection)
        {
            return Collection(collection).OfType<JsonObject>();
        }

        public JsonObject Find(string collection, string id)
        {
            return Items(collection).FirstOrDefault(x => string.Equals(x["id"]?.ToString(), id, StringComparison.OrdinalIgnoreCase));
        }

        public JsonObject FindUser(string userName)
        {
            return Items("users").FirstOrDefault(x => string.Equals(x["userName"]?.GetValue<string>(), userName, StringComparison.OrdinalIgnoreCase));
        }

        public JsonObject FindUser(long id)
        {
            return Items("users").FirstOrDefault(x => x["id"]?.GetValue<long>() == id);
        }

        /// <summary>
        /// Stores an item; one without an id gets the next number of the collection.
        /// </summary>
        public JsonObject Add(string collection, JsonObject item)
        {
            if (item["id"] == null)
            {
                item["id"] = NextId(collection);
            }

            Collection(collection).Add(item);
            return item;
        }

        /// <summary>
        /// Copies the given fields onto the stored item.
        /// </summary>
        public static void Merge(JsonObject target, JsonObject changes)
        {
            foreach (var pair in changes.ToList())
            {
                target[pair.Key] = pair.Value?.DeepClone();
            }
        }

        public long NextId(string collection)
        {
            long max = 0;
            foreach (var item in Items(collection))
            {
                if (item["id"] is JsonValue value && value.TryGetValue<long>(out var id) && id > max)
                {
                    max = id;
                }
            }

            return max + 1;
        }
    }
}

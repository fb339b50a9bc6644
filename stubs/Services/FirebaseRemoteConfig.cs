// Stands in for Firebase Remote Config: the "server" is the JSON file (key -> value) named by REMOTE_CONFIG_FILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }

    public enum FetchFailureReason { Throttled, Error }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;
        public FetchFailureReason LastFetchFailureReason { get; internal set; }
        public DateTime ThrottledEndTime { get; internal set; }
    }

    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
    }

    public static class FirebaseRemoteConfig
    {
        static Dictionary<string, string> defaults = new Dictionary<string, string>();
        static Dictionary<string, string> fetched;
        static Dictionary<string, string> active = new Dictionary<string, string>();

        public static ConfigInfo Info { get; } = new ConfigInfo();

        public static void SetDefaults(IDictionary<string, object> values) =>
            defaults = values.ToDictionary(p => p.Key, p => Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture));

        // Reads the file at once and returns a completed task.
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            // cacheExpiration is ignored, so every call rereads the file. Firebase instead may
            // serve a cached fetch within that time or report throttling.
            string file = Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                Info.LastFetchStatus = LastFetchStatus.Failure;
                Info.LastFetchFailureReason = FetchFailureReason.Error;
                return Task.CompletedTask;
            }
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
            fetched = doc.RootElement.EnumerateObject().ToDictionary(p => p.Name,
                p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText());
            Info.LastFetchStatus = LastFetchStatus.Success;
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            if (fetched == null) return false;
            active = fetched;
            fetched = null;
            return true;
        }

        public static IEnumerable<string> Keys => defaults.Keys.Union(active.Keys).ToList();

        public static ConfigValue GetValue(string key) => new ConfigValue
        {
            StringValue = active.TryGetValue(key, out string v) || defaults.TryGetValue(key, out v) ? v : ""
        };
    }
}

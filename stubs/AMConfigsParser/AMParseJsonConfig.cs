// Stand-in for the config reader: reads project info and build params from Resources/AMConfigs/*.json beside the program.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace AMConfigsParser
{
    public class AMProjectInfo
    {
        public string[] availableLanguages;
    }

    public class AMBuildParams
    {
        public string[] language;
    }

    public static class AMParseJsonConfig
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Resources/AMConfigs/ProjectInfo.json; null when missing or unreadable.</summary>
        public static AMProjectInfo GetAMProjectInfo()
        {
            return Read<AMProjectInfo>("ProjectInfo.json");
        }

        /// <summary>Resources/AMConfigs/BuildParams.json; null when missing or unreadable.</summary>
        public static AMBuildParams GetAMBuildParams()
        {
            return Read<AMBuildParams>("BuildParams.json");
        }

        private static T Read<T>(string fileName) where T : class
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "AMConfigs", fileName);
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                return JsonSerializer.Deserialize<T>(File.ReadAllText(path), options);
            }
            catch (JsonException e)
            {
                Debug.LogError("AMConfigsParser: cannot read " + path + ": " + e.Message);
                return null;
            }
        }
    }
}

/*
 * Reads the read-only app config and keeps a small integer record in the writable folder. Nothing
 * is cached between calls: each config getter parses app.properties again. Each version.json read
 * loads the whole file, and each set writes the whole file back. Resource version, open count and
 * API level are stored under fixed keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Newtonsoft.Json;
using UnityEngine;

namespace GameState
{
    // The app config is app.properties in StreamingAssets; the version record is version.json in
    // the writable folder, where a key never set reads 0.
    public class AppDataModel
    {
        static public PropertiesReader GetAppConfig()
        {
            // File.ReadAllText throws if app.properties is missing; there is no default config.
            return new PropertiesReader(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "app.properties")));
        }

        static public string AppConfig_GetString(string key, string defaultValue)
        {
            return GetAppConfig().GetString(key, defaultValue);
        }

        static public int AppConfig_GetInt(string key, int defaultValue)
        {
            return GetAppConfig().GetInt(key, defaultValue);
        }

        static string VersionJsonPath
        {
            get { return Path.Combine(GamePath.WritablePath, "version.json"); }
        }

        static Dictionary<string, int> ReadVersionJson()
        {
            if (!File.Exists(VersionJsonPath))
                return new Dictionary<string, int>();
            return JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(VersionJsonPath));
        }

        static void WriteVersionJson(Dictionary<string, int> json)
        {
            Directory.CreateDirectory(GamePath.WritablePath);
            File.WriteAllText(VersionJsonPath, JsonConvert.SerializeObject(json));
        }

        static public void CreateVersionJson()
        {
            // Replaces any existing record with an empty object, so every key reads 0 afterwards.
            WriteVersionJson(new Dictionary<string, int>());
        }

        static public int GetVersionJsonByKey(string key)
        {
            int value;
            ReadVersionJson().TryGetValue(key, out value);
            return value;
        }

        static public void SetVersionJsonByKey(string key, int value)
        {
            // The read-modify-write keeps the other keys. For example, setting RESOURCE_VERSION to
            // 3 on {"OPEN_APP_COUNT":2} writes both keys.
            var json = ReadVersionJson();
            json[key] = value;
            WriteVersionJson(json);
        }

        static public int GetAppResourceVersion()
        {
            // Gives 0 when resource_version is missing or not an integer.
            return AppConfig_GetInt("resource_version", 0);
        }

        static public int GetResourceVersion()
        {
            return GetVersionJsonByKey("RESOURCE_VERSION");
        }

        static public void SetResourceVersion(int version)
        {
            SetVersionJsonByKey("RESOURCE_VERSION", version);
        }

        static public void SetOpenAppCount(int count)
        {
            SetVersionJsonByKey("OPEN_APP_COUNT", count);
        }

        static public void SetAPILevel()
        {
            // Stores only the major number of Environment.OSVersion, for example 10 for version
            // 10.0.x.
            SetVersionJsonByKey("API_LEVEL", Environment.OSVersion.Version.Major);
        }
    }
}

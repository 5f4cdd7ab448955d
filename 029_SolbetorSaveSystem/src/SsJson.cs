/*
 * Thin wrappers that pass values straight to Unity's JsonUtility for compact JSON in and out.
 */
using UnityEngine;

namespace Solbetor.SaveSystem
{
    public static class SsJson
    {
        public static string Serialize<T>(T value)
        {
            return JsonUtility.ToJson(value);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonUtility.FromJson<T>(json);
        }
    }
}

/*
 * Contract for reading and writing stored parameters by string key, for string, float, int, bool
 * and Vector3 values.
 */
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// 저장소의 읽기 쓰기 기능
    /// </summary>
    public interface ITaltaLorDataStorage
    {
        void SetParameter(string key, string value);
        void SetParameter(string key, float value);
        /// <summary>
        /// The index overloads address one element under a key by position. Only float, int and
        /// bool have them; string has neither an index nor an id form.
        /// </summary>
        void SetParameter(string key, int index, float value);
        void SetParameter(string key, int value);
        void SetParameter(string key, int index, int value);
        void SetParameter(string key, bool value);
        /// <summary>
        /// The id overloads address an entry under the key by a string id. Only bool and Vector3
        /// have them.
        /// </summary>
        void SetParameter(string key, string id, bool value);
        void SetParameter(string key, int index, bool value);
        void SetParameter(string key, Vector3 value);
        void SetParameter(string key, string id, Vector3 value);
        /// <summary>
        /// Each getter takes a default of its own result type, and that default picks the overload:
        /// GetParameter(key, 0) resolves to int, while GetParameter(key, 0f) resolves to float.
        /// </summary>
        string GetParameter(string key, string defaultValue);
        float GetParameter(string key, float defaultValue);
        float GetParameter(string key, int index, float defaultValue);
        int GetParameter(string key, int defaultValue);
        int GetParameter(string key, int index, int defaultValue);
        bool GetParameter(string key, bool defaultValue);
        bool GetParameter(string key, int index, bool defaultValue);
        bool GetParameter(string key, string id, bool defaultValue);
        Vector3 GetParameter(string key, Vector3 defaultValue);
        Vector3 GetParameter(string key, string id, Vector3 defaultValue);
    }
}

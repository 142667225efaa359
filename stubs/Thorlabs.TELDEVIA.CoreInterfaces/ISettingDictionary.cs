// Replaces ISetting and ISettingDictionary of the camera maker's Thorlabs.TELDEVIA.CoreInterfaces
// library: named settings (text, true/false, numbers, enums by name) that can be saved as JSON.
using System.Collections.Generic;

namespace Thorlabs.TELDEVIA.CoreInterfaces
{
    public interface ISetting
    {
        /// <summary>A string, a bool or a decimal.</summary>
        object Value { get; }
    }

    public interface ISettingDictionary : IEnumerable<KeyValuePair<string, ISetting>>
    {
        bool ContainsKey(string key);

        string GetAsString(string key, string defaultValue);

        bool GetAsBool(string key, bool defaultValue);

        decimal GetAsDecimal(string key, decimal defaultValue);

        T GetAsEnum<T>(string key, T defaultValue) where T : struct;

        void SetAsString(string key, string value);

        void SetAsBool(string key, bool value);

        void SetAsDecimal(string key, decimal value);

        void SetAsEnum<T>(string key, T value) where T : struct;

        string ToJSONString();

        /// <summary>Writes the settings to the file they were read from.</summary>
        void Save();
    }
}

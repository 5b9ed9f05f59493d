// Stand-in for UnityEngine.JsonUtility.FromJson: fills the serialized fields (public or [SerializeField]) by name.
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
                return (T)Read(document.RootElement, typeof(T));
        }

        // Strings, bools, numbers, arrays and objects; unknown keys are skipped.
        private static object Read(JsonElement e, Type type)
        {
            if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type.IsPrimitive) return Convert.ChangeType(e.GetDecimal(), type);
            if (type.IsArray)
            {
                object[] items = e.EnumerateArray().Select(item => Read(item, type.GetElementType())).ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }

            object target = Activator.CreateInstance(type, true);
            foreach (JsonProperty property in e.EnumerateObject())
            {
                // Nested object fields are filled whatever attributes their type has, whereas
                // Unity's JsonUtility reads a field of a custom class only when that class is
                // marked [Serializable].
                FieldInfo field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    field.SetValue(target, Read(property.Value, field.FieldType));
            }
            return target;
        }
    }
}

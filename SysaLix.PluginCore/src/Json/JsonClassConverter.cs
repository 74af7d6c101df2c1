/*
 * Serializes and deserializes plugin objects polymorphically by storing a class id with their
 * data. Reading buffers the JSON object and picks the concrete type in this order: the "$ClassId"
 * id through JsonConvertTypeManager, then Newtonsoft's "$type" name, then the requested type. It
 * then creates that type and fills it from the buffer. Writing first turns the value into a JSON
 * tree. It then walks that tree alongside the live object, matching JSON names to dictionary keys,
 * properties or fields, and adds the id to each nested object it can match to a flagged value.
 */
using SysaLix.Log;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace SysaLix.PluginCore.Json
{
    public class JsonClassConverter : JsonConverter
    {
        /// <summary>
        /// Written first into each object whose type has JsonSerializeFlagAttribute; when reading,
        /// it is resolved through JsonConvertTypeManager rather than as a type name.
        /// </summary>
        public const string DeserializeTypeFieldName = "$ClassId";

        /// <summary>
        /// Newtonsoft's own type-name property, read only when no class id is present; its text
        /// must be a name Type.GetType can resolve, or reading throws.
        /// </summary>
        public const string DefaultDeserializeTypeFieldName = "$type";

        /// <summary>
        /// Value types, primitives and sealed classes are refused even when flagged, so string is
        /// never handled here; abstract types and interfaces are always taken, and other classes
        /// need the flag attribute.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            if (objectType.IsValueType || objectType.IsPrimitive || objectType.IsSealed)
            {
                return false;
            }

            if (objectType.IsAbstract || objectType.IsInterface)
            {
                return true;
            }

            return objectType.GetCustomAttribute(typeof(JsonSerializeFlagAttribute)) != null;
        }

        public override bool CanWrite => true;

        public override bool CanRead => true;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Handled before JObject.Load, so a JSON null yields null instead of failing to load
            // as an object.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            try
            {
                // The whole object is buffered so its type properties can be read before any
                // instance exists.
                var jo = JObject.Load(reader);
                Type deserializeType;
                if (!jo.TryGetValue(DeserializeTypeFieldName, out var jtoken))
                {
                    if (jo.TryGetValue(DefaultDeserializeTypeFieldName, out var jtoken2))
                    {
                        deserializeType = Type.GetType(jtoken2.ToString(), true);
                        if (!objectType.IsAssignableFrom(deserializeType))
                        {
                            var err_msg = $"Deserialize Type<{objectType}> {DefaultDeserializeTypeFieldName}:{deserializeType} is not assignable to {objectType}";
                            LoggerHelper.Error(err_msg, null);
                            throw new JsonSerializationException(err_msg);
                        }
                    }
                    else
                    {
                        // Interfaces also report IsAbstract, so both need a type property; a
                        // concrete requested type falls back to itself.
                        if (objectType.IsAbstract)
                        {
                            var err_msg = $"Deserialize Type<{objectType}> No {DeserializeTypeFieldName} found in {jo}";
                            LoggerHelper.Error(err_msg, null);
                            throw new JsonSerializationException(err_msg);
                        }

                        deserializeType = objectType;
                    }
                }
                else
                {
                    string classid = jtoken.ToString();
                    if (!JsonConvertTypeManager.TryGetSerializeType(classid, out deserializeType))
                    {
                        // An unknown id is not an error: the value becomes null with a warning,
                        // and the rest of the document still loads.
                        LoggerHelper.Warn($"Deserialize Type<{objectType}> {DeserializeTypeFieldName}:{classid} not found in assembly!");
                        return null;
                    }
                }

                // Passing true allows a non-public parameterless constructor; a type without any
                // parameterless constructor throws here.
                var obj = Activator.CreateInstance(deserializeType, true);
                using (var jr = jo.CreateReader())
                {
                    // A fresh reader over the buffered object is needed because the original
                    // reader has already moved past it.
                    serializer.Populate(jr, obj);
                }

                return obj;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error($"Deserialize Type<{objectType}> Error!", ex);
                throw;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            try
            {
                // The serializer passed in is not used, so this converter does not run inside
                // FromObject; ids are added afterwards by walking the finished tree.
                var jtoken = JToken.FromObject(value);
                if (jtoken.Type != JTokenType.Object)
                {
                    // Arrays and plain values get no id at the top level.
                    jtoken.WriteTo(writer);
                }
                else
                {
                    var jo = (JObject)jtoken;
                    SetSerializeClassAttrbute(jo, value);
                    jo.WriteTo(writer);
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error($"Serialize Type<{value?.GetType()}> Error!", ex);
                throw;
            }
        }

        private static void SetSerializeClassAttrbute(JObject jo, object value)
        {
            if (value == null)
            {
                return;
            }

            Type valueType = value.GetType();
            SetSerializeClassId(jo, valueType);

            // The id was added before this loop; its value is a string, so the switch skips it.
            foreach (var jop in jo)
            {
                JToken jtoken = jop.Value;
                string propName = jop.Key;
                JTokenType type = jtoken.Type;
                switch (type)
                {
                    case JTokenType.Object:
                        // The JSON name is used as the member name; if they differ, the lookup
                        // yields null and no ids are added below that point.
                        object subObj = GetMemberValue(valueType, value, propName);
                        SetSerializeClassAttrbute((JObject)jtoken, subObj);
                        break;

                    case JTokenType.Array:
                        var subarr = (GetMemberValue(valueType, value, propName) as IEnumerable)?.Cast<object>();
                        var subarr_jos = jtoken.Children().ToArray();
                        for (int i = 0; i < subarr_jos.Length; i++)
                        {
                            // Non-object items are skipped but still advance i, so positions stay
                            // aligned: in [1, {...}] the object pairs with the collection's second
                            // element.
                            if (!(subarr_jos[i] is JObject item_jo))
                            {
                                continue;
                            }

                            var itemvalue = subarr?.ElementAt(i);
                            SetSerializeClassAttrbute(item_jo, itemvalue);
                        }

                        break;
                }
            }
        }

        private static void SetSerializeClassId(JObject jobj, Type valueType)
        {
            if (jobj == null || valueType == null)
            {
                return;
            }

            var att = valueType.GetCustomAttribute<JsonSerializeFlagAttribute>();
            // Unflagged objects get no id, but the caller still visits their children.
            if (att == null)
            {
                return;
            }

            JProperty attr_classId = new JProperty((DeserializeTypeFieldName), att.ClassId);
            // AddFirst puts the id ahead of the data, so it is the first property a reader meets.
            jobj.AddFirst(attr_classId);
        }

        public static bool IsDictionary(Type type)
        {
            if (type == null)
            {
                return false;
            }

            // A generic type counts when its definition matches; a class such as MyMap :
            // Dictionary<string, int> is not generic, so the base-type walk below finds
            // Dictionary<string, int>.
            if (type.IsGenericType)
            {
                var defType = type.GetGenericTypeDefinition();
                if (defType.IsAssignableFrom(typeof(Dictionary<,>)) || defType.IsAssignableFrom(typeof(IDictionary<,>)))
                {
                    return true;
                }
            }
            else
            {
                return type.BaseType != null && IsDictionary(type.BaseType);
            }

            return false;
        }

        public static object GetDictionaryValue(Type dicType, object value, string dicKey)
        {
            object val = null;
            try
            {
                // The JSON name is the key as text; it is converted back to the key's own type.
                var pIndexer = dicType.GetProperty("Item");
                // For an int key, the name "5" becomes 5 before indexing; a missing key or failed
                // conversion throws and ends as null.
                return pIndexer.GetValue(value, new[] { TypeDescriptor.GetConverter(pIndexer.GetIndexParameters()[0].ParameterType).ConvertFromInvariantString(dicKey) });
            }
            catch (Exception)
            {
            }

            return val;
        }

        /// <summary>
        /// A dictionary's value under the key name, or else the property or field of that name.
        /// </summary>
        private static object GetMemberValue(Type valueType, object value, string name)
        {
            return IsDictionary(valueType) ? GetDictionaryValue(valueType, value, name) : GetPropertyOrFieldValue(valueType, value, name);
        }

        public static object GetPropertyOrFieldValue(Type valueType, object value, string name)
        {
            try
            {
                // Public members only, with a property taking precedence over a field of the same
                // name; any failure gives null.
                var p = valueType.GetProperty(name);
                if (p != null)
                {
                    return p.GetValue(value);
                }

                var fi = valueType.GetField(name);
                return fi?.GetValue(value);
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}

/*
 * Wraps Newtonsoft's JsonConvert in extension methods, with Serialize and Deserialize passing
 * JsonClassConverter so class ids are written and resolved on each round trip. The static
 * constructor installs process-wide default serializer settings the first time this class is used.
 * JSON text can also be turned into plain nested dictionaries and lists. Objects can be turned
 * into nested dictionaries built from their component-model properties.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SysaLix.PluginCore.Json
{
    public static class JsonSerializeExtensions
    {
        /// <summary>
        /// The converter holds no instance state, so one instance serves every call.
        /// </summary>
        public static JsonConverter DefaultConverter { get; private set; } = new JsonClassConverter();

        static JsonSerializeExtensions()
        {
            // Applies to the whole process: any later JsonConvert call or JToken.FromObject
            // without its own settings, including the one in JsonClassConverter.WriteJson, uses
            // these.
            JsonConvert.DefaultSettings = () =>
            {
                // Replace makes deserialization assign new collections rather than adding to ones
                // a constructor already filled, so default list items are not duplicated.
                return new JsonSerializerSettings()
                {
                    DateFormatHandling = DateFormatHandling.MicrosoftDateFormat,
                    DateFormatString = "yyyy-MM-dd HH:mm:ss fff",
                    ObjectCreationHandling = ObjectCreationHandling.Replace,
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    Formatting = Formatting.Indented,
                };
            };
        }

        /// <summary>
        /// 根据类实例输出json
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Serialize(this object value)
        {
            if (value == null)
            {
                // Null gives null rather than the JSON text "null".
                return null;
            }

            return JsonConvert.SerializeObject(value, DefaultConverter);
        }

        /// <summary>
        /// 序列化克隆
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static T SerializingClone<T>(this T source)
        {
            if (source == null)
            {
                return default(T);
            }

            // Deep copy by round trip: the class id restores derived types when T is abstract or
            // flagged, and members left out of the JSON are not copied.
            return Serialize(source).Deserialize<T>();
        }

        /// <summary>
        /// 根据类json字符串反序列化类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public static T Deserialize<T>(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                // Blank or whitespace text gives default(T) without parsing.
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(value, DefaultConverter);
        }

        public static bool IsDictionary(Type type)
        {
            // Unlike JsonClassConverter.IsDictionary, there is no base-type walk, so a non-generic
            // subclass of a dictionary gives false.
            if (!type.IsGenericType)
            {
                return false;
            }

            Type defType = type.GetGenericTypeDefinition();
            return defType.IsAssignableFrom(typeof(Dictionary<,>)) || defType.IsAssignableFrom(typeof(IDictionary<,>));
        }

        public static IDictionary<string, object> DeserializeToDictionary(this string value)
        {
            // Newtonsoft leaves nested objects as JObject and arrays as JArray here; for
            // {"a":[1,{"b":2}]}, a becomes a List holding 1 and a Dictionary with b.
            var dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(value);
            return DeserializeData(dict);
        }

        private static Dictionary<string, object> DeserializeData(JObject data)
        {
            return DeserializeData(data.ToObject<Dictionary<string, object>>());
        }

        private static Dictionary<string, object> DeserializeData(Dictionary<string, object> data)
        {
            // Keys are copied first because assigning data[key] while enumerating Keys would
            // invalidate the enumerator.
            foreach (string key in data.Keys.ToArray())
            {
                var value = data[key];
                if (value is JObject jobj)
                {
                    data[key] = DeserializeData(jobj);
                }

                if (value is JArray jarr)
                {
                    data[key] = DeserializeData(jarr);
                }
            }

            return data;
        }

        private static List<object> DeserializeData(JArray data)
        {
            var list_ret = new List<object>();
            foreach (var item in data)
            {
                if (item is JObject jobj)
                {
                    var item_dict = DeserializeData(jobj);
                    list_ret.Add(item_dict);
                }

                if (item is JArray jarr)
                {
                    var items = DeserializeData(jarr);
                    list_ret.Add(items);
                }

                if (item is JValue jvalue)
                {
                    // JSON values are unwrapped to their plain .NET value, and a JSON null adds
                    // null.
                    list_ret.Add(jvalue.Value);
                }
            }

            return list_ret;
        }

        public static IDictionary<string, object> ToDictionary<TSource>(this TSource source)
            where TSource : class, new()
        {
            if (source == null)
            {
                // The new() constraint only limits callers; a null reference is still rejected
                // here.
                throw new ArgumentNullException("source", "Unable to convert object to a dictionary. The source object is null.");
            }

            var dictionary = new Dictionary<string, object>();
            AddToDictionary(source, dictionary);
            return dictionary;
        }

        /// <summary>
        /// 添加方法
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dictionary"></param>
        private static void AddToDictionary(object source, Dictionary<string, object> dictionary)
        {
            foreach (System.ComponentModel.PropertyDescriptor property in System.ComponentModel.TypeDescriptor.GetProperties(source))
            {
                AddPropertyToDictionary(property, source, dictionary);
            }
        }

        private static void AddPropertyToDictionary(System.ComponentModel.PropertyDescriptor property, object source, Dictionary<string, object> dictionary)
        {
            object currentValue = property.GetValue(source);
            string propName = property.Name;
            Type propType = property.PropertyType;
            // Array types and string are sealed, so they are stored as they are, not expanded.
            if (propType.IsValueType || propType.IsPrimitive || propType.IsSealed)
            {
                dictionary.Add(propName, currentValue);
            }
            else if (propType.IsGenericType)
            {
                // Covariance does not cover value types, so List<int> is not IEnumerable<object>
                // and is stored as it is; List<Foo> becomes a list of dictionaries, and a null
                // value gives an empty list.
                var subarr = currentValue as IEnumerable<object>;
                if (subarr == null && currentValue is System.Collections.IEnumerable)
                {
                    dictionary.Add(propName, currentValue);
                    return;
                }

                var list_ret = new List<Dictionary<string, object>>();
                foreach (var item in subarr ?? (new List<object>()))
                {
                    Dictionary<string, object> item_dict = new Dictionary<string, object>();
                    AddToDictionary(item, item_dict);
                    list_ret.Add(item_dict);
                }

                dictionary.Add(propName, list_ret);
            }
            else if (propType.IsClass)
            {
                // A non-generic class becomes a nested dictionary; a property typed as a
                // non-generic interface matches no branch and adds no entry.
                var currentPropValue = new Dictionary<string, object>();
                AddToDictionary(currentValue, currentPropValue);
                dictionary.Add(propName, currentPropValue);
            }
        }
    }
}

/*
 * Extension helpers shared across the core. They cover lenient conversion of boxed values to
 * numbers and booleans that falls back to a default instead of throwing, and checks and
 * conversions for System.Drawing images. They also look up enum descriptions through
 * DescriptionAttribute, read properties, fields and dictionary indexers by reflection, drain
 * concurrent collections, and provide small bit, colour and string utilities. The methods share no
 * mutable state; the only static data are two lookup arrays. Many image and reflection helpers
 * swallow exceptions and return false or null, so callers must treat those results as
 * "unavailable" rather than as a real value.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Text;
using System.Collections.Concurrent;
using System.Reflection;
using System.ComponentModel;

namespace SysaLix.EVSCore.Common
{
    public static class SystemExtension
    {
        private static readonly int[] Powof10 = { 1, 10, 100, 1000, 10000, 100000, 1000000, 10000000, 100000000, 1000000000 };

        /// <summary>
        /// Returns defaultValue for null; otherwise parses input.ToString() as an int, so a boxed
        /// 42 or the string "42" both give 42, while "4.2", "abc" or text beyond the int range give
        /// defaultValue.
        /// </summary>
        public static int ParseInt(this object input, int defaultValue = 0)
        {
            if (input == null) return defaultValue;
            try
            {
                return int.Parse(input.ToString());
            }
            catch (Exception)
            {
            }
            if (!int.TryParse(input.ToString(), out var result))
            {
                result = defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Same contract as ParseInt but for long: null, unparseable or out-of-range text yields
        /// defaultValue.
        /// </summary>
        public static long ParseLong(this object input, long defaultValue = 0)
        {
            if (input == null) return defaultValue;

            if (!long.TryParse(input.ToString(), out var result))
            {
                result = defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Parses with the current culture's number format, so "1.5" can fail and return
        /// defaultValue on a system whose decimal separator is a comma.
        /// </summary>
        public static double ParseDouble(this object input, double defaultValue = 0)
        {
            if (input == null) return defaultValue;

            if (!double.TryParse(input.ToString(), out var result))
            {
                result = defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Same culture-dependent parsing as ParseDouble, with float range; null or unparseable
        /// text yields defaultValue.
        /// </summary>
        public static float ParseFloat(this object input, float defaultValue = 0)
        {
            if (input == null) return defaultValue;

            if (!float.TryParse(input.ToString(), out var result))
            {
                result = defaultValue;
            }

            return result;
        }

        /// <summary>
        /// bool.TryParse accepts only "True" or "False" in any letter case, so "1", "yes" or "on"
        /// return defaultValue.
        /// </summary>
        public static bool ParseBool(this object input, bool defaultValue = false)
        {
            if (input == null) return defaultValue;

            if (!bool.TryParse(input.ToString(), out var result))
            {
                result = defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Extensions tested against the end of a lowered file name by IsImageFileByExt; adding an
        /// entry here widens that check.
        /// </summary>
        private static string[] ImageExts = new[] { "bmp", "jpg", "jpeg", "png" };

        public static bool IsImageFileByExt(this string filename)
        {
            if (string.IsNullOrEmpty(filename)) return false;

            // The name is lowered and tested with EndsWith against the bare extension text, so
            // "photo.PNG" matches; no dot is required before the extension.
            return ImageExts.Any(x => filename.ToLower().EndsWith(x));
        }

        /// <summary>
        /// True only for a Bitmap whose pixel format is 8-bit indexed; any other object, null, or
        /// an exception while reading the format gives false.
        /// </summary>
        public static bool Is8Bitmap(this object input)
        {
            try
            {
                if (input is System.Drawing.Bitmap bmp)
                {
                    return bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same pattern as Is8Bitmap but for 24-bit RGB; every other format, non-bitmap or failure
        /// gives false.
        /// </summary>
        public static bool Is24Bitmap(this object input)
        {
            try
            {
                if (input is System.Drawing.Bitmap bmp)
                {
                    return bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts either 8-bit indexed or 24-bit RGB; formats such as 32-bit ARGB or 1-bit return
        /// false.
        /// </summary>
        public static bool Is8Or24Bitmap(this object input)
        {
            try
            {
                if (input is System.Drawing.Bitmap bmp)
                {
                    return bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed
                        || bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the last len characters: "ABCDEFG" with len 4 gives start 3 and "DEFG". Null,
        /// blank and strings of four characters or fewer come back unchanged, and Math.Max keeps
        /// the start at 0 when len exceeds the length.
        /// </summary>
        public static string SubStringRWidth(this string input, int len = 4)
        {
            if (string.IsNullOrWhiteSpace(input) || input.Length <= 4) return input;

            var startIndex = input.Length - len;
            return input.Substring(Math.Max(0, startIndex));
        }

        /// <summary>
        /// Falls back to defaultImage, which may itself be null, whenever IsValidImage rejects
        /// input; a valid image is returned as the same instance.
        /// </summary>
        public static System.Drawing.Image ToValidImage(this System.Drawing.Image input, System.Drawing.Image defaultImage = null)
        {
            if (!input.IsValidImage())
            {
                return defaultImage;
            }

            return input;
        }
        /// <summary>
        /// Valid means not null and a PixelFormat other than Undefined; reading PixelFormat on an
        /// unusable image can throw, which is caught and reported as invalid.
        /// </summary>
        public static bool IsValidImage(this System.Drawing.Image input)
        {
            try
            {
                return input != null && input.PixelFormat != System.Drawing.Imaging.PixelFormat.Undefined;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Maps a format name case-insensitively to a GDI+ ImageFormat; "jpg" and "jpeg" both give
        /// Jpeg, and null, empty or any unrecognised name falls back to Png.
        /// </summary>
        public static System.Drawing.Imaging.ImageFormat ToImageFormat(this string imageFormat)
        {
            if (string.IsNullOrEmpty(imageFormat))
            {
                return System.Drawing.Imaging.ImageFormat.Png;
            }

            if (imageFormat.ToLower() == "bmp")
            {
                return System.Drawing.Imaging.ImageFormat.Bmp;
            }
            else if (imageFormat.ToLower() == "png")
            {
                return System.Drawing.Imaging.ImageFormat.Png;
            }
            else if (imageFormat.ToLower() == "jpg" || imageFormat.ToLower() == "jpeg")
            {
                return System.Drawing.Imaging.ImageFormat.Jpeg;
            }

            return System.Drawing.Imaging.ImageFormat.Png;
        }

        /// <summary>
        /// Encodes the bitmap to a byte array through ImageConverter; null input and any failure
        /// during conversion both return null, so callers cannot tell them apart.
        /// </summary>
        public static byte[] ToBytes(this System.Drawing.Bitmap input)
        {
            try
            {
                if (input != null && input != null)
                {
                    var memoryStream = input;
                    var converter = new System.Drawing.ImageConverter();
                    return (byte[])converter.ConvertTo(memoryStream, typeof(byte[]));
                }
                return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Appends every item followed by the separator, then trims that separator from both ends:
        /// {"a","b"} builds "a,b," and returns "a,b". Trim removes all leading and trailing
        /// separators, so empty items at either end vanish too ({"", "b"} gives "b"). A null
        /// splitChar adds nothing between items, and a null sequence returns an empty string.
        /// </summary>
        public static string Join(this IEnumerable<string> inputs, char? splitChar = ',')
        {
            if (inputs == null) return string.Empty;

            StringBuilder sb = new StringBuilder();
            foreach (var item in inputs)
            {
                sb.AppendFormat("{0}{1}", item, splitChar);
            }
            return sb.ToString().Trim(splitChar.GetValueOrDefault());
        }

        /// <summary>
        /// Applies predicate only when condition is true, otherwise returns source as is; filtering
        /// stays deferred as with Where.
        /// </summary>
        public static IEnumerable<T> WhereIf<T>(this IEnumerable<T> source, bool condition, Func<T, bool> predicate)
        {
            if (!condition)
            {
                return source;
            }
            return source.Where(predicate);
        }

        /// <summary>
        /// Finds the enum member's field by its ToString name and returns the first
        /// DescriptionAttribute text, or the name itself when there is none. A value with no
        /// matching field, such as a combination of flags, gives a null field, so GetDescriptAttr
        /// returns null and the ToString text is used.
        /// </summary>
        public static string GetDescription(this System.Enum enumName)
        {
            string enumDescription;
            var descripts = enumName.GetType().GetField(enumName.ToString()).GetDescriptAttr();
            if (descripts != null && descripts.Length > 0)
            {
                enumDescription = descripts[0].Description;
            }
            else
            {
                enumDescription = enumName.ToString();
            }
            return enumDescription;
        }

        /// <summary>
        /// Returns null for a null field, otherwise the DescriptionAttributes declared directly on
        /// the field without searching inherited ones; an empty array means none.
        /// </summary>
        public static DescriptionAttribute[] GetDescriptAttr(this FieldInfo fieldInfo)
        {
            if (fieldInfo != null)
            {
                return (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
            }
            return null;
        }

        /// <summary>
        /// Reverse of GetDescription: scans T's public fields and returns the first whose first
        /// DescriptionAttribute text equals description, or, for fields without one, whose name
        /// equals it. The comparison is case-sensitive, and when nothing matches an
        /// ArgumentException carrying the description is thrown.
        /// </summary>
        public static T GetEnumName<T>(string description)
        {
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                DescriptionAttribute[] descripts = field.GetDescriptAttr();
                if (descripts != null && descripts.Length > 0)
                {
                    if (descripts[0].Description == description)
                    {
                        return (T)field.GetValue(null);
                    }
                }
                else
                {
                    if (field.Name == description)
                    {
                        return (T)field.GetValue(null);
                    }
                }
            }
            throw new ArgumentException(string.Format("{0} 未能找到对应的枚举.", description), "Description");
        }

        /// <summary>
        /// For an enum type, pairs each value with its GetDescription text as KeyValuePair entries
        /// in Enum.GetValues order; a non-enum type returns null rather than an empty list.
        /// </summary>
        public static ArrayList ToEnumArrayList(this Type type)
        {
            if (type.IsEnum)
            {
                ArrayList list = new ArrayList();
                var fields = System.Enum.GetValues(type);
                foreach (System.Enum field in fields)
                {
                    list.Add(new KeyValuePair<System.Enum, string>(field, field.GetDescription()));
                }
                return list;
            }
            return null;
        }

        /// <summary>
        /// Adds value only when key is absent and then returns what the dictionary holds, so an
        /// existing entry wins and the supplied value is discarded. A null key throws before the
        /// dictionary is touched.
        /// </summary>
        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));

            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, value);
            }
            return dictionary[key];
        }

        /// <summary>
        /// Drains the collection by repeated TryTake until Count reaches zero, disposing each
        /// removed item that implements IDisposable. Items added by other threads during the loop
        /// are drained too, and a failed TryTake just loops again.
        /// </summary>
        public static void Clear<T>(this IProducerConsumerCollection<T> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            while (collection.Count > 0)
            {
                T item;
                if (collection.TryTake(out item))
                {
                    (item as IDisposable)?.Dispose();
                }
            }
        }

        /// <summary>
        /// BlockingCollection does not implement IProducerConsumerCollection, so it needs this
        /// separate overload with the same drain-and-dispose loop.
        /// </summary>
        public static void Clear<T>(this BlockingCollection<T> blockingCollection)
        {
            if (blockingCollection == null)
            {
                throw new ArgumentNullException(nameof(blockingCollection));
            }

            while (blockingCollection.Count > 0)
            {
                T item;
                if (blockingCollection.TryTake(out item))
                {
                    (item as IDisposable)?.Dispose();
                }
            }
        }

        /// <summary>
        /// Wraps the int in a 32-bit BitArray with bit 0 as the least significant bit: 5 sets bits
        /// 0 and 2.
        /// </summary>
        public static BitArray ToBinary(this int numeral)
        {
            return new BitArray(new[] { numeral });
        }

        /// <summary>
        /// Inverse of ToBinary: copies up to 32 bits into one int, so a shorter array fills only
        /// the low bits, and bit 31 set gives a negative result. Longer arrays are rejected with
        /// ArgumentException.
        /// </summary>
        public static int ToInt(this BitArray binary)
        {
            if (binary == null)
                throw new ArgumentNullException(nameof(binary));
            if (binary.Length > 32)
                throw new ArgumentException("must be at most 32 bits long");

            var result = new int[1];
            binary.CopyTo(result, 0);
            return result[0];
        }

        /// <summary>
        /// Hue comes from Color.GetHue in degrees, saturation is 1 - min/max and value is max/255.
        /// For (100, 50, 50): max 100, min 50, saturation 0.5, value about 0.392. Black has max 0,
        /// so saturation is set to 0 instead of dividing by zero.
        /// </summary>
        public static HSV ToHSV(this System.Drawing.Color color)
        {
            int max = Math.Max(color.R, Math.Max(color.G, color.B));
            int min = Math.Min(color.R, Math.Min(color.G, color.B));

            return new HSV
            {
                Hue = color.GetHue(),
                Saturation = (max == 0) ? 0 : 1d - (1d * min / max),
                Value = max / 255d
            };
        }

        /// <summary>
        /// Null returns false. A non-generic type is judged by walking up its base-class chain,
        /// while a generic type is judged only by its own generic definition against
        /// Dictionary&lt;,&gt; and IDictionary&lt;,&gt;, without looking at its bases.
        /// </summary>
        public static bool IsDictionary(this Type type)
        {
            if (type == null)
            {
                return false;
            }
            if (!type.IsGenericType)
            {
                return type.BaseType != null && type.BaseType.IsDictionary();
            }
            var definition = type.GetGenericTypeDefinition();
            return definition.IsAssignableFrom(typeof(Dictionary<,>)) || definition.IsAssignableFrom(typeof(IDictionary<,>));
        }

        /// <summary>
        /// Reads the indexer property named "Item" of dicType on value, passing dicKey as a string
        /// argument. A missing indexer, a missing key, a key type other than string or any other
        /// failure all yield null, the same as a stored null.
        /// </summary>
        public static object GetDictionaryValue(this Type dicType, object value, string dicKey)
        {
            object result = null;
            try
            {
                var iprop = dicType.GetProperty("Item");
                result = iprop.GetValue(value, new object[] { dicKey });
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Tries a public property named name first and only then a public field, returning its
        /// value on value. Returns null when neither exists or reading throws, so a real null and a
        /// missing member look the same to the caller.
        /// </summary>
        public static object GetPropertyOrFieldValue(this Type valueType, object value, string name)
        {
            try
            {
                var property = valueType.GetProperty(name);
                if (property != null)
                {
                    return property.GetValue(value);
                }

                var field = valueType.GetField(name);
                if (field != null)
                {
                    return field.GetValue(value);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }


        /// <summary>
        /// False for a null or empty array; otherwise uses Enumerable.Contains, where a null
        /// equalityComparer means the default equality for T.
        /// </summary>
        public static bool IsOneOf<T>(this T obj, T[] values, IEqualityComparer<T> equalityComparer = null)
        {
            if (values == null || values.Length == 0) return false;

            return values.Contains(obj, equalityComparer);
        }
    }
}

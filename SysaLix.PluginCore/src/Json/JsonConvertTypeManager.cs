/*
 * Keeps a process-wide map from class-id string to type, which JsonClassConverter uses to choose
 * the concrete type when reading. Init scans every assembly already loaded into the app domain
 * that carries AssemblyJsonSerializeAttribute. It records each class there marked with
 * JsonSerializeFlagAttribute, so it must run after those assemblies are loaded.
 */
using SysaLix.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SysaLix.PluginCore.Json
{
    public static class JsonConvertTypeManager
    {
        private static Dictionary<string, Type> _jsonSerializeTypes = new Dictionary<string, Type>();

        public static bool TryGetSerializeType(string classId, out Type classType) => _jsonSerializeTypes.TryGetValue(classId, out classType);

        public static void Init()
        {
            try
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(x => x.GetCustomAttribute(typeof(AssemblyJsonSerializeAttribute)) != null);
                foreach (var item in assemblies)
                {
                    RegisterJsonSerializeTypes(item);
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("Cache JsonSerializeType Error!", ex);
                throw;
            }
        }

        private static void RegisterJsonSerializeTypes(Assembly assembly)
        {
            if (assembly == null)
            {
                return;
            }

            var types = (from c in assembly.GetTypes()
                         where c.IsClass && c.GetCustomAttribute(typeof(JsonSerializeFlagAttribute)) != null
                         select c);
            string classId;
            foreach (var clsType in types)
            {
                // The key is the Guid's ToString form, and the dictionary compares it
                // case-sensitively. Seeing the same type twice is ignored, but two different types
                // sharing one id throw and stop Init.
                classId = clsType.GetCustomAttribute<JsonSerializeFlagAttribute>().ClassId.ToString();
                if (!_jsonSerializeTypes.ContainsKey(classId))
                {
                    _jsonSerializeTypes.Add(classId, clsType);
                }
                else if (_jsonSerializeTypes[classId] != clsType)
                {
                    var err_msg = $"{classId} is duplicated, Type {clsType.FullName}";
                    LoggerHelper.Error(err_msg, null);
                    throw new ArgumentException(err_msg);
                }
            }
        }
    }
}

/*
 * Maps algorithm tool and preprocessor codes to concrete types found in the controller's own
 * assembly, and creates fresh instances of them by code. Init must run before any lookup: it
 * reflects over exported types carrying PreprocessorAttribute or AlgorithmToolAttribute, records
 * each type under its code and keeps a matching info object for listing. Tools and preprocessors
 * share one code table, so a code identifies at most one type of either kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SysaLix.PluginCore.Plugin;
using SysaLix.PluginCore.Json;
using SysaLix.EVSCore.Preprocessor;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 算法工具管理器
    /// </summary>
    public class AlgorithmController : IAlgorithmController
    {
        /// <summary>
        /// Defaults to the runtime class name, which the factory uses as this controller's key.
        /// </summary>
        public string Id { get; protected set; }

        /// <summary>
        /// Codes of both preprocessors and tools, returned as a new array.
        /// </summary>
        public string[] Codes => _dic.Keys.ToArray();

        private Dictionary<string, Type> _dic = new Dictionary<string, Type>();
        private List<AlgorithmToolInfo> _algorithmToolInfos = new List<AlgorithmToolInfo>();
        private List<Preprocessor.PreprocessorInfo> _preprocessors = new List<Preprocessor.PreprocessorInfo>();

        /// <summary>
        /// 算法工具插件信息
        /// </summary>
        public AlgorithmToolInfo[] AlgorithmToolInfos => _algorithmToolInfos.ToArray();

        /// <summary>
        /// 预处理器插件信息
        /// </summary>
        public Preprocessor.PreprocessorInfo[] PreprocessorInfos => _preprocessors.ToArray();

        public AlgorithmController()
        {
            Id = GetType().Name;
        }

        public IAlgorithmTool GetAlgorithmTool(string code)
        {
            if (_dic.TryGetValue(code, out Type t))
            {
                // Every call makes a new instance through the type's public parameterless
                // constructor; a code that maps to a preprocessor type yields null through the as
                // cast.
                return Activator.CreateInstance(t) as IAlgorithmTool;
            }

            return null;
        }

        public Preprocessor.IPreprocessor GetPreprocessor(string code)
        {
            if (_dic.TryGetValue(code, out Type t))
            {
                return Activator.CreateInstance(t) as Preprocessor.IPreprocessor;
            }

            return null;
        }

        public bool ContainsAlgorithm(string code)
        {
            return _dic.ContainsKey(code);
        }

        public virtual bool Init()
        {
            // GetType() is the runtime class, so a derived controller in another assembly scans
            // that assembly rather than this one.
            var types = GetType().Assembly.GetExportedTypes();

            IEnumerable<Type> preprocessorTypes = types.Where((type) =>
            {
                return Attribute.IsDefined(type, typeof(PreprocessorAttribute));
            });
            // Preprocessors are registered first, so a tool whose code matches a preprocessor's is
            // skipped.
            foreach (Type type in preprocessorTypes)
            {
                PreprocessorAttribute attr = Attribute.GetCustomAttribute(type, typeof(PreprocessorAttribute)) as PreprocessorAttribute;

                if (attr != null)
                {
                    Preprocessor.PreprocessorInfo pluginInfo = new Preprocessor.PreprocessorInfo(attr);
                    // The first type seen for a code wins and later duplicates are dropped
                    // silently; this also means a second Init call adds nothing.
                    if (!_dic.ContainsKey(attr.Code))
                    {
                        _dic.Add(attr.Code, type);
                        _preprocessors.Add(pluginInfo);
                    }
                }
            }


            IEnumerable<Type> toolTypes = types.Where((type) =>
            {
                return Attribute.IsDefined(type, typeof(AlgorithmToolAttribute));
            });
            foreach (var type in toolTypes)
            {
                AlgorithmToolAttribute attr = Attribute.GetCustomAttribute(type, typeof(AlgorithmToolAttribute)) as AlgorithmToolAttribute;

                if (attr != null)
                {
                    AlgorithmToolInfo pluginInfo = new AlgorithmToolInfo(attr);
                    if (!_dic.ContainsKey(attr.Code))
                    {
                        _dic.Add(attr.Code, type);
                        _algorithmToolInfos.Add(pluginInfo);
                    }
                }
            }


            return true;
        }

        public virtual void Uninit()
        {
        }
    }
}

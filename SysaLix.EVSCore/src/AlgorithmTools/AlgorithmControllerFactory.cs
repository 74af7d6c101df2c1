/*
 * Gathers every IAlgorithmController registered in the plugin container and routes code lookups to
 * the one that owns the code. Init must run first: it keys controllers by Id, initializes each,
 * then rejects any setup where two controllers claim the same code, which is what lets
 * GetAlgorithm and GetPreprocessor take the first match.
 */
using SysaLix.EVSCore.Preprocessor;
using SysaLix.PluginCore;
using SysaLix.PluginCore.Plugin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 算法工具管理器工厂
    /// </summary>
    public class AlgorithmControllerFactory : IAlgorithmControllerFactory, IInitiable
    {
        private Dictionary<string, IAlgorithmController> _controllers = new Dictionary<string, IAlgorithmController>();

        public IAlgorithmController[] Controllers()
        {
            return _controllers.Values.ToArray();
        }

        public IAlgorithmController GetController(string id)
        {
            if (id != null)
            {
                if (_controllers.ContainsKey(id))
                {
                    return _controllers[id];
                }
            }

            return null;
        }

        public IAlgorithmTool GetAlgorithm(string code)
        {
            // Returns null when no controller has the code; since Init rejects shared codes, at
            // most one controller can match.
            return _controllers.Values.FirstOrDefault((x) => x.ContainsAlgorithm(code))?.GetAlgorithmTool(code);
        }

        public Preprocessor.IPreprocessor GetPreprocessor(string code)
        {
            return _controllers.Values.FirstOrDefault(x => x.ContainsAlgorithm(code))?.GetPreprocessor(code);
        }

        public bool Init()
        {
            bool res = true;
            IEnumerable<IAlgorithmController> controllers = Container.Default.ResolveAll<IAlgorithmController>();

            foreach (IAlgorithmController item in controllers)
            {
                // Controllers with a repeated Id keep the first one resolved.
                if (!_controllers.ContainsKey(item.Id))
                {
                    _controllers.Add(item.Id, item);
                }
            }

            Dictionary<string, List<string>> dy = new Dictionary<string, List<string>>();

            foreach (var kv in _controllers)
            {
                // &= still calls Init on every controller after one returns false; the overall
                // result is false if any failed.
                res &= kv.Value.Init();

                foreach (var code in kv.Value.Codes)
                {
                    // Builds code to controller Ids, e.g. code X exposed by A and B gives X: [A,
                    // B].
                    if (!dy.ContainsKey(code))
                    {
                        List<string> names = new List<string>();
                        dy.Add(code, names);
                        names.Add(kv.Key);
                    }
                    else
                    {
                        dy[code].Add(kv.Key);
                    }
                }
            }

            StringBuilder sb = new StringBuilder();

            foreach (var kv in dy)
            {
                if (kv.Value.Count > 1)
                {
                    string names = string.Join(", ", kv.Value);

                    // The message then reads "A, B have the same code: X, ", one clause per shared
                    // code.
                    sb.Append($"{names} have the same code: {kv.Key}, ");
                }
            }

            if (sb.Length > 0)
            {
                // Thrown after every controller has already run Init, so they remain initialized.
                throw new ArgumentException(sb.ToString());
            }

            return res;
        }

        public void Uninit()
        {
            foreach (var kv in _controllers)
            {
                kv.Value.Uninit();
            }
        }

        public AlgorithmToolInfo[] AlgorithmToolInfos => _controllers.Values.SelectMany(x => x.AlgorithmToolInfos).ToArray();

        public PreprocessorInfo[] PreprocessorInfos => _controllers.Values.SelectMany((x) => x.PreprocessorInfos).ToArray();

        public AlgorithmToolInfo[] GetAlgorithmToolInfosByCategory(string categoryCode)
        {
            var ds = AlgorithmToolInfos.Where(d => d.CategoryCode == categoryCode).ToArray();

            // Ascending by Sequence, e.g. 999, 10, 50 becomes 10, 50, 999; equal values may end up
            // in any order.
            Array.Sort(ds, (x, y) => x.Sequence - y.Sequence);

            return ds;
        }
    }
}

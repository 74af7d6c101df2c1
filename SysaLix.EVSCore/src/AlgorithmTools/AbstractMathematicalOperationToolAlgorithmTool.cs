/*
 * Holds the script of a math operation tool and finds the other tools it reads by scanning the
 * script for a T followed by three digits.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SysaLix.EVSCore.AlgorithmTools
{
    public abstract class AbstractMathematicalOperationToolAlgorithmTool : AbstractAlgorithmTool, IMathematicalOperationTool
    {
        /// <summary>
        /// 脚本
        /// </summary>
        public string Script { get; set; }

        public virtual List<string> GetDependAlgorithmToolIDs()
        {
            List<string> res = new List<string>();
            // Each match becomes a bare id, e.g. "T001 + T002*T001" gives 001 and 002, minus any
            // equal to Id; "T1234" yields 123.
            var matches = Regex.Matches(Script, @"T\d{3}");
            foreach (Match match in matches)
            {
                string id = match.Value.Substring(1);
                if (id != Id && !res.Contains(id))
                {
                    res.Add(id);
                }
            }
            return res;
        }
    }
}

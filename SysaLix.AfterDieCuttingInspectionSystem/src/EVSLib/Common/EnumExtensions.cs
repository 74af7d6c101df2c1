/*
 * Generic extension that boxes a struct enum value to Enum and defers to the non-generic
 * GetDescription, so it can be called directly on typed enum values.
 */
using System;
using SysaLix.EVSCore.Common;

namespace SysaLix.EVSLib.Common
{
    /// <summary>
    /// 枚举扩展
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// 获取枚举值的描述([Description])，没有描述时返回枚举名
        /// </summary>
        public static string GetDescription<T>(this T value) where T : struct, Enum
        {
            return ((Enum)value).GetDescription();
        }
    }
}

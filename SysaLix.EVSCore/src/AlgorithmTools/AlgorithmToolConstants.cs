/*
 * Folder and file name under which the JSON store keeps the algorithm category list.
 */
namespace SysaLix.EVSCore.AlgorithmTools
{
    public static class AlgorithmToolConstants
    {
        public static readonly string AlgorithmCategoryFolder = "Config";
        public static readonly string AlgorithmCategoryFileName = "AlgorithmCategory";

    }
}

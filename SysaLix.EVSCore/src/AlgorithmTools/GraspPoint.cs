namespace SysaLix.EVSCore.AlgorithmTools
{
}

/*
 * A two-value result: Suc, or Failed_Unknown for an unspecified failure.
 */
namespace FistNet
{
    public enum GetAttachtResult
    {
        Suc,
        Failed_Unknown,
    }
}

/*
 * Comparison modes a check can apply, from containment and ranges to equality.
 */
namespace Zats.Services
{
    /// <summary>
    /// Comparison conditions
    /// </summary>
    public enum Conditions
    {
        Contains = 0,
        NotContains = 1,
        FromTo = 2,
        Equal = 3,
        NotEqual = 4
    }
}

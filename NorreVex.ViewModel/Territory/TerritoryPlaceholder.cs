/*
 * Declares an empty Territory class with no members, state or behavior.
 */
namespace NorreVex.ViewModel.Territory
{
    public class TerritoryPlaceholder
    {
    }
}

/*
 * Holds no members: an empty class in the SetupMaster namespace.
 */
namespace NorreVex.ViewModel.SetupMaster
{
    public class SetupMasterModule
    {
    }
}

namespace NorreVex.ViewModel
{
    /// <summary>
    /// Has no members; the report view models derive from ViewModelBase, not from this type.
    /// </summary>
    public class ReportViewModelStub
    {
    }
}

namespace NorreVex.ViewModel
{
    /// <summary>
    /// Has no members; the report view model below derives from ViewModelBase, not from this type.
    /// </summary>
    public class ReportViewModelStub
    {
    }
}

namespace WPF.Common
{
    /// <summary>
    /// What a grid row's command does: delete the row, or undo its delete.
    /// </summary>
    public enum StateDetail
    {
        TableChild, Canceled, Delete, UndoDelete
    }

    /// <summary>
    /// A screen with a detail grid the view drives: add a row, fill a row from a lookup pick, mark a
    /// row deleted or restore it, and set a column on every row.
    /// </summary>
    public interface IContainGridDetail
    {
        void AddNewGridRow();
        void PopulateGridItem(object item);
        void ManipulateGridItem(object item, int type);
        void AdjustGridCell(string type, bool status);
    }

    /// <summary>
    /// Base of the screens that find a header and then work on its rows.
    /// </summary>
    public abstract class ViewModelBaseFinder : ViewModelBase
    {
    }
}

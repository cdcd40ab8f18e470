// Stand-in for the two WPF types the screens use (WPF does not exist under Mono): Visibility, and
// MessageBox.Show(string), which shows the Windows Forms message box.
namespace System.Windows
{
    public enum Visibility
    {
        Visible, Hidden, Collapsed
    }

    public static class MessageBox
    {
        public static void Show(string messageBoxText)
        {
            System.Windows.Forms.MessageBox.Show(messageBoxText);
        }
    }
}

namespace WPF.Common.MessageView
{
    /// <summary>
    /// The framework's message views live in this namespace; the screens import it and use none.
    /// </summary>
    public enum MessageKind
    {
        Information
    }
}

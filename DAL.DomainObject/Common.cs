namespace DAL.DomainObject
{
    /// <summary>
    /// Holds the back-end service the screens call as Common.service; the host sets it at start.
    /// </summary>
    public static class Common
    {
        public static NorreVex.Stubs.NorreVexService service;
    }
}

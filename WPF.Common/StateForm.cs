namespace WPF.Common
{
    /// <summary>
    /// Every state name the screens use. The names a screen uses for the state the base sets on New,
    /// Edit or Delete share that state's value; every other name has a value of its own.
    /// </summary>
    public enum StateForm
    {
        Default,
        New,
        NEW = New, Add = New, Insert = New, StateNew = New, STATE_NEW = New, StateCreateNew = New, NewOption = New,
        Edit,
        EDIT = Edit, Update = Edit, StateEdit = Edit, STATE_EDIT = Edit, Change = Edit, EditOption = Edit,
        Delete,
        DELETE = Delete, StateDelete = Delete, DeleteOption = Delete,
        DEFAULT, DefaultOption, StateDefault, Normal, NORMAL, Index, INQUIRY, IDLE, UNDEFINED, STATE_INVALID,
        None, StateNone, Nothing, View, VIEW, Browse, BrowseLookup, FixedView, ReadOnly, Display, DISPLAY,
        Detail, List, Filter, QUERY, Cancel, STATE_CANCEL, APRV, Approve, ActiveData, AfterSaveOption, Copy,
        POSTED, STATE_POSTING, PRINT, Print, PrintAttended, Report, SAVED, Saved, SequenceProcess,
        StateCorrection, StateUpdate, Submit
    }

    public enum TCODEType
    {
        NONE, CD, DETAIL, MASTER, MasterProccess, OE, OEM, OEM03, OEM06, Primary, SALES, T, TCODE, TRN, Transaction
    }

    public enum GroupReport
    {
        NorreVex, CO, CashManagement, GLR, GROUP, Group, Group2, GROUP3, IMPORTEXPORT, MASTER, MarketingPlan, Mars,
        OPERATIONAL_EXPENSES_REPORTS, ORG, OperationalExpense, OtherReport, Pdd, Profiling, RO, RP_DELIVERY_EXPENSES
    }
}

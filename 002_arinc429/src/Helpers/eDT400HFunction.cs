namespace arinc429.Helpers
{
    /// <summary>
    /// The DT400H main view's functions, compared with FunctionSelected by value.
    /// </summary>
    public enum eDT400HFunction
    {
        CSAM,
        LBLTEST,
        REVB,
        REV5A,
        SAL330,
        SETUP
    }
}

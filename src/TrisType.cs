namespace WPFExcelReport
{
    /// <summary>
    /// A movement code: its sign in the balance and its description.
    /// </summary>
    public class TrisType
    {
        public string TrisCode;
        public string TrisDirect;
        public string Description;

        public TrisType(string code, string direct, string description)
        {
            TrisCode = code;
            TrisDirect = direct;
            Description = description;
        }
    }
}

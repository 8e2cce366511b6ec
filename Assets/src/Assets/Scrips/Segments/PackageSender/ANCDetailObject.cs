namespace PackageSender
{
    // The ANC100 get_detail answer: one announcement, with its content.
    public class ANCDetailObject
    {
        public ANCDetailObject() {}
        /// <summary>
        /// It is named data to match the answer's key, because JsonMapper maps by property name.
        /// </summary>
        public ANCData data { get; set; }
    }
}

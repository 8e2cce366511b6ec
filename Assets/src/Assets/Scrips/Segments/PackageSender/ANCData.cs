namespace PackageSender
{
    // One announcement of an ANC100 answer (a JsonMapper target).
    public class ANCData
    {
        public ANCData() {}
        /// <summary>
        /// JsonMapper matches these names to the answer's keys; a renamed one is left unset.
        /// </summary>
        public string id { get; set; }
        public string title { get; set; }
        public string url { get; set; }
        public string content { get; set; }
    }
}

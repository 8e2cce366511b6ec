namespace PackageSender
{
    // The args of an ANC100 request (written by JsonMapper.ToJson through ANCSender).
    public class ANCArgs
    {
        public ANCArgs() {}
        /// <summary>
        /// The property names are the JSON keys, so keep their exact lowercase spelling.
        /// </summary>
        public string userid { get; set; }
        public int start { get; set; }
        public int number { get; set; }
        public string id { get; set; }
    }
}

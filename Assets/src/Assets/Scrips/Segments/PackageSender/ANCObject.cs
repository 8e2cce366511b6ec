namespace PackageSender
{
    // The ANC100 list answer (get_list_announce, get_top_announce): msg set when there is nothing to show.
    public class ANCObject
    {
        public ANCObject() {}
        public string msg { get; set; }
        /// <summary>
        /// The names match the answer's JSON keys, which JsonMapper maps by name.
        /// </summary>
        public ANCData[] data { get; set; }
    }
}

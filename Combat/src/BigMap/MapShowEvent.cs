namespace BigMap
{
    /// <summary>
    /// Shows (with text S) or hides the map tip bar.
    /// </summary>
    public class MapShowEvent : GameEvent
    {
        public MapShowEvent(bool isShow, string s)
        {
            IsShow = isShow;
            S = s;
        }
        public bool IsShow { get; private set; }
        public string S { get; private set; }
    }
}

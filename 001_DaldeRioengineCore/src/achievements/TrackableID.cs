namespace DaldeRio.engineCore.achievements
{
    /// <summary>
    /// One id a TrackId achievement waits for, and whether it has been seen.
    /// </summary>
    public class TrackableID
    {
        public string ID;
        public bool Triggered;

        public TrackableID(string id)
        {
            ID = id;
        }
    }
}

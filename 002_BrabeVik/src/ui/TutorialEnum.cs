namespace BrabeVik.ui
{
    /// <summary>
    /// The pages of HowToPlay, in order; each value indexes HowToPlay.Pages.
    /// </summary>
    public enum TutorialEnum
    {
        MAIN1,
        MAIN2,
        SHARD1,
        SHARD2,
        POWERUPS,
    }
}

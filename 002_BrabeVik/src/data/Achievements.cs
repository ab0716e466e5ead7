namespace BrabeVik.data
{
    public class Achievements
    {
        /// <summary>Award ids, as indexed in achievement_data.</summary>
        public enum ACHIEVEMENT
        {
            GAME_COMPLETED = 4,
        }
    }
}

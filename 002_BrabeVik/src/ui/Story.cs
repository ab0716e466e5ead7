using DaldeRio.engineCore;
using DaldeRio.engineCore.ui;
using dataClasses.levelStructure;
using BrabeVik.objects;

namespace BrabeVik.ui
{
    /// <summary>
    /// Shown by Briefing's Enter Battle with the chosen level's data: loads that level and puts
    /// the engine in game mode.
    /// </summary>
    public class Story : MenuScreen
    {
        public override void onShow(object args = null)
        {
            base.onShow(args);

            LevelData level = args as LevelData;
            if (level == null)
                return;

            Level.LoadLevel(level);
            EngineCore.DoMode(EngineCore.EngineMode.Game);
        }
    }
}

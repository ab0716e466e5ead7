namespace DaldeRio.engineCore.cutscenes
{
    /// <summary>
    /// A cutscene the engine runs in place of the worlds while EngineCore.CurrentCutscene holds it.
    /// </summary>
    public class CutsceneBase
    {
        public virtual void update()
        {
        }

        public virtual void render()
        {
        }
    }
}

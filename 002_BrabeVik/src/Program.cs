namespace BrabeVik
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main(string[] args)
		{
            DaldeRio.engineCore.GameData.EDITOR = System.Array.IndexOf(args, "--editor") >= 0;
            // Disposing happens once Run returns or throws, releasing game resources.
            using (MainGame p_Game = new MainGame())
            {
                p_Game.Run();
            }
		}
	}
}

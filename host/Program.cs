// Starts the game in a console: the engine's part (see Session), reading one command a line from
// standard input. Options: --scene NAME, --screen WxH, --prefs FILE.
public static class Program
{
	public static void Main(string[] args)
	{
		string scene = "MainMenu";
		string prefs = "PlayerPrefs.txt";
		int width = 1024;
		int height = 768;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
			case "--scene":
				scene = args[i + 1];
				break;
			case "--prefs":
				prefs = args[i + 1];
				break;
			case "--screen":
				string[] size = args[i + 1].Split('x');
				width = int.Parse(size[0]);
				height = int.Parse(size[1]);
				break;
			}
		}
		Session session = new Session(System.Console.WriteLine, scene, width, height, prefs);
		string line;
		while (!session.Quit && (line = System.Console.ReadLine()) != null)
		{
			session.Execute(line);
		}
	}
}

// The host's part: starts the game at "MenuTest" and runs the frame loop on typed commands, one a
// line: wait S, tap X Y, down X Y, up X Y (screen pixels, or an object's name for its screen
// point), key escape, look, report TEXT, signin STATE, quit (also at the end of input).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Registration has to come before LoadScene, because mf_Register resets the host and registers
	/// "MenuTest" and "GameSetup". An unknown level name prints the list of names and exits with
	/// code 2 before any scene exists. With no argument, the level is "script".
	/// </summary>
	public static int Main(string[] args)
	{
		string strLevel = args.Length > 0 ? args[0] : "script";
		if (Array.IndexOf(Scenes.strLevels, strLevel) < 0)
		{
			Console.Error.WriteLine("LEVEL is one of: " + string.Join(", ", Scenes.strLevels));
			return 2;
		}
		Scenes.mf_Register(strLevel);
		EngineHost.LoadScene("MenuTest");

		string strLine;
		// The loop ends when the game sets bQuit or when input runs out. Each command's exception
		// is caught here, so a bad line prints "cannot run …" and reading goes on with the next
		// line.
		while (!EngineHost.bQuit && (strLine = Console.ReadLine()) != null)
		{
			try
			{
				Console.Write(mf_Run(strLine));
			}
			catch (Exception exception)
			{
				// ReplaceLineEndings keeps a multi-line exception message on one output line.
				Console.WriteLine("cannot run " + strLine + ": " + exception.Message.ReplaceLineEndings(" "));
			}
		}
		// If input ends without a quit, a "quit" is run anyway, so the output ends the same way as
		// after an explicit quit.
		if (!EngineHost.bQuit)
			Console.Write(mf_Run("quit"));
		return 0;
	}

	/// <summary>
	/// Runs one command and returns what it prints.
	/// </summary>
	public static string mf_Run(string strCommand)
	{
		// The line is split on spaces and tabs with empty entries dropped, so "  tap  3 4" gives
		// ["tap","3","4"]. A blank line gives no words and prints nothing.
		string[] strWords = strCommand.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (strWords.Length == 0)
			return "";
		switch (strWords[0])
		{
			// The seconds are parsed with the invariant culture, so "0.5" works under any locale.
			// A missing argument throws, and Main reports it.
			case "wait":
				EngineHost.RunSeconds(float.Parse(strWords[1], CultureInfo.InvariantCulture));
				return mf_Status();
			// A tap takes two frames: finger down for one, finger up for one. The point is
			// resolved again for the release, so a named object is looked up where it stands after
			// the first frame.
			case "tap":
				EngineHost.SetFinger(true, mf_ScreenPoint(strWords));
				EngineHost.RunFrame();
				EngineHost.SetFinger(false, mf_ScreenPoint(strWords));
				EngineHost.RunFrame();
				return "";
			case "down":
			case "up":
				EngineHost.SetFinger(strWords[0] == "down", mf_ScreenPoint(strWords));
				EngineHost.RunFrame();
				return "";
			case "key":
				// The key name is parsed ignoring case, so "escape" matches KeyCode.Escape. The
				// key is released without running another frame, so the release is only seen on
				// the next frame that runs.
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), strWords[1], true);
				EngineHost.SetKey(key, true);
				EngineHost.RunFrame();
				EngineHost.SetKey(key, false);
				return "";
			case "look":
				StringBuilder strLook = new StringBuilder();
				// Only objects active in the hierarchy are listed. Each shows its name, tag and
				// position, "hidden" when its Renderer is disabled, and its text in quotes when it
				// has a TextMesh.
				foreach (GameObject gameobj in EngineHost.SceneObjects())
				{
					if (!gameobj.activeInHierarchy)
						continue;
					Renderer renderer = gameobj.GetComponent<Renderer>();
					TextMesh textMesh = gameobj.GetComponent<TextMesh>();
					strLook.AppendLine("  " + gameobj.name + " [" + gameobj.tag + "] " + gameobj.transform.position + (renderer != null && !renderer.enabled ? " hidden" : "") + (textMesh != null ? " \"" + textMesh.text + "\"" : ""));
				}
				return strLook + mf_Status();
			case "report":
				// The words after "report" are joined again with single spaces, so runs of spaces
				// or tabs collapse. A bare "report" passes an empty string.
				Leaderboards.ReportScore(string.Join(" ", strWords, 1, strWords.Length - 1));
				return "";
			case "signin":
				// Only the second word is passed on. This needs an object tagged "GameData" that
				// holds a GameData.
				GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>().PlayerSignInStatus(strWords[1]);
				return "";
			case "quit":
				Application.Quit();
				return "quit" + Environment.NewLine;
			default:
				return "unknown command: " + strCommand + Environment.NewLine;
		}
	}

	/// <summary>
	/// With at least two words after the command, they are read as pixel x and y. Otherwise the
	/// second word is an object name, and the first active object with that name is projected
	/// through Camera.main, for example "tap Play". So "tap 5" is taken as a name and throws, and a
	/// bare "tap" throws on the missing word.
	/// </summary>
	static Vector2 mf_ScreenPoint(string[] strWords)
	{
		if (strWords.Length > 2)
			return new Vector2(float.Parse(strWords[1], CultureInfo.InvariantCulture), float.Parse(strWords[2], CultureInfo.InvariantCulture));
		foreach (GameObject gameobj in EngineHost.SceneObjects())
		{
			if (gameobj.name == strWords[1] && gameobj.activeInHierarchy)
				return Camera.main.WorldToScreenPoint(gameobj.transform.position);
		}
		throw new ArgumentException("no object named " + strWords[1]);
	}

	/// <summary>
	/// The scene, time, score, kills, enemies alive, the player's hit points, the shield and the
	/// equipped arrow.
	/// </summary>
	public static string mf_Status()
	{
		// The time is printed with two decimals in the invariant culture, for example "t=1.50".
		string strStatus = Application.loadedLevelName + " t=" + Time.time.ToString("F2", CultureInfo.InvariantCulture);
		GameObject gameobjManager = GameObject.FindGameObjectWithTag("GameManager");
		GameObject gameobjPlayer = GameObject.FindGameObjectWithTag("Player");
		// The game figures need both a GameManager-tagged and a Player-tagged object. In the menu
		// scene only the scene name and time appear.
		if (gameobjManager != null && gameobjPlayer != null)
		{
			GameManager gameManager = gameobjManager.GetComponent<GameManager>();
			Shoot shoot = gameobjPlayer.GetComponent<Shoot>();
			int iEnemiesAlive = 0;
			// Every Enemy-tagged object must carry an EnemyScript. Enemies in the Dead state are
			// left out of the count.
			foreach (GameObject gameobjEnemy in GameObject.FindGameObjectsWithTag("Enemy"))
			{
				if (gameobjEnemy.GetComponent<EnemyScript>().mf_GetEnemyState() != EnemyScript.EnemyStates.Dead)
					++iEnemiesAlive;
			}
			// The charge prints as current/needed, for example "charge=2/5".
			strStatus += " score=" + gameManager.mf_GetCurrentScore() + " kills=" + gameManager.mf_GetNumberOfEnemiesKilled() + " enemies=" + iEnemiesAlive
				+ " hp=" + shoot.iHitPoints + (shoot.mf_IsDead() ? " dead" : "") + " shield=" + (shoot.mf_IsProtectedByShield() ? "up" : "down")
				+ " charge=" + gameManager.mf_GetShieldCharge() + "/" + gameManager.iShieldChargeNeeded + " arrow=" + shoot.mv_EquippedArrow.name;
		}
		return strStatus + Environment.NewLine;
	}
}

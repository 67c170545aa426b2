using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part for the game's scripts: it fills the scene table, loads a scene,
/// runs frames and delivers the player's input lines (tap, wait, screen, pause, resume, quit).
/// </summary>
public static class PlayerHost
{
	public const string BootScene = "LogoScene";

	/// <summary>
	/// The game scenes, whose screens SceneManager opens; they hold no root component.
	/// </summary>
	private static readonly SceneType[] m_gameScenes = { SceneType.kLogin, SceneType.kMain, SceneType.kGame, SceneType.kEventStage, SceneType.kWeelkyRank };

	/// <summary>
	/// The scene files' root components, by scene name (the boot scene also holds the push,
	/// analytics and install-referrer objects).
	/// </summary>
	private static readonly string[][] m_sceneRoots =
	{
		new[] { BootScene, "ApplicationMain", "Onesignal", "SPASFirebase", "SpasInstallTracker" },
		new[] { "StageEditor", "StageEditorMain" },
		new[] { "EditorGameScene", "EditorGameMain" },
		new[] { "ScoreEditorScene", "ScoreEditorManager" },
	};

	/// <summary>
	/// The entries of the prefabs' serialized arrays and lists that the code counts on, by
	/// "Class.field".
	/// </summary>
	private static readonly Dictionary<string, int> m_prefabListSizes = new Dictionary<string, int>
	{
		{ "UIMainState.AttendanceButtons", 3 },
		{ "UIDailyReward.m_dailyRewardItems", 8 },
		{ "UIReward.m_rewardItems", 3 },
		{ "UISpecialRewardPopup.m_rewardImage", 4 },
		{ "UISpecialRewardPopup.m_textItemValues", 4 },
	};

	/// <summary>
	/// Where the prefabs hold the objects whose parent the code uses: "Class.field" -> path under
	/// the script's object.
	/// </summary>
	private static readonly Dictionary<string, string> m_prefabPaths = new Dictionary<string, string>
	{
		{ "UISpecialRewardPopup.m_textYellowButton", "YellowButton/m_textYellowButton" },
		{ "UISpecialRewardPopup.m_textGrayButton", "GrayButton/m_textGrayButton" },
	};

	/// <summary>
	/// The prefabs' animation events the code counts on: "Class.animator field.State" -> the
	/// function the clip calls on the script.
	/// </summary>
	private static readonly Dictionary<string, string> m_prefabAnimationEvents = new Dictionary<string, string>
	{
		{ "UIDailyReward.m_animator.Close", "aniEventDisableObject" },
	};

	/// <summary>
	/// The game's folder (001_PelbeLor), found upwards from the given folder.
	/// </summary>
	public static string FindDataPath(string from)
	{
		for (DirectoryInfo dir = new DirectoryInfo(from); dir != null; dir = dir.Parent)
		{
			string path = Path.Combine(dir.FullName, "001_PelbeLor");
			if (Directory.Exists(path))
			{
				return path;
			}
		}
		throw new DirectoryNotFoundException("001_PelbeLor not found above " + from);
	}

	/// <summary>
	/// Resets the engine on the game's folder and the given save folder, fills the scene table
	/// and loads the scene; its first frame runs with the next command.
	/// </summary>
	public static void Start(string dataPath, string persistentDataPath, string scene)
	{
		Directory.CreateDirectory(persistentDataPath);
		EngineHost.Reset(dataPath, persistentDataPath);
		foreach (SceneType gameScene in m_gameScenes)
		{
			EngineHost.SceneTable[SceneManager.GetSceneName(gameScene)] = null;
		}
		Assembly game = typeof(ApplicationMain).Assembly;
		foreach (string[] root in m_sceneRoots)
		{
			Type[] types = root.Skip(1).Select(name => game.GetType(name)).Where(type => type != null).ToArray();
			if (types.Length > 0)
			{
				EngineHost.SceneTable[root[0]] = types;
			}
		}
		foreach (KeyValuePair<string, int> size in m_prefabListSizes)
		{
			EngineHost.PlaceholderListSizes[size.Key] = size.Value;
		}
		foreach (KeyValuePair<string, string> path in m_prefabPaths)
		{
			EngineHost.PlaceholderPaths[path.Key] = path.Value;
		}
		foreach (KeyValuePair<string, string> animationEvent in m_prefabAnimationEvents)
		{
			EngineHost.PlaceholderAnimationEvents[animationEvent.Key] = animationEvent.Value;
		}
		EngineHost.LoadScene(scene);
	}

	/// <summary>
	/// Carries out one input line; returns false on quit.
	/// </summary>
	public static bool Run(string line, TextWriter output)
	{
		string[] words = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}

		switch (words[0])
		{
			case "tap":
				if (words.Length < 2)
				{
					output.WriteLine("usage: tap Class.Method [arg]");
					break;
				}
				Tap(words[1], words.Length > 2 ? words[2] : null, output);
				EngineHost.Step();
				break;
			case "wait":
				float seconds;
				if (words.Length < 2 || !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
				{
					output.WriteLine("usage: wait SECONDS");
					break;
				}
				EngineHost.RunSeconds(seconds);
				break;
			case "screen":
				Screen(output);
				break;
			case "pause":
			case "resume":
				// The device sends the game to the background and back.
				EngineHost.SetPaused(words[0] == "pause");
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
		}
		return true;
	}

	/// <summary>
	/// Calls a handler on the live component of that class, as a button bound to it in the
	/// prefab would.
	/// </summary>
	public static void Tap(string target, string arg, TextWriter output)
	{
		int dot = target.LastIndexOf('.');
		if (dot <= 0)
		{
			output.WriteLine("usage: tap Class.Method [arg]");
			return;
		}
		string className = target.Substring(0, dot);
		string methodName = target.Substring(dot + 1);
		// Class[Name] picks the component on the object of that name, where several are live.
		string objectName = null;
		int bracket = className.IndexOf('[');
		if (bracket > 0 && className.EndsWith("]"))
		{
			objectName = className.Substring(bracket + 1, className.Length - bracket - 2);
			className = className.Substring(0, bracket);
		}

		MonoBehaviour component = EngineHost.LiveBehaviours
			.Where(b => b.GetType().Name == className && (objectName == null || b.gameObject.name == objectName))
			.OrderByDescending(b => b.gameObject.activeInHierarchy)
			.FirstOrDefault();
		if (component == null)
		{
			output.WriteLine("no live " + className);
			return;
		}

		MethodInfo method = component.GetType()
			.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1))
			.FirstOrDefault();
		if (method == null)
		{
			output.WriteLine("no handler " + target + (arg == null ? "()" : "(arg)"));
			return;
		}

		object[] args = arg == null ? new object[0] : new[] { convert(arg, method.GetParameters()[0].ParameterType) };
		object result = method.Invoke(component, args);
		IEnumerator routine = result as IEnumerator;
		if (routine != null)
		{
			component.StartCoroutine(routine);
		}
	}

	private static object convert(string text, Type type)
	{
		if (type == typeof(string))
		{
			return text;
		}
		if (type.IsEnum)
		{
			return Enum.Parse(type, text);
		}
		return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Prints the open screens with the texts and on/off state of their serialized fields.
	/// </summary>
	public static void Screen(TextWriter output)
	{
		output.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		foreach (MonoBehaviour ui in EngineHost.LiveBehaviours.Where(b => b is UIBase && b.gameObject.activeInHierarchy))
		{
			output.WriteLine("[" + ui.GetType().Name + "]");
			printFields(ui, "  ", output);
		}
		foreach (UnityEngine.UI.Text toast in EngineHost.LiveBehaviours.OfType<UnityEngine.UI.Text>())
		{
			if (toast.gameObject.name == "Toast" && toast.gameObject.activeInHierarchy)
			{
				output.WriteLine("toast: " + toast.text);
			}
		}
	}

	/// <summary>
	/// Prints the serialized fields, the entries of an array or list of objects one by one; a part
	/// of the screen with a script of the game's own (not a screen itself) shows its fields beneath it.
	/// </summary>
	private static void printFields(object owner, string indent, TextWriter output)
	{
		foreach (FieldInfo field in serializedFields(owner.GetType()))
		{
			object value = field.GetValue(owner);
			IList list = value as IList;
			if (list is UnityEngine.Object[] || list != null && value.GetType().IsGenericType && typeof(UnityEngine.Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
			{
				for (int i = 0; i < list.Count; i++)
				{
					printEntry(field.Name + "[" + i + "]", list[i], indent, output);
				}
			}
			else
			{
				printEntry(field.Name, value, indent, output);
			}
		}
	}

	private static void printEntry(string name, object value, string indent, TextWriter output)
	{
		string text = describe(value);
		if (text == null)
		{
			return;
		}
		output.WriteLine(indent + name + ": " + text);
		MonoBehaviour part = value as MonoBehaviour;
		if (part != null && !(part is UIBase) && part.GetType().Assembly == typeof(UIBase).Assembly && indent.Length <= 2)
		{
			printFields(part, indent + "  ", output);
		}
	}

	private static IEnumerable<FieldInfo> serializedFields(Type type)
	{
		for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Texts a script finds among its children (not serialized) show too.
				if (field.IsPublic || field.IsDefined(typeof(SerializeField), false) || typeof(UnityEngine.UI.Text).IsAssignableFrom(field.FieldType) || typeof(TMPro.TMP_Text).IsAssignableFrom(field.FieldType))
				{
					yield return field;
				}
			}
		}
	}

	private static string describe(object value)
	{
		UnityEngine.Object obj = value as UnityEngine.Object;
		if (value is UnityEngine.UI.Text)
		{
			return onOff(obj) + " \"" + ((UnityEngine.UI.Text)value).text + "\"";
		}
		if (value is TMPro.TMP_Text)
		{
			return onOff(obj) + " \"" + ((TMPro.TMP_Text)value).text + "\"";
		}
		if (value is UnityEngine.UI.Toggle)
		{
			return onOff(obj) + (((UnityEngine.UI.Toggle)value).isOn ? " checked" : " unchecked");
		}
		if (value is UnityEngine.UI.InputField)
		{
			return onOff(obj) + " [" + ((UnityEngine.UI.InputField)value).text + "]";
		}
		if (value is GameObject || value is Component)
		{
			return obj == null ? null : onOff(obj);
		}
		if (value is string || value is ValueType)
		{
			return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}
		return null;
	}

	private static string onOff(UnityEngine.Object obj)
	{
		if (obj == null)
		{
			return "none";
		}
		GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
		return go.activeInHierarchy ? "on" : "off";
	}
}

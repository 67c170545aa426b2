using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part for the game's scripts: it fills the scene table, loads a scene,
/// runs frames and delivers the player's input lines (tap, type, key, wait, screen, pause, resume,
/// quit).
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
		{ "StageIcon.m_stars", 3 },
		{ "UIDailyReward.m_dailyRewardItems", 8 },
		{ "UIReward.m_rewardItems", 3 },
		// The event map's stage buttons, one for each stage of the event.
		{ "UIEventStage.m_stageButtonList", 3 },
		{ "UIResultPopUp.m_cashChestStars", 3 },
		{ "UISpecialRewardPopup.m_rewardImage", 4 },
		{ "UISpecialRewardPopup.m_textItemValues", 4 },
		// The editor's block count popup: the cells under its GridRect.
		{ "GridRect.EditorBlockCountItem", 20 },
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
	/// The game's folder (Assets, as Unity names it), found upwards from the given folder.
	/// </summary>
	public static string FindDataPath(string from)
	{
		for (DirectoryInfo dir = new DirectoryInfo(from); dir != null; dir = dir.Parent)
		{
			string path = Path.Combine(dir.FullName, "Assets");
			if (Directory.Exists(path))
			{
				return path;
			}
		}
		throw new DirectoryNotFoundException("Assets not found above " + from);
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
		// The editor scenes' input fields are tagged "input" (InputFieldNavigation's Tab steps
		// through them).
		EngineHost.SceneTags[typeof(TMPro.TMP_InputField)] = "input";
		// The block count popup shows while Tab is held.
		EngineHost.SceneHidden.Add(typeof(EditorBlockCountPopup));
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
			case "key":
				KeyCode key;
				if (words.Length < 3 || !Enum.TryParse(words[1], out key) || (words[2] != "down" && words[2] != "up"))
				{
					output.WriteLine("usage: key NAME down|up");
					break;
				}
				EngineHost.SetKey(key, words[2] == "down");
				EngineHost.Step();
				break;
			case "type":
				if (words.Length < 2)
				{
					output.WriteLine("usage: type FIELD [TEXT]");
					break;
				}
				TypeInto(words[1], words.Length > 2 ? words[2] : "", output);
				EngineHost.Step();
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

		MonoBehaviour component = find(className, objectName);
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
		// A click on a toggle switches it (to the handler's on/off argument, else on) before its
		// binding runs.
		UnityEngine.UI.Toggle toggle = component.GetComponentsInChildren<UnityEngine.UI.Toggle>(true).FirstOrDefault(t => t.gameObject == component.gameObject);
		if (toggle != null)
		{
			toggle.isOn = args.Length == 1 && args[0] is bool ? (bool)args[0] : true;
		}
		object result;
		try
		{
			result = method.Invoke(component, args);
		}
		catch (TargetInvocationException e)
		{
			// Unity logs an exception thrown by a handler, and the player goes on.
			Debug.LogException(e.InnerException);
			return;
		}
		IEnumerator routine = result as IEnumerator;
		if (routine != null)
		{
			component.StartCoroutine(routine);
		}
	}

	/// <summary>
	/// The live component of that class; with a key, the one on the object of that name or label
	/// (a text it shows), or at that path's end ("Parent/Child", a number standing for the child
	/// at that place).
	/// </summary>
	private static MonoBehaviour find(string className, string key)
	{
		MonoBehaviour found = EngineHost.LiveBehaviours
			.Where(b => b.GetType().Name == className && (key == null || matches(b.gameObject, key)))
			.OrderByDescending(b => b.gameObject.activeInHierarchy)
			.FirstOrDefault();
		Type type = typeof(ApplicationMain).Assembly.GetType(className);
		if (found != null || key == null || type == null)
		{
			return found;
		}
		// A scene object's component that no code has asked for yet: the scene object (a
		// placeholder) hands it out as the scene file would hold it.
		GameObject holder = EngineHost.LiveBehaviours.Select(b => b.transform.root).Distinct()
			.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject)
			.FirstOrDefault(g => g.activeInHierarchy && matches(g, key));
		return holder == null ? null : holder.GetComponent(type) as MonoBehaviour;
	}

	private static bool matches(GameObject go, string key)
	{
		string[] parts = key.Split('/');
		if (parts.Length == 1)
		{
			return go.name == key || go.GetComponentsInChildren<TMPro.TMP_Text>().Any(t => t.text == key)
				|| go.GetComponentsInChildren<UnityEngine.UI.Text>().Any(t => t.text == key);
		}
		Transform at = go.transform;
		for (int i = parts.Length - 1; i >= 0; --i, at = at.parent)
		{
			int place;
			if (at == null || (at.name != parts[i] && !(int.TryParse(parts[i], out place) && at.parent != null && at.parent.childCount > place && at.parent.GetChild(place) == at)))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Types the text into the input field (the field's text is replaced), as the player would.
	/// </summary>
	public static void TypeInto(string field, string text, TextWriter output)
	{
		MonoBehaviour input = find("TMP_InputField", field) ?? find("InputField", field);
		if (input is TMPro.TMP_InputField)
		{
			((TMPro.TMP_InputField)input).text = text;
		}
		else if (input is UnityEngine.UI.InputField)
		{
			((UnityEngine.UI.InputField)input).text = text;
		}
		else
		{
			output.WriteLine("no input field " + field);
		}
	}

	private static object convert(string text, Type type)
	{
		// "" stands for an empty text (an end-edit binding on an emptied field).
		if (text == "\"\"")
		{
			text = "";
		}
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
		if (!EngineHost.LiveBehaviours.Any(b => b is UIBase && b.gameObject.activeInHierarchy))
		{
			sceneObjects(output);
		}
		foreach (MonoBehaviour ui in EngineHost.LiveBehaviours.Where(b => b is UIBase && b.gameObject.activeInHierarchy))
		{
			output.WriteLine("[" + ui.GetType().Name + "]");
			printFields(ui, "  ", output);
			// The rows of its lists (a "Text" on a row under a scroll content), a taken reward marked.
			foreach (TMPro.TMP_Text row in ui.GetComponentsInChildren<TMPro.TMP_Text>().Where(t => t.gameObject.name == "Text" && t.transform.parent.parent != null && t.transform.parent.parent.name == "Content"))
			{
				Transform clear = row.transform.parent.Cast<Transform>().FirstOrDefault(t => t.name == "Clear");
				output.WriteLine("  row: " + row.text + (clear != null && clear.gameObject.activeSelf ? " (taken)" : ""));
			}
		}
		// The world map (scene content, not a screen): the player's icon, the stage and bonus stage icons.
		foreach (MainSceneInput map in EngineHost.LiveBehaviours.OfType<MainSceneInput>().Where(b => b.gameObject.activeInHierarchy))
		{
			Transform me = map.transform.Find("MYIconPivot");
			output.WriteLine("map: at y " + (-map.transform.localPosition.y) + ", me at " + me.localPosition);
		}
		foreach (StageIcon icon in EngineHost.LiveBehaviours.OfType<StageIcon>().Where(b => b.gameObject.activeInHierarchy))
		{
			output.WriteLine("  " + icon.gameObject.name + " at " + (icon.transform.parent.localPosition + icon.transform.localPosition) + ": "
				+ string.Join(", ", serializedFields(typeof(StageIcon)).Select(f => f.Name + " " + describe(f.GetValue(icon)))));
		}
		foreach (BonusStageIcon icon in EngineHost.LiveBehaviours.OfType<BonusStageIcon>().Where(b => b.gameObject.activeInHierarchy))
		{
			output.WriteLine("  " + icon.gameObject.name + " at " + (icon.transform.parent.localPosition + icon.transform.localPosition) + ": " + (icon.IsOpen ? "open" : "closed"));
		}
		// The board of the stage being played (scene content, not a screen).
		if (GameManager.Instance != null && GameManager.Instance.m_tileBoardView != null)
		{
			output.Write("board:\n" + GameManager.Instance.m_tileBoard);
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
				// A popup also shows the parts of its prefab that it finds by path (goals, stars, counts).
				if (field.IsPublic || field.IsDefined(typeof(SerializeField), false)
					|| typeof(UIPopupBase).IsAssignableFrom(type) && typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType))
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
		if (value is UnityEngine.UI.RawImage)
		{
			Texture texture = ((UnityEngine.UI.RawImage)value).texture;
			return onOff(obj) + (((UnityEngine.UI.RawImage)value).enabled && texture != null ? " texture " + texture.name : "");
		}
		if (value is GameObject[] || value is Component[])
		{
			return "[" + string.Join(", ", ((UnityEngine.Object[])value).Select(x => onOff(x))) + "]";
		}
		if (value is Transform && obj != null && ((Transform)value).childCount > 0)
		{
			// A group of buttons: each by name, shown or not.
			return onOff(obj) + " (" + string.Join(", ", ((Transform)value).Cast<Transform>().Select(x => x.name + " " + onOff(x))) + ")";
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

	/// <summary>
	/// A scene without screens (the editors) shows its canvases: each shown text, typed [text],
	/// toggle turned on, disabled button, sprite and tint, by object path; a list of like objects
	/// (a palette, the board's layers) on one line per row.
	/// </summary>
	private static void sceneObjects(TextWriter output)
	{
		GameObject selected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
		if (selected != null)
		{
			output.WriteLine("selected: " + pathOf(selected.transform));
		}
		foreach (Transform root in EngineHost.LiveBehaviours.Select(b => b.transform.root).Distinct().ToList())
		{
			dump(root, root.name, output);
		}
	}

	private static string pathOf(Transform t)
	{
		return t.parent == null ? t.name : pathOf(t.parent) + "/" + t.name;
	}

	private static void dump(Transform t, string path, TextWriter output)
	{
		if (!t.gameObject.activeSelf)
		{
			return;
		}
		string own = shown(t.gameObject);
		if (own.Length > 0)
		{
			output.WriteLine("  " + path + ": " + own);
		}
		List<Transform> children = t.Cast<Transform>().Where(c => c.gameObject.activeSelf).ToList();
		if (children.Count > 4 && children.Select(c => likeName(c.name)).Distinct().Count() == 1)
		{
			// Rows top to bottom by position (the board); a list without positions is one row.
			foreach (var row in children.GroupBy(c => c.localPosition.y).OrderByDescending(g => g.Key))
			{
				output.WriteLine("  " + path + ": " + string.Join(" ", row.OrderBy(c => c.localPosition.x).Select(summary)));
			}
			return;
		}
		foreach (Transform child in children)
		{
			dump(child, path + "/" + child.name, output);
		}
	}

	private static string likeName(string name)
	{
		return new string(name.Replace("(Clone)", "").Where(ch => !char.IsDigit(ch) && ch != '(' && ch != ')' && ch != ' ').ToArray());
	}

	private static string summary(Transform t)
	{
		IEnumerable<string> parts = new[] { shown(t.gameObject) }
			.Concat(t.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(summary))
			.Where(p => p.Length > 0 && p != ".");
		string text = string.Join("+", parts);
		return text.Length == 0 ? "." : text;
	}

	private static string shown(GameObject go)
	{
		List<string> values = new List<string>();
		foreach (Component c in go.GetComponentsInChildren<Component>(true).Where(x => x.gameObject == go))
		{
			if (c is TMPro.TMP_Text && ((TMPro.TMP_Text)c).text.Length > 0)
			{
				values.Add("\"" + ((TMPro.TMP_Text)c).text + "\"");
			}
			else if (c is UnityEngine.UI.Text && ((UnityEngine.UI.Text)c).text.Length > 0)
			{
				values.Add("\"" + ((UnityEngine.UI.Text)c).text + "\"");
			}
			else if (c is TMPro.TMP_InputField)
			{
				values.Add("[" + ((TMPro.TMP_InputField)c).text + "]");
			}
			else if (c is UnityEngine.UI.InputField)
			{
				values.Add("[" + ((UnityEngine.UI.InputField)c).text + "]");
			}
			else if (c is UnityEngine.UI.Toggle && ((UnityEngine.UI.Toggle)c).isOn)
			{
				values.Add("(on)");
			}
			else if (c is UnityEngine.UI.Button && !((UnityEngine.UI.Button)c).interactable)
			{
				values.Add("(disabled)");
			}
			else if (c is UnityEngine.UI.Image)
			{
				picture(((UnityEngine.UI.Image)c).sprite, ((UnityEngine.UI.Image)c).color, values);
			}
			else if (c is SpriteRenderer)
			{
				picture(((SpriteRenderer)c).sprite, ((SpriteRenderer)c).color, values);
			}
		}
		return string.Join(" ", values);
	}

	private static void picture(Sprite sprite, Color color, List<string> values)
	{
		if (sprite != null)
		{
			values.Add(sprite.name);
		}
		if (color != Color.white)
		{
			values.Add(tint(color));
		}
	}

	private static string tint(Color color)
	{
		return color == Color.gray ? "(grey)" : string.Format(System.Globalization.CultureInfo.InvariantCulture, "(tint {0:0.##},{1:0.##},{2:0.##})", color.r, color.g, color.b);
	}
}

// The engine's part for the game's scripts: it starts the first scene, runs frames and hands a
// user's taps, keys and calls to the scripts, one command a line. It holds no game rule.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Session
{
	/// <summary>
	/// One frame is 1/30 s, so "wait 1" runs 30 frames.
	/// </summary>
	private const float kFrameSeconds = 1f / 30f;

	private readonly System.Action<string> output;

	/// <summary>Starts a fresh world on the first scene; every line printed goes to output.</summary>
	public Session(System.Action<string> output, string scene = "MainMenu", int width = 1024, int height = 768, string prefsFile = "PlayerPrefs.txt")
	{
		this.output = output;
		Engine.Output = output;
		// The output and scene builder are given to Engine before Reset and the first LoadScene
		// run.
		Engine.BuildScene = Scenes.Build;
		Engine.Reset(prefsFile, width, height);
		Engine.LoadScene(scene);
		// Initializers run only once the first scene has been built.
		Engine.RunInitializers();
	}

	/// <summary>True once the game has quit or the user typed quit.</summary>
	public bool Quit
	{
		get { return Engine.quitRequested; }
	}

	/// <summary>Runs one command line.</summary>
	public void Execute(string line)
	{
		// Words are split on spaces with empty entries dropped, so extra spaces are harmless, but
		// no argument can contain a space.
		string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		try
		{
			Run(words[0], words.Skip(1).ToArray());
		}
		catch (System.Exception e)
		{
			// Methods run through reflection report their errors wrapped in a
			// TargetInvocationException; it is unwrapped so the script's own exception is shown.
			// Any failure, including too few arguments, becomes one error line, and the session
			// goes on.
			System.Exception cause = e is TargetInvocationException ? e.InnerException : e;
			output("error: " + cause.GetType().Name + ": " + cause.Message);
		}
	}

	private void Run(string command, string[] args)
	{
		switch (command)
		{
		case "tap":
			// Only tap requires the object to be active.
			Tap(Find(args[0], true));
			break;
		case "key":
			// The key name must match a KeyCode member, case-sensitively.
			Engine.PressKey(System.Enum.Parse<KeyCode>(args[0]));
			break;
		case "wait":
			// Seconds are rounded to whole frames with a minimum of one, e.g. 0.1 s gives 3 frames
			// and 0 gives 1.
			for (int frames = System.Math.Max(1, (int)System.Math.Round(float.Parse(args[0], CultureInfo.InvariantCulture) / kFrameSeconds)); frames > 0; frames--)
			{
				Engine.Frame(kFrameSeconds);
			}
			break;
		case "call":
			Call(Find(args[0], false), args[1], args.Skip(2).ToArray());
			break;
		case "set":
			Set(Find(args[0], false), args[1], args[2]);
			break;
		case "tile":
			Scenes.Tile(int.Parse(args[0]), int.Parse(args[1]), int.Parse(args[2]));
			break;
		case "penguin":
			Scenes.Penguin(int.Parse(args[0]), int.Parse(args[1]), int.Parse(args[2]));
			break;
		case "show":
			// With no name, every root object is shown.
			Show(args.Length == 0 ? null : Find(args[0], false));
			break;
		case "quit":
			Engine.quitRequested = true;
			break;
		default:
			// An unknown command only prints a message.
			output("unknown command: " + command);
			break;
		}
	}

	/// <summary>An object by name, or by a path "A/B/C" from an object named A.</summary>
	private static GameObject Find(string name, bool activeOnly)
	{
		// Only the first slash splits, so "A/B/C" gives A and "B/C", and the rest goes to
		// FindChild whole.
		string[] path = name.Split('/', 2);
		// Among objects with the same name, active ones come first (false sorts before true);
		// OrderBy is stable, so ties keep their order in Engine.objects.
		GameObject found = Engine.objects.Where(o => o.name == path[0]).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
		if (found != null && path.Length > 1)
		{
			found = found.transform.FindChild(path[1])?.gameObject;
		}
		// A missing object, or an inactive one when activeOnly is set, throws, and Execute prints
		// it.
		if (found == null || (activeOnly && !found.activeInHierarchy))
		{
			throw new KeyNotFoundException("no active object " + name);
		}
		return found;
	}

	/// <summary>A press, then a tap, through the control's own input handling.</summary>
	private static void Tap(GameObject target)
	{
		IUIObject control = (IUIObject)target.GetComponent(typeof(IUIObject));
		if (control == null)
		{
			throw new KeyNotFoundException(target.name + " is not a control");
		}
		// A press is sent before the tap, each as its own POINTER_INFO.
		POINTER_INFO press = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS };
		control.OnInput(ref press);
		POINTER_INFO tap = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP };
		control.OnInput(ref tap);
	}

	private void Call(GameObject target, string methodName, string[] args)
	{
		foreach (MonoBehaviour script in Scripts(target))
		{
			// Scripts are tried in component order, and the first public method matching both name
			// and argument count is used.
			MethodInfo method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method != null)
			{
				ParameterInfo[] parameters = method.GetParameters();
				object result = method.Invoke(script, args.Select((a, i) => Convert(a, parameters[i].ParameterType)).ToArray());
				if (method.ReturnType != typeof(void))
				{
					// Only methods with a return value print it, formatted like show output.
					output(Format(result));
				}
				return;
			}
		}
		throw new KeyNotFoundException("no method " + methodName + " on " + target.name);
	}

	private static void Set(GameObject target, string memberName, string value)
	{
		foreach (MonoBehaviour script in Scripts(target))
		{
			// On each script a field wins over a property; a read-only property is skipped and the
			// next script is tried.
			FieldInfo field = script.GetType().GetField(memberName);
			PropertyInfo property = script.GetType().GetProperty(memberName);
			if (field != null)
			{
				field.SetValue(script, Convert(value, field.FieldType));
				return;
			}
			if (property != null && property.CanWrite)
			{
				property.SetValue(script, Convert(value, property.PropertyType));
				return;
			}
		}
		throw new KeyNotFoundException("no field " + memberName + " on " + target.name);
	}

	private static IEnumerable<MonoBehaviour> Scripts(GameObject target)
	{
		return target.components.OfType<MonoBehaviour>();
	}

	private static object Convert(string value, System.Type type)
	{
		if (type.IsEnum)
		{
			// Examples: an enum takes a member name such as "Red", a GameObject takes an object
			// name (inactive ones allowed), a component type takes that component from the named
			// object, and anything else is parsed culture-independently, so "0.5" gives 0.5.
			return System.Enum.Parse(type, value);
		}
		if (type == typeof(GameObject))
		{
			return Find(value, false);
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			return Find(value, false).GetComponent(type);
		}
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	private void Show(GameObject root)
	{
		// The roots are copied to a list first.
		foreach (GameObject gameObject in root == null ? Engine.objects.Where(o => o.transform.parent == null).ToList() : new List<GameObject> { root })
		{
			ShowTree(gameObject, 0);
		}
	}

	private void ShowTree(GameObject gameObject, int depth)
	{
		// Two spaces of indent per depth; "inactive" marks only objects switched off themselves,
		// not those under an inactive parent, and the position shown is the world position.
		string line = new string(' ', depth * 2) + gameObject.name + (gameObject.activeSelf ? "" : " inactive")
			+ " " + Format(gameObject.transform.position) + " scale " + Format(gameObject.transform.localScale);
		foreach (Component component in gameObject.components.Where(c => !(c is Transform)))
		{
			line += " | " + component.GetType().Name + Describe(component);
		}
		output(line);
		// The children are copied before walking them.
		foreach (Transform child in gameObject.transform.children.ToList())
		{
			ShowTree(child.gameObject, depth + 1);
		}
	}

	private static string Describe(Component component)
	{
		if (component is Renderer renderer)
		{
			Material material = renderer.sharedMaterial;
			return material == null ? "" : " material=" + material.name + " color=" + Format(material.color)
				+ " texture=" + material.mainTexture?.name + " offset=" + Format(material.mainTextureOffset);
		}
		if (component is Animation animation)
		{
			return " playing=" + animation.Playing;
		}
		string text = "";
		BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
		foreach (MemberInfo member in component.GetType().GetMembers(flags).Where(m => m is FieldInfo || m is PropertyInfo))
		{
			// Constants and members declared on the engine's base classes are skipped, so only the
			// script's own values show.
			if ((member as FieldInfo)?.IsLiteral == true || member.DeclaringType == typeof(Object) || member.DeclaringType == typeof(Component) || member.DeclaringType == typeof(Behaviour) || member.DeclaringType == typeof(MonoBehaviour))
			{
				continue;
			}
			try
			{
				object value = member is FieldInfo field ? field.GetValue(component) : ((PropertyInfo)member).GetValue(component);
				// Only simple values are printed; other values are left out.
				if (value is string || value is bool || value is int || value is float || value is System.Enum || value is Vector3 || value is Vector2 || value is Color)
				{
					text += " " + member.Name + "=" + Format(value);
				}
			}
			catch (System.Exception)
			{
			}
		}
		return text;
	}

	private static string Format(object value)
	{
		switch (value)
		{
		case float number:
			// Rounds to 3 decimals, e.g. 1.23456 prints as 1.235.
			return System.Math.Round(number, 3).ToString(CultureInfo.InvariantCulture);
		case Vector3 v:
			return "(" + Format(v.x) + ", " + Format(v.y) + ", " + Format(v.z) + ")";
		case Vector2 v:
			return "(" + Format(v.x) + ", " + Format(v.y) + ")";
		case Color c:
			return "(" + Format(c.r) + ", " + Format(c.g) + ", " + Format(c.b) + ", " + Format(c.a) + ")";
		case string s:
			return "\"" + s + "\"";
		case bool b:
			return b ? "true" : "false";
		default:
			// A null result prints as an empty string.
			return System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}

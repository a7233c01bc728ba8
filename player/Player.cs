// The host's part: starts the game on the engine stand-in and turns typed commands into the touches, clicks
// and device events a player would make; one frame runs after each command.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Player
{
	static GameObject pressed;
	static Vector2 finger;

	public static void Main(string[] args)
	{
		Start(args.Length > 1 ? int.Parse(args[0]) : 1920, args.Length > 1 ? int.Parse(args[1]) : 1080);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			if (!Run(line))
				break;
	}

	/// <summary>Loads mainMenu on a fresh engine and runs until it shows.</summary>
	public static void Start(int width, int height)
	{
		Screen.width = width;
		Screen.height = height;
		Scenes.Register();
		Engine.Reset();
		pressed = null;
		Application.LoadLevel("mainMenu");
		Engine.Frame();
		Engine.Frame();
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>Acts on one command line and runs a frame; false on quit.</summary>
	public static bool Run(string line)
	{
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
		int frames = 1;
		try
		{
			switch (words[0] + "/" + words.Length)
			{
			case "click/2":
			case "press/2":
			case "release/2":
				if (!Touchable(words[1], target))
					return true;
				if (words[0] != "release")
					target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				if (words[0] != "press")
					target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				if (words[0] == "click")
					target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				break;
			case "slide/3":
				if (target == null || target.GetComponent<UISlider>() == null)
					return Say("no slider named " + words[1]);
				target.GetComponent<UISlider>().sliderValue = Number(words[2]);
				break;
			case "touch/3":
				finger = new Vector2(Number(words[1]), Number(words[2]));
				Input.SetTouch(TouchPhase.Began, finger);
				pressed = HudHit(finger);
				if (pressed != null)
					pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				break;
			case "drag/3":
				finger = new Vector2(Number(words[1]), Number(words[2]));
				Input.SetTouch(TouchPhase.Moved, finger);
				break;
			case "lift/1":
				Input.SetTouch(TouchPhase.Ended, finger);
				if (pressed)
					pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				pressed = null;
				break;
			case "axis/3":
				Input.SetAxis(words[1], Number(words[2]));
				break;
			case "tilt/4":
				Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
				break;
			case "key/2":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				break;
			case "net/2":
				if (words[1] == "wifi")
					iPhoneSettings.internetReachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
				else if (words[1] == "carrier")
					iPhoneSettings.internetReachability = iPhoneNetworkReachability.ReachableViaCarrierDataNetwork;
				else if (words[1] == "none")
					iPhoneSettings.internetReachability = iPhoneNetworkReachability.NotReachable;
				else
					return Say("net takes wifi, carrier or none");
				break;
			case "pause/1":
			case "resume/1":
				Engine.Broadcast("OnApplicationPause", words[0] == "pause");
				break;
			case "place/5":
			case "place/6":
				if (target == null)
					return Say("no active object named " + words[1]);
				target.transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
				if (words.Length == 6)
					target.transform.rotation = Quaternion.Euler(0f, Number(words[5]), 0f);
				if (target.rigidbody)
					target.rigidbody.velocity = Vector3.zero;
				break;
			case "wait/2":
				frames = (int)Math.Round(Number(words[1]) * 60f);
				break;
			case "show/1":
			case "show/2":
				if (words.Length == 2 && target == null)
					return Say("no active object named " + words[1]);
				foreach (GameObject o in words.Length == 2 ? new System.Collections.Generic.List<GameObject> { target } : Engine.Roots())
					Show(o.transform, "");
				return true;
			case "quit/1":
				return false;
			default:
				return Say("unknown command: " + line.Trim());
			}
		}
		catch (FormatException)
		{
			return Say("not a number in: " + line.Trim());
		}
		catch (ArgumentException)
		{
			return Say("unknown key: " + line.Trim());
		}
		for (int i = 0; i < frames && !Engine.QuitRequested; i++)
			Engine.Frame();
		return !Engine.QuitRequested;
	}

	static bool Say(string text)
	{
		Console.WriteLine(text);
		return true;
	}

	// A touch goes to the object only where a collider lets it, as NGUI's raycast would.
	static bool Touchable(string name, GameObject target)
	{
		if (target == null)
			return !Say("no active object named " + name);
		BoxCollider box = target.GetComponent<BoxCollider>();
		if (box != null && !box.enabled)
			return !Say(name + " takes no touches now");
		return true;
	}

	static GameObject HudHit(Vector2 position)
	{
		GameObject hud = GameObject.Find("HudCamera");
		RaycastHit hit;
		if (hud != null && Physics.Raycast(hud.GetComponent<Camera>().ScreenPointToRay(position), out hit))
			return hit.collider.gameObject;
		return null;
	}

	static void Show(Transform t, string indent)
	{
		GameObject o = t.gameObject;
		if (!o.activeSelf)
			return;
		StringBuilder line = new StringBuilder(indent + o.name);
		foreach (Component c in o.GetComponents<Component>())
		{
			if (c is UILabel)
				line.Append(" label \"" + ((UILabel)c).text + "\"");
			if (c is UISlider)
				line.Append(" slider " + ((UISlider)c).sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
			if (c is UISlicedSprite)
				line.Append(" sprite " + ((UISlicedSprite)c).spriteName);
			if (c is UIWidget && ((UIWidget)c).color.r < 1f)
				line.Append(" colour " + ((UIWidget)c).color);
			if (c is Camera && ((Camera)c).enabled)
				line.Append(" camera on");
			if (c is Renderer && ((Renderer)c).enabled)
				line.Append(" renderer on");
			if (c is AudioSource)
				line.Append(" audio" + (((AudioSource)c).isPlaying ? " playing" : "") + " pitch " + ((AudioSource)c).pitch.ToString("0.00", CultureInfo.InvariantCulture));
			if (c is Rigidbody)
				line.Append(" at " + t.position + " speed " + ((Rigidbody)c).velocity.magnitude.ToString("0.0", CultureInfo.InvariantCulture));
		}
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i), indent + "  ");
	}
}

/*
 * Reads one command per line from standard input, carries it out on the loaded scene and writes
 * what it prints; Main first loads the Menu through Start. Build fills a scene from its level
 * name. Scene.Frame calls it through the Scene.build hook that Start sets, at the end of the frame
 * after Application.LoadLevel, so a "load" takes effect in the frame that Run steps afterwards.
 * Obj, Text, Image and Sound create objects that are in the scene unless marked prefab. Script
 * adds a script and fills its art fields, and Set wires fields by name, so one builder serves all
 * three ball scripts. Most commands end by running one frame; "wait" and "touch" run their own
 * frames, while "show" and the error replies run none.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds each scene in code, runs its frames and feeds it the commands read
/// from standard input (see README.md). Missing art is a blank placeholder named after its field.
/// </summary>
public static class Example
{
	/// <summary>
	/// Only these names are accepted by "load"; any other is refused before LoadLevel, so Build
	/// only receives a level it has a case for.
	/// </summary>
	static readonly string[] Levels = { "Menu", "Tutorial", "Loading", "2_PlayGame_08", "2_PlayGame_10", "2_PlayGame_12", "3_GameOver", "Score" };
	/// <summary>
	/// Bar colours in the order of the ball scripts' numbered bar fields: index i fills
	/// barObject_&lt;colour&gt; and barObject_&lt;i+1&gt;, so Blue is 1 and Yellow is 4.
	/// </summary>
	static readonly string[] Colors = { "Blue", "Green", "Red", "Yellow" };

	/// <summary>
	/// Reads until end of input, when ReadLine returns null; replies are written without an added
	/// newline because each one ends with its own.
	/// </summary>
	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) Console.Write(Run(line));
	}

	// Loads the Menu and runs its first frame.
	public static void Start()
	{
		// This must be set before the first load is handled, because the frame that Run steps
		// after queuing "load Menu" calls build at its end.
		Scene.build = Build;
		Run("load Menu");
		// The Menu was built at the end of the previous frame, so this is the frame in which its
		// scripts receive Start.
		Scene.Frame();
	}

	// Carries out one command; returns what it prints.
	public static string Run(string line)
	{
		// RemoveEmptyEntries lets extra spaces pass, and a blank line gives no words and prints
		// nothing; the argument rejoins the rest with single spaces, so names such as "Level Up"
		// still match.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string arg = string.Join(" ", words.Skip(1));
		// This is null outside the play scenes; "hit" and "leave" report that instead of sending
		// anything.
		GameObject ball = GameObject.Find("Ball");
		float x, y;
		switch (words[0])
		{
		case "load":
			if (!Levels.Contains(arg)) return "no scene " + arg + "\n";
			Application.LoadLevel(arg);
			break;
		case "wait":
			if (!Number(arg, out x)) return "not a number of seconds: " + arg + "\n";
			// Frames are 1/60 s, so the count is seconds × 60 rounded: "wait 0.3" runs 18 frames
			// and "wait 2.05" runs 123. Zero or a negative number runs none.
			for (int i = 0; i < Math.Round(x * 60); i++) Scene.Frame();
			return "";
		case "click":
			GameObject clicked = GameObject.Find(arg);
			if (clicked == null) return "no object " + arg + "\n";
			clicked.SendMessage("OnMouseDown");
			break;
		case "touch":
			if (words.Length != 3 || !Number(words[1], out x) || !Number(words[2], out y)) return "touch needs X Y\n";
			// The touch lasts for one frame only: it is cleared right after, so a script that
			// reads Input in Update sees it exactly once.
			Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) } };
			Scene.Frame();
			Input.touches = new Touch[0];
			return "";
		case "hit":
			// Only colliders of bars that have been copied into the scene have both a parent and a
			// colour tag; the prefab colliders are never in Scene.objects, so a hit needs a bar of
			// that colour on the ring.
			GameObject bar = Scene.objects.Find(o => o.tag == arg && o.transform.parent != null);
			if (ball == null || bar == null) return "no ball or no " + arg + " bar on the ring\n";
			ball.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = bar });
			break;
		case "leave":
			GameObject map = GameObject.Find("Map");
			if (ball == null || map == null) return "no ball or no ring\n";
			// The ball's scripts receive OnTriggerEnter2D with the ring's Collider2D, which Build
			// adds to every play scene's Map.
			ball.SendMessage("OnTriggerEnter2D", map.GetComponent(typeof(Collider2D)));
			break;
		case "show":
			return Show();
		default:
			return "unknown command " + words[0] + "\n";
		}
		// Commands that change state then run one frame, so Update, due coroutines and a queued
		// scene load all take effect before the next line is read.
		Scene.Frame();
		return "";
	}

	static bool Number(string text, out float value)
	{
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>
	/// Formats with at most two decimals and no trailing zeros, using a dot whatever the machine's
	/// culture: 0.333 gives "0.33" and 1.0 gives "1".
	/// </summary>
	static string F(float value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }

	static string Shown(Behaviour b) { return b.enabled ? "shown" : "hidden"; }

	static string Show()
	{
		StringBuilder s = new StringBuilder();
		// The first line gives the scene name, the master volume and the banner state; after it
		// comes one line per object in scene order.
		s.AppendLine("level " + Application.loadedLevelName + ", volume " + F(AudioListener.volume) + ", banner " + (AdMobPlugin.bannerShown ? "shown" : "hidden"));
		foreach (GameObject go in Scene.objects)
		{
			s.Append(go.name + ":");
			if (go.guiText != null) s.Append(" text \"" + go.guiText.text + "\" " + Shown(go.guiText));
			GUITexture image = go.guiTexture;
			if (image != null)
				s.Append(" texture " + (image.texture == null ? "none" : image.texture.name) + " colour " + F(image.color.r) + "," + F(image.color.g) + "," + F(image.color.b) + "," + F(image.color.a) + " " + Shown(image));
			SpriteRenderer sprite = (SpriteRenderer)go.GetComponent(typeof(SpriteRenderer));
			if (sprite != null) s.Append(" sprite " + (sprite.sprite == null ? "none" : sprite.sprite.name));
			// eulerAngles wraps the angle, so the turn always prints within 0 to 360 degrees.
			s.Append(" z " + F(go.transform.rotation.eulerAngles.z));
			if (go.rigidbody2D != null) s.Append(" speed " + F(go.rigidbody2D.velocity.magnitude));
			if (go.audio != null) s.Append(go.audio.isPlaying ? " sound playing at " + F(go.audio.volume) : " sound stopped");
			s.AppendLine();
		}
		return s.ToString();
	}

	// A new object, in the scene unless it is a prefab.
	static GameObject Obj(string name, bool prefab = false)
	{
		GameObject go = new GameObject(name);
		// Prefabs stay out of Scene.objects, so Find, Frame and Show ignore them; they only enter
		// the scene as copies made by Instantiate.
		if (!prefab) Scene.objects.Add(go);
		return go;
	}

	static GameObject Text(string name, string text, bool shown = true)
	{
		GUIText t = Obj(name).AddComponent<GUIText>();
		t.text = text;
		t.enabled = shown;
		return t.gameObject;
	}

	static GameObject Image(string name, bool shown = true)
	{
		GUITexture t = Obj(name).AddComponent<GUITexture>();
		// The texture is named after the object, and a script that swaps it changes the name that
		// Show and the tests read.
		t.texture = new Texture(name);
		t.enabled = shown;
		return t.gameObject;
	}

	static GameObject Sound(string name)
	{
		GameObject go = Obj(name);
		go.AddComponent<AudioSource>();
		return go;
	}

	// The menu music; it plays from the start of each scene.
	static GameObject Music()
	{
		GameObject music = Sound("PolygonEvolution_ost");
		music.audio.Play();
		return music;
	}

	// Adds a script, with a blank Texture or Sprite named after each of its art fields.
	static T Script<T>(GameObject go) where T : MonoBehaviour
	{
		T script = go.AddComponent<T>();
		// GetFields with no flags returns public fields only, so private art fields stay null.
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			if (f.FieldType == typeof(Texture)) f.SetValue(script, new Texture(f.Name));
			if (f.FieldType == typeof(Sprite)) f.SetValue(script, new Sprite(f.Name));
		}
		return script;
	}

	// Sets a public field of a script, where it has one of that name.
	static void Set(object script, string field, object value)
	{
		// GetField gives null when the script has no public field of that name, so each ball
		// script is wired only with the fields it declares.
		FieldInfo f = script.GetType().GetField(field);
		if (f != null) f.SetValue(script, value);
	}

	static void Build(string level)
	{
		switch (level)
		{
		case "Menu":
			Text("1_Score", "Score");
			Text("3_Settings", "Settings");
			GameObject click = Text("Click", "Click to start");
			StartGame start = Script<StartGame>(click);
			// The menu script is given a prefab, so each start click adds a "polygon(Clone)" to
			// the scene.
			start.polygon = Obj("polygon", true);
			start.buttonSound = Sound("button_sound");
			Script<colorChange>(click);
			Script<colorChange_texture>(Image("logo"));
			Image("logo_2");
			// These start hidden; clicking Click shows them.
			foreach (string name in new[] { "menu_arrow_left", "menu_arrow_right", "BestScore", "BestScore_int", "BestLevel", "BestLevel_int", "BestLevel_add", "btn_Back" })
				Text(name, name, false);
			Image("menu_text", false);
			Script<soundOnOffScript>(Image("music_on"));
			GameObject circle = Obj("circle");
			Script<SpinBG>(circle).rotateCircle = circle;
			Music();
			Script<AdmobScript_Show>(Obj("Admob"));
			break;
		case "Tutorial":
			Script<tutorial_script>(Image("tutorial"));
			Image("seq");
			break;
		case "Loading":
			Script<loadingTimer>(Obj("Map"));
			break;
		case "2_PlayGame_08":
		case "2_PlayGame_10":
		case "2_PlayGame_12":
			GameObject ring = Obj("Map");
			ring.tag = "Map";
			// The ring needs a collider for "leave" to pass to the ball.
			ring.AddComponent<Collider2D>();
			Script<SpinBG>(ring).rotateCircle = ring;
			GameObject ball = Obj("Ball");
			MonoBehaviour script = level == "2_PlayGame_08" ? Script<NewBallScript8>(ball)
				: level == "2_PlayGame_10" ? (MonoBehaviour)Script<NewBallScript10>(ball) : Script<NewBallScript12>(ball);
			ball.AddComponent<Rigidbody2D>();
			ball.AddComponent<SpriteRenderer>();
			ball.AddComponent<TrailRenderer>();
			Script<trailRendererShowing>(ball);
			Set(script, "mapsetObj", ring);
			Set(script, "ballSoundEffect", Sound("ball_sound"));
			Set(script, "ballStartSoundEffect", Sound("ball_start_sound"));
			Set(script, "particlePrefabs", Obj("particle", true));
			for (int i = 0; i < Colors.Length; i++)
			{
				// A bar, and the collider that the ball hits, tagged with the bar's colour.
				GameObject bar = Obj("bar_" + Colors[i], true);
				// The collider is tagged with the colour and hung under the bar: "hit" finds it by
				// that tag and parent, and Copy keeps the child when a bar is instantiated.
				GameObject collider = Obj(Colors[i] + " collider", true);
				collider.tag = Colors[i];
				collider.AddComponent<Collider2D>();
				collider.transform.parent = bar.transform;
				Set(script, "barObject_" + Colors[i], bar);
				Set(script, "barObject_" + (i + 1), bar);
			}
			Obj("BG").AddComponent<SpriteRenderer>();
			Text("Score_count", "0");
			Text("CountDown", "100");
			Text("Ready", "Ready");
			Text("Level_count", "1");
			Text("Level Up", "Level Up", false);
			Text("success", "Success!", false);
			Image("arrow");
			Image("Trophy-0201", false);
			Image("Trophy-0202", false);
			// This scene makes its own music object, which stopMenuBG acts on.
			Script<stopMenuBG>(Music());
			Script<AdmobScript_Hide>(Obj("Admob"));
			break;
		case "3_GameOver":
			Script<GameOverScript>(Obj("GameOver"));
			Script<ReStartGame>(Text("restart", "Restart"));
			Script<AdmobScript_Show>(Obj("Admob"));
			break;
		case "Score":
			GameObject score = Obj("Score");
			Script<ScoreScript>(score);
			Script<ScoreScript1>(score);
			Script<ScoreScript2>(score);
			// One set of score texts, trophy texts and a trophy image per stage, numbered 1 to 3.
			for (int n = 1; n <= 3; n++)
			{
				Text(n + "_BestScore_int", "0");
				Text(n + "_BestLevel_int", "0");
				Text("trophyText-0" + n, "No trophy yet");
				Text("trophyText_addon-0" + n, "100 hits in a run win one");
				Text("NumOfTrophy-0" + n, "", false);
				Image("Trophy-0" + n);
			}
			break;
		}
	}
}

// The start: does the engine's part for the game. It opens the main menu, then takes one command a line on standard
// input (README.md lists them) and runs one frame after each; quitting or the end of input ends it.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
	public const float FrameTime = 0.1f;

	public static void Main()
	{
		Start();
		string line;
		while(!Application.HasQuit && (line = Console.ReadLine()) != null)
		{
			Console.Write(Run(line));
		}
	}

	public static void Start()
	{
		Engine.BuildScene = Scenes.Build;
		Run("load S0_MainMenu");
	}

	public static string Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string reply = "";
		switch(words.FirstOrDefault())
		{
			case null: return "";
			case "show": return Show();
			case "wait":
				for(int i = (int)Math.Round(Number(words[1]) / FrameTime); i > 0; i--) Engine.Step(FrameTime);
				return "";
			case "load": Engine.Load(words[1]); break;
			case "click": reply = Click(words[1]); break;
			case "key": Engine.ReleaseKey(Enum.Parse<KeyCode>(words[1])); break;
			case "hold":
			case "release":
				Scenes.Ui.SendMessage("FncBtn" + char.ToUpper(words[1][0]) + words[1].Substring(1) + "Value", words[0] == "hold");
				break;
			case "drive": reply = Drive(words[1], words.Length > 2 ? Number(words[2]) : 0f); break;
			case "ram": reply = Drive("target", Number(words[1]), true); break;
			case "pref":
				// The scripts read these two as whole numbers and the rest as decimals.
				if(words[1] == "CurrentCarId" || words[1] == "CurrentMoney") PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
				else PlayerPrefs.SetFloat(words[1], Number(words[2]));
				break;
			default: return "unknown command: " + line + "\n";
		}
		Engine.Step(FrameTime);
		return reply;
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// On screen: active, and no panel above it closed by its Animator's Open bool.
	static bool Shown(GameObject go)
	{
		for(Transform each = go.transform; each != null; each = each.parent)
		{
			Animator animator = each.GetComponent<Animator>();
			if(!each.gameObject.activeInHierarchy || (animator != null && animator.Bools.ContainsKey("Open") && !animator.GetBool("Open"))) return false;
		}
		return true;
	}

	static string Click(string name)
	{
		GameObject go = GameObject.Find(name);
		Button button = go == null ? null : go.GetComponent<Button>();
		if(button == null || !button.interactable || !Shown(go)) return "can't tap " + name + "\n";
		Scenes.Ui.SendMessage("FncBtnPress", button);
		return "";
	}

	// The active mission marker, the mission 3 target car or the nearest collectible.
	static GameObject Goal(string place, GameObject car)
	{
		switch(place)
		{
			case "marker": return Object.FindObjectsOfType<SceneManager>()[0].Missions.FirstOrDefault(m => m.activeInHierarchy);
			case "target": return Object.FindObjectsOfType<EnemyVehicleDamage>().Select(e => e.gameObject).FirstOrDefault();
			default: return Object.FindObjectsOfType<Collectible>().Select(c => c.gameObject).OrderBy(c => Vector3.Distance(c.transform.position, car.transform.position)).FirstOrDefault();
		}
	}

	// The car arrives at the place moving at the speed; the engine then reports a collectible it touched, or the hit
	// when it rams the target.
	static string Drive(string place, float speed, bool ram = false)
	{
		GameObject car = GameObject.FindGameObjectWithTag("Player");
		GameObject goal = car == null ? null : Goal(place, car);
		if(goal == null) return "no " + place + " to drive to\n";
		Rigidbody body = car.GetComponent<Rigidbody>();
		if((body.constraints & RigidbodyConstraints.FreezePosition) != 0) return "the car is held in place\n";
		car.transform.position = goal.transform.position + (place == "target" ? new Vector3(3, 0, 0) : Vector3.zero);
		body.velocity = car.transform.forward * speed;
		if(place == "pickup") goal.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
		if(ram) goal.SendMessage("OnCollisionEnter", new Collision { gameObject = car, relativeVelocity = body.velocity });
		return "";
	}

	static string Show()
	{
		StringBuilder screen = new StringBuilder("scene " + Application.loadedLevelName + "\npanels:");
		foreach(GameObject panel in Engine.Objects.Where(o => o.name.StartsWith("Pnl_") && o.name != "Pnl_Fader" && Shown(o))) screen.Append(" " + panel.name);
		screen.Append("\n");
		foreach(Text text in Object.FindObjectsOfType<Text>().Where(t => t.text != "" && Shown(t.gameObject))) screen.Append(text.name + ": " + text.text + "\n");
		GameObject car = GameObject.FindGameObjectWithTag("Player");
		if(car != null) screen.Append("car at " + car.transform.position + "\n");
		return screen.ToString();
	}
}

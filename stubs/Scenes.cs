// Stand-in for the game's scenes and prefabs, which are engine files and not written here: for each
// level name it builds the objects that the scripts look up, with the names, tags, layers, boxes,
// clips and inspector fields they need, and it registers the Resources prefabs. Art and music are blank.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	// The touch controls stand 5 units in front of their camera, on layer 8.
	const int GuiLayer = 8, TitanLayer = 12;
	public static readonly string[] titanNames = { "15", "45", "50", "70" };

	/// <summary>Registers every level and prefab.</summary>
	public static void Register()
	{
		if (Application.levels.Count > 0)
			return;
		Application.levels["title"] = Title;
		Application.levels["selectLv"] = () => Select(1, "GUI_lv2", 6);
		Application.levels["selectLv2"] = () => Select(25, "GUI_lv1", -6);
		Application.levels["edit"] = Edit;
		for (int i = 1; i <= 48; i++)
		{
			int n = i;
			Application.levels[n.ToString()] = () => Stage(n);
		}
		Prefabs();
	}

	static GameObject Obj(string name, Vector3 pos, GameObject parent = null, string tag = "Untagged", int layer = 0)
	{
		GameObject g = new GameObject(name) { tag = tag, layer = layer };
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.localPosition = pos;
		g.transform.localRotation = Quaternion.identity;
		return g;
	}

	static GameObject Box(GameObject g, Vector3 size, bool trigger)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = size;
		b.isTrigger = trigger;
		return g;
	}

	static GameObject Button(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
	{
		return Box(Obj(name, new Vector3(x, y, 5), parent, tag, GuiLayer), new Vector3(1.5f, 1.5f, 1), false);
	}

	static T Add<T>(GameObject g) where T : Component, new() { return g.AddComponent<T>(); }

	static Camera MainCamera(Vector3 pos)
	{
		return Add<Camera>(Obj("Main Camera", pos, null, "MainCamera"));
	}

	static void Text(string name, string tag, float x, float y) { Add<TextMesh>(Obj(name, new Vector3(x, y, 5), null, tag)); }

	static void Music(GameObject g)
	{
		AudioSource a = Add<AudioSource>(g);
		a.loop = a.playOnAwake = true;
	}

	/// <summary>Fills each empty AudioSource field with a sound of its own name, as the inspector does.</summary>
	static void Sounds(GameObject root)
	{
		foreach (MonoBehaviour b in root.transform.GetComponentsInChildren<MonoBehaviour>())
			foreach (FieldInfo f in b.GetType().GetFields().Where(f => f.FieldType == typeof(AudioSource) && f.GetValue(b) == null))
				f.SetValue(b, Add<AudioSource>(Obj(f.Name, Vector3.zero, b.gameObject)));
	}

	static void Title()
	{
		Sounds(Add<SelectStage>(MainCamera(Vector3.zero).gameObject).gameObject);
		Add<Renderer>(Obj("Title", new Vector3(0, 2, 6)));
		Button("Start", 0, -1);
		Button("Exit", 0, -3);
	}

	static void Select(int first, string page, float pageX)
	{
		Sounds(Add<SelectStage>(MainCamera(Vector3.zero).gameObject).gameObject);
		for (int i = 0; i < 24; i++)
			Button((first + i).ToString(), -7 + i % 8 * 2, 3 - i / 8 * 2, null, "Bile");
		Button(page, pageX, -4);
	}

	static void Edit()
	{
		Sounds(Add<Customize>(MainCamera(Vector3.zero).gameObject).gameObject);
		Text("Text_point", "Bile", -6, 4);
		string[] stats = { "life", "attack", "speed", "jump", "wire" };
		for (int i = 0; i < stats.Length; i++)
		{
			Text("Text_" + stats[i], "Bile", -5, 2.5f - i * 1.7f);
			Text("Point_" + stats[i], "BileIn", 0, 2.5f - i * 1.7f);
			Button("Bt_" + stats[i], 4, 2.5f - i * 1.7f);
		}
		Button("Bt_ok", 6.5f, -4);
	}

	/// <summary>The player's character: its clips, and the two attack areas in front of it.</summary>
	static GameObject Chara(string name, GameObject parent)
	{
		GameObject chara = Obj(name, Vector3.zero, parent, "Chara");
		Animation a = Add<Animation>(chara);
		foreach (string clip in new[] { "work", "idol", "jump" })
			a.AddClip(clip, 1);
		a.AddClip("jumpAttack", 0.4f);
		a.AddClip("attack", 0.5f);
		a.AddClip("attack2", 0.5f);
		a.AddClip("attack3", 0.6f);
		a.AddClip("down", 1.5f);
		a.AddClip("keirei", 1.5f);
		foreach (float x in new[] { 0.5f, -0.5f })
			Add<ConPlayerAttack>(Box(Obj(x > 0 ? "AttackEriaR" : "AttackEriaL", new Vector3(x, 0, 0.8f), chara, "AttackEria"), Vector3.one, true));
		return chara;
	}

	static void Prefabs()
	{
		GameObject gui = Obj("GUI_Group", Vector3.zero);
		// Placed for a stage's camera, which stands at (0, 500, 0).
		Add<PosReset>(Button("GUI_Con", -5.5f, 497.5f, gui));
		Add<PosReset>(Button("GUI_CameraRot", 0, 497, gui));
		Button("GUI_Action", 6.5f, 500, gui);
		Button("GUI_Jump", 3.5f, 496.5f, gui);
		Button("GUI_Attack", 6.5f, 496.5f, gui);
		Add<TextMesh>(Obj("GUI_Life", new Vector3(-6, 504, 5), gui));
		Add<Renderer>(Obj("logo", new Vector3(0, 2, 5)));
		foreach (string name in new[] { "Block", "BlockBile" })
			Add<Rigidbody>(Add<WallPiece>(Box(Obj(name, Vector3.zero), Vector3.one, false)).gameObject);
		Add<ThisDestroy>(Obj("blood2", Vector3.zero));
		foreach (string name in new[] { "BGM_win", "BGM_lose", "BGM_mikasatan2" })
			Music(Obj(name, Vector3.zero));
		Chara("mikasanon", null);
		foreach (GameObject p in Engine.Active().Where(g => g.transform.parent == null).ToList())
		{
			Sounds(p);
			Resources.Add(p);
		}
	}

	/// <summary>
	/// A stage: the player's side, the arena, a building and one giant; stage 1 has a "15", 2 a
	/// "45", 3 a "50", 4 a "70", then the cycle again.
	/// </summary>
	static void Stage(int n)
	{
		GameObject pivot = Obj("CameraPivot", new Vector3(0, 1, 0));
		Obj("target", new Vector3(0, 0, 20), pivot);
		Camera cam = MainCamera(new Vector3(0, 500, 0));
		ConChara2 cc2 = Add<ConChara2>(cam.gameObject);
		cc2.cameraPivot = pivot.transform;
		GameObject player = Obj("Player", new Vector3(0, 1, 0), null, "Player");
		Add<CharacterController>(player);
		Add<CameraRelativeControl>(player);
		Add<FollowTransform>(pivot).targetTransform = player.transform;
		Add<PlayerAsimoto>(Box(Obj("asimoto", new Vector3(0, -1, 0), player), new Vector3(0.8f, 0.4f, 0.8f), true));
		Chara("Chara", player);
		GameObject wireB = Box(Obj("WireB", new Vector3(0, 1, 0)), Vector3.one * 0.5f, false);
		Add<RittaiKidou>(wireB);
		Add<Rigidbody>(wireB).isKinematic = true;
		GameObject wireA = Obj("WireA", new Vector3(0, 1, 0));
		Rigidbody bodyA = Add<Rigidbody>(wireA);
		bodyA.isKinematic = true;
		bodyA.useGravity = false;
		bodyA.drag = 10;
		SpringJoint joint = Add<SpringJoint>(wireA);
		joint.connectedBody = wireB.rigidbody;
		joint.spring = 40;
		Obj("wire2", Vector3.zero);
		Add<Renderer>(Obj("Black", new Vector3(0, 500, 4))).material.color = new Color(0, 0, 0, 0);
		Music(Obj("BGM", Vector3.zero));
		Box(Obj("Ground", new Vector3(0, -0.5f, 0)), new Vector3(1000, 1, 1000), false);
		Box(Obj("WallInCubeB", new Vector3(0, 20, -105)), new Vector3(420, 40, 2), false);
		Box(Obj("WallInCubeF", new Vector3(0, 20, 302)), new Vector3(420, 40, 2), false);
		Box(Obj("WallInCubeR", new Vector3(202, 20, 100)), new Vector3(2, 40, 420), false);
		Box(Obj("WallInCubeL", new Vector3(-202, 20, 100)), new Vector3(2, 40, 420), false);
		Box(Obj("WallCube", new Vector3(-30, 5, 40)), Vector3.one * 10, false);
		GameObject bile = Box(Obj("bile", new Vector3(30, 5, 10), null, "Bile"), Vector3.one * 10, false);
		Box(Obj("bileIn", new Vector3(0, -4, -5.5f), bile, "BileIn"), new Vector3(10, 2, 1), true);
		Sounds(Titan(titanNames[(n - 1) % 4], new Vector3(0, 0, 25)));
		Sounds(wireB);
		Sounds(player);
	}

	/// <summary>
	/// A giant named by its size h, facing the player: its body with the neck, head and weak point,
	/// its trace area, foot, grabbing hand and back. Each attack clip swings one part out to where
	/// the player stands within reach (h / 3 + 3 in front) and back.
	/// </summary>
	static GameObject Titan(string name, Vector3 pos)
	{
		float h = int.Parse(name), reach = h / 3 + 3;
		GameObject root = Box(Obj(name, pos), Vector3.one * 30, true);
		root.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
		Add<ConTitan>(root);
		GameObject body = Box(Obj("body", new Vector3(0, h / 2, 0), root, "TitanBody", TitanLayer), new Vector3(h / 3, h, h / 5), true);
		Add<TitanBodyAE>(body);
		GameObject neck = Obj("neck", new Vector3(0, h * 0.35f, 0), body);
		GameObject head = Box(Obj("head", new Vector3(0, h * 0.1f, 0), neck, "Untagged", TitanLayer), Vector3.one * (h / 5), true);
		Add<TitanHeadAE>(head);
		Add<ConTitanHead>(head);
		Vector3 nape = new Vector3(0, h * 0.35f, -h / 10 - 1);
		Add<ConTitanWeek>(Box(Obj("week", nape, body), Vector3.one * 8, true));
		// The solid part the wire sticks to: a pillar up the giant's back, centred on the nape.
		Box(Obj("nape", nape, body, "Untagged", TitanLayer), new Vector3(1.5f, 2 * h, 1.5f), false);
		Add<HeadTaceEria>(Box(Obj("trace", new Vector3(0, h / 2, 0), root), Vector3.one * 2 * h, true));
		GameObject foot = Box(Obj("foot", new Vector3(0, 1, h / 6), root, "Untagged", TitanLayer), new Vector3(h / 5, 2, h / 5), true);
		Add<TitanfootAE>(foot);
		GameObject hand = Box(Obj("hand", new Vector3(h / 4, 0, 0), body, "Untagged", TitanLayer), new Vector3(1, 0.5f, 0.5f), true);
		Add<ConTitanHold>(hand);
		Add<ConTitanWark>(Box(Obj("back", new Vector3(0, h / 2, 0), root), new Vector3(h / 3, h, h / 3), true));
		Animation a = Add<Animation>(root);
		Vector3 ground = new Vector3(0, 1 - h / 2, reach);
		a.AddClip("asimoto", 3, hand.transform, ground - hand.transform.localPosition);
		a.AddClip("tyuudan", 3, hand.transform, new Vector3(-h / 4, -h / 4, reach));
		a.AddClip("joudan", 3, hand.transform, new Vector3(-h / 4, 0, reach));
		a.AddClip("maepaku", 1.2f, head.transform, new Vector3(0, 1 - h * 0.95f, reach));
		a.AddClip("uepaku", 1.2f, head.transform, new Vector3(0, 1 - h * 0.95f, reach));
		a.AddClip("humituke", 1.2f, foot.transform, new Vector3(0, -0.5f, reach - h / 6));
		foreach (string clip in new[] { "headSliding", "roring", "hissatu" })
			a.AddClip(clip, 2, body.transform, new Vector3(0, -0.1f, 0) + ground);
		foreach (string clip in new[] { "walk", "stand" })
			a.AddClip(clip, 1);
		a.AddClip("down", 3);
		return root;
	}
}

// Stage select (scene 1): level 1's builder makes the objects its scripts look up; the data
// reaches CNetWork only through the server stand-in (Online.Push).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageSelectTests : IDisposable
{
	/// <summary>
	/// Created by Open on first use, or earlier by tests that set the system language first.
	/// </summary>
	Online online;
	CNetWork net { get { return online.net; } }
	/// <summary>
	/// online may still be null if a test failed before Open.
	/// </summary>
	public void Dispose() { online?.Dispose(); Host.Clear(); }

	static GameObject Off(string path) { GameObject go = Scene.Make(path); go.SetActive(false); return go; }
	static TextMesh Text(string path, string text = "") { TextMesh t = Scene.Make<TextMesh>(path); t.text = text; return t; }
	/// <summary>The object at "root/a/b" of the loaded scene, inactive ones included (an inactive root as the builder made it).</summary>
	static GameObject Get(string path)
	{
		// Splits at the first slash only, so parts[1] keeps the rest of the path for FindChild.
		string[] parts = path.Split(new[] { '/' }, 2);
		Transform root = (GameObject.Find(parts[0]) ?? Scene.Make(parts[0])).transform;
		return parts.Length == 1 ? root.gameObject : root.FindChild(parts[1]).gameObject;
	}
	static bool Shown(string path) { return Get(path).activeSelf; }
	static string Shows(string path) { return Get(path).GetComponent<TextMesh>().text; }
	static Camera Uicam { get { return GameObject.Find("Uicam").GetComponent<Camera>(); } }
	/// <summary>
	/// Taps the object's position through the UI camera.
	/// </summary>
	static void Tap(string path) { Scene.Tap(Uicam, Get(path)); }
	/// <summary>Takes the stage-select panel down (the menu's arrows work only then).</summary>
	static void PanelDown() { Get("UI_StageSelect").GetComponent<CUI_StageSelectScripts>().isactive = false; }

	/// <summary>
	/// A ranking row: name, distance and rank texts, three hidden medals and a flag renderer.
	/// </summary>
	static void Row(string path)
	{
		Text(path + "/name"); Text(path + "/distance"); Text(path + "/rank");
		foreach (string medal in new[] { "gold", "silver", "bronze" }) Off(path + "/rank/" + medal);
		Scene.Make<MeshRenderer>(path + "/flags");
	}

	/// <summary>
	/// A tappable arrow box with an active part, a hidden disable part and an overlay; uinumber
	/// selects what the arrow does.
	/// </summary>
	static CBtn_ArrowScript Arrow(string path, int number, Vector3 place)
	{
		GameObject arrow = Scene.Box(path, place, Vector3.one);
		Scene.Make(path + "/active");
		Off(path + "/disable");
		Scene.Make<MeshRenderer>(path + "/overlay");
		arrow.AddComponent<AudioSource>();
		CBtn_ArrowScript script = arrow.AddComponent<CBtn_ArrowScript>();
		script.uinumber = number;
		return script;
	}

	/// <summary>Scene 1 as the stage-select scripts look it up.</summary>
	static void Build()
	{
		// The UI camera that every Tap in this file goes through.
		Scene.Camera("Uicam", new Vector3(-40, 30, -100)).gameObject.AddComponent<AudioSource>();
		GameObject ui = Scene.Make("UI");
		ui.transform.Rotate(0, 180, 0);
		foreach (string p in new[] { "upside", "rightside", "lesftside/snsrank/scroll" }) Scene.Make("UI/" + p);
		foreach (string p in new[] { "downside/btn_archiment/new_image", "lesftside/snsrank/minipop/event4", "lesftside/snsrank/minipop/event1",
			"lesftside/snsrank/minipop", "lesftside/snsrank/popup", "eventpop", "loadingprogress", "restore" }) Off("UI/" + p);
		// The side panel starts at local x -11.5; btn_left slides it to -2 and back.
		Scene.Make("UI/lesftside").transform.localPosition = new Vector3(-11.5f, 0, 0);
		Text("UI/lesftside/snsrank/frame/distance"); Text("UI/lesftside/snsrank/frame/rank");
		Row("UI/lesftside/worldrank/frame"); Row("UI/lesftside/worldrank/scroll/frame"); Row("UI/lesftside/worldhardrank/scroll/frame");
		Off("UI/lesftside/worldrank/scroll/frame"); Off("UI/lesftside/worldhardrank/scroll/frame");
		// btn_left gets uinumber 3 and btn_menu gets 10.
		Arrow("UI/btn_left", 3, new Vector3(-30, 20, 0));
		Arrow("UI/btn_menu", 10, new Vector3(-26, 20, 0));
		ui.AddComponent<AudioSource>(); ui.AddComponent<AudioSource>();
		ui.AddComponent<CUIAnimation>();

		Off("UI_SubMenu/message/popup/End/GetItem/3");
		Scene.Make<CUI_SubMenu>("UI_SubMenu");

		GameObject select = Scene.Make("UI_StageSelect");
		// The panel is open at y 42.2; after PanelDown it slides to y 30, the height the inventory
		// and guide panels use when shut.
		select.transform.position = new Vector3(-56.36659f, 42.2f, 17f);
		GameObject list = Scene.Make("UI_StageSelect/stagelist");
		list.transform.localPosition = new Vector3(0, -2, -3.5f);
		list.AddComponent<AudioSource>();
		// Twelve stage buttons 3 units apart, so centring stage n puts the list at -(n − 1) × 3;
		// stage 4 gives -9, stage 9 gives -24 and stage 12 gives -33.
		for (int n = 1; n <= 12; n++)
		{
			string s = "UI_StageSelect/stagelist/stage" + n;
			foreach (string icon in new[] { "stage_disable", "stage_normal", "stage_clear", "stage_lock", "stage_select" }) Off(s + "/" + icon);
			Text(s + "/number", n.ToString());
			Scene.Make(s).transform.localPosition = new Vector3((n - 1) * 3, 0, 0);
			Scene.Make<BoxCollider>(s).size = new Vector3(2, 2, 1);
			CStageInfo info = Scene.Make<CStageInfo>(s);
			info.stage = "stage" + n;
			info.number = n;
			// Stage 3 forbids the start slot, so boost slot 3 is greyed while stage 3 is centred.
			info.isenableslot = n != 3;
		}
		Off("UI_StageSelect/stagelist/LockArea1"); Off("UI_StageSelect/stagelist/LockArea2");
		Text("UI_StageSelect/stagelist/relleypoints/name");
		// Relay marker template, kept hidden; copies named after friends are placed along the
		// list.
		Scene.Make<CRelleyPointFrame>("UI_StageSelect/stagelist/relleypoints").gameObject.SetActive(false);
		list.AddComponent<CStageListController>();
		Off("UI_StageSelect/stagelist_h");
		// Side arrows that move the list; tapping stage_rightside moves it five stages right.
		Scene.Box("UI_StageSelect/stage_leftside", new Vector3(-66, 47, 0), Vector3.one);
		Scene.Box("UI_StageSelect/stage_rightside", new Vector3(-46, 47, 0), Vector3.one);
		// Boost name for each slot, in slot order 1 to 5.
		string[] boosts = { "LuckyBox", "PetBot", "StartSlot", "FastBelt", "ItemUp" };
		for (int k = 1; k <= 5; k++)
		{
			string slot = "UI_StageSelect/items/boost_items" + k;
			Off(slot + "/Black");
			Scene.Make(slot + "/buttons/item" + k + "_button1");
			Off(slot + "/buttons/item" + k + "_button2"); Off(slot + "/buttons/item" + k + "_button3");
			// Counter boxes at x -76, -72, and so on up to -60 (−80 + k × 4) at y 55, one per
			// slot.
			Scene.Box(slot + "/buttons/Residual", new Vector3(-80 + k * 4, 55, 0), Vector3.one);
			Text(slot + "/buttons/Residual").gameObject.AddComponent<CResidual>().index = boosts[k - 1];
			// Ten hidden roulette icons per slot; only the chosen index is shown when the roulette
			// stops.
			for (int i = 0; i < 10; i++) Off(slot + "/Icon/" + i);
			Scene.Make<CItemRoulette>(slot + "/Icon");
		}
		Scene.Make<CBoostItemManage>("UI_StageSelect/items");
		select.AddComponent<CUI_StageSelectScripts>().isactive = true;

		Scene.Make("UI_Inventory").transform.position = new Vector3(-56.36659f, 30f, 21f);
		for (int set = 1; set <= 6; set++)
		{
			// Set s holds pieces 4s − 2 to 4s + 1: set 1 holds 2 to 5, set 3 holds 10 to 13 and
			// set 6 holds 22 to 25.
			for (int i = 4 * set - 2; i < 4 * set + 2; i++) Off("UI_Inventory/inve" + set + "/" + i);
			foreach (string box in new[] { "complete", "collect", "empty" }) Off("UI_Inventory/inve" + set + "/backbox/" + box);
		}
		for (int i = 0; i < 8; i++)
		{
			// Eight piece counters, each with a normal and an "_s" popup page of the same index.
			Scene.Box("UI_Inventory/pieces/piece" + i, new Vector3(-80 + i * 3, 30, 0), Vector3.one);
			Text("UI_Inventory/pieces/piece" + i).gameObject.AddComponent<CShowInvenNumbers>().index = i;
			Scene.Make("UI_Inventory/popup/" + i + "/art"); Off("UI_Inventory/popup/" + i);
			Scene.Make("UI_Inventory/popup_s/" + i + "/art"); Off("UI_Inventory/popup_s/" + i);
		}
		Off("UI_Inventory/popup_s/FXExplosion_ring_sub");
		foreach (string p in new[] { "popup", "popup_s", "popup_f", "sub_popup" }) Off("UI_Inventory/" + p);
		Scene.Make<CUI_Inventory>("UI_Inventory");
	}

	/// <summary>Connects CNetWork, pushes the data (then `udd`, which scene 1 needs), loads level 1 and runs its first frames.</summary>
	void Open(Action extra, params string[] data)
	{
		// Only the first Open resets the scene and connects, so a second Open reloads level 1 with
		// the same session.
		if (online == null) { Scene.Reset(); online = new Online(); }
		// Waits until the appended "udd : 120|3" has reached lastdistance, so all earlier lines
		// are in CNetWork before the load.
		Assert.True(online.Push(() => net.lastdistance == "120|3", data.Append("udd : 120|3").ToArray()));
		// The test's extra builder runs right after Build, within the same load.
		Host.RegisterLevel(1, "stageselect", () => { Build(); extra?.Invoke(); });
		Application.LoadLevel(1);
		// Four frames let the scene's scripts start and read the session.
		Host.RunFrames(4);
		Assert.Equal(1, Application.loadedLevel);
	}

	/// <summary>
	/// Inventory(2, 3) gives "inv : 0|2,1|3", one index|count pair per entry.
	/// </summary>
	static string Inventory(params int[] counts) { return "inv : " + string.Join(",", counts.Select((c, i) => i + "|" + c)); }
	/// <summary>
	/// Stages(3) gives "ssd : c|1,c|2,c|3".
	/// </summary>
	static string Stages(int upto) { return "ssd : " + string.Join(",", Enumerable.Range(1, upto).Select(n => "c|" + n)); }

	[Fact]
	public void PushedDataFillsTheSessionAndLevelOneShowsCountersAndGifts()
	{
		// The inventory line starts as 26 zero counts and is then edited so that entry 5 reads 4.
		Open(null, "ssd : c|1,n|2", "lssd : 3,4", "rc : 0,0,0,0,0,0", Inventory(new int[26]).Replace("5|0", "5|4"), "udk : 7", "udg : 250",
			"swr : 1|ann|5|2|KR", "uad : x|100001", "md : 4|hello|bob");
		Assert.Equal(new[] { 1, 2 }, net.sdata.Select(d => d.stage));
		Assert.Equal(new[] { "c", "n" }, net.sdata.Select(d => d.state));
		Assert.Equal(2, net.lastcapain);
		Assert.Equal(new[] { 3, 4 }, net.lockedstage);
		Assert.Equal(26, net.invp.Count);
		Assert.Equal(4, net.invp[5].count);
		Assert.Equal(7, net.windkey);
		Assert.Equal(250, net.gold);
		Assert.Equal("ann", net.wrp[0].name);
		Assert.Equal(100001, net.adp[0].number);
		Assert.Equal("hello", net.mdata[0].message);
		Assert.Equal("bob", net.mdata[0].from);
		Assert.False(Shown("UI_StageSelect/items/boost_items1/buttons/Residual"));
		// The counters stay hidden until the "bi" line arrives; the test waits for slot 4's
		// counter to appear.
		Assert.True(online.Push(() => Shown("UI_StageSelect/items/boost_items4/buttons/Residual"), "bi : 1,2,3,4,5,6"));
		Host.RunFrames(2);
		// The six "bi" values go to lucky box, pet bot, start slot, fast belt, item up and
		// continue coupon, in that order.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new[] { net.pboost.luckybox, net.pboost.petbot, net.pboost.startslot, net.pboost.fastbelt, net.pboost.itemup, net.continuecupon });
		Assert.Equal("1", Shows("UI_StageSelect/items/boost_items1/buttons/Residual"));
		Assert.Equal("4", Shows("UI_StageSelect/items/boost_items4/buttons/Residual"));
		// "bor : 3" must show the third item in the submenu's end popup.
		Assert.True(online.Push(() => Shown("UI_SubMenu/message/popup/End/GetItem/3"), "bor : 3"));
		Assert.Empty(Host.Errors);
	}
	[Fact]
	public void ArrowsSlideTheSidePanelAndAMenuButtonClosesTheSubMenu()
	{
		// "nad" data lights the new-achievement badge.
		Open(null, "nad : x|5");
		Transform left = Get("UI/lesftside").transform;
		Assert.Equal(-11.5f, left.localPosition.x);
		Assert.True(Shown("UI/downside/btn_archiment/new_image"));
		// The arrows only move the side panel while the stage panel is down.
		PanelDown();
		Tap("UI/btn_left");
		float before = left.localPosition.x;
		Host.Frame();
		// The panel moves 0.5 per frame, so the slide from -11.5 to -2 takes 19 frames.
		Assert.Equal(0.5f, left.localPosition.x - before, 3);
		Assert.True(Host.RunUntil(() => Shown("UI/lesftside/snsrank/minipop/event1")));
		Assert.Equal(-2f, left.localPosition.x);
		Assert.True(Shown("UI/btn_left/disable"));
		// A second tap slides the panel back and hides its mini popup.
		Tap("UI/btn_left");
		Assert.True(Host.RunUntil(() => !Shown("UI/lesftside/snsrank/minipop")));
		Assert.Equal(-11.5f, left.localPosition.x);
		Assert.True(Shown("UI_SubMenu/message"));
		// The menu button closes the submenu's message.
		Tap("UI/btn_menu");
		Assert.False(Shown("UI_SubMenu/message"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StageButtonsShowClearNormalAndLockAndAnUnlockRepaints()
	{
		// Stage 3 and stages 21 to 26 are locked, so both lock areas show and stage 3 loses its
		// number.
		Open(null, "ssd : c|1,n|2", "lssd : 3,21,22,23,24,25,26");
		const string list = "UI_StageSelect/stagelist/";
		Assert.True(Shown(list + "stage1/stage_clear"));
		Assert.True(Shown(list + "stage2/stage_normal"));
		Assert.True(Shown(list + "stage3/stage_lock"));
		Assert.False(Shown(list + "stage3/number"));
		Assert.True(Shown(list + "LockArea1") && Shown(list + "LockArea2"));
		// Unlocking stage 3 clears LockArea1 and shows stage 3 as disabled; LockArea2 stays for
		// the higher stages.
		Assert.True(online.Push(() => !Shown(list + "LockArea1"), "uls : 3"));
		Assert.False(Shown(list + "stage3/stage_lock"));
		Assert.True(Shown(list + "stage3/stage_disable"));
		Assert.True(Shown(list + "LockArea2"));
		PanelDown();
		// Once the panel has slid down to y 30, its boost items are hidden.
		Assert.True(Host.RunUntil(() => Get("UI_StageSelect").transform.position.y <= 30f));
		Host.Frame();
		Assert.False(Shown("UI_StageSelect/items"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StageListStartsAtTheLastStageMovesFiveAndShowsRelayMarkers()
	{
		Open(null, Stages(4));
		Transform list = Get("UI_StageSelect/stagelist").transform;
		Host.RunFrames(5);
		// The list starts on the last stage in the data: stage 4, at -(4 − 1) × 3 = -9.
		Assert.Equal(-9f, list.localPosition.x);
		Assert.Equal("stage4", net.stagename);
		Tap("UI_StageSelect/stage_rightside");
		// Five stages right of 4 is stage 9, at -(9 − 1) × 3 = -24.
		Assert.True(Host.RunUntil(() => list.localPosition.x == -24f));
		Host.Frame();
		Assert.Equal("stage9", net.stagename);
		// The centred stage is drawn at scale 3 and its neighbour at 1.8.
		Assert.Equal(3f, Get("UI_StageSelect/stagelist/stage9/stage_disable").transform.localScale.x);
		Assert.Equal(1.8f, Get("UI_StageSelect/stagelist/stage8/stage_disable").transform.localScale.x);
		Assert.True(online.Push(() => list.FindChild("friend7") != null, "sfri : friend7 : 2"));
		Transform marker = list.FindChild("friend7");
		// Relay data for stage 2 puts friend7's marker at local x 3, which is stage 2's place in
		// the list.
		Assert.Equal(3f, marker.localPosition.x, 3);
		Assert.True(marker.gameObject.activeSelf);
		Assert.Equal("friend7", marker.FindChild("name").GetComponent<TextMesh>().text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ReleaseAfterSlidingOffDoesNothingAndAJumpStopsOnTheLastStage()
	{
		Open(null, Stages(8));
		Transform list = Get("UI_StageSelect/stagelist").transform, arrow = Get("UI_StageSelect/stage_rightside").transform;
		Host.RunFrames(5);
		Vector3 size = arrow.localScale;
		// Each press is released over an empty point, so neither the arrow nor stage 7 acts, and
		// the arrow's scale returns.
		foreach (string pressed in new[] { "UI_StageSelect/stage_rightside", "UI_StageSelect/stagelist/stage7" })
		{
			Scene.Point(Uicam, Get(pressed).transform.position);
			Input.Press("Fire1");
			Host.Frame();
			Scene.Point(Uicam, new Vector3(-56, 52, 0));
			Input.Release("Fire1");
			Host.RunFrames(5);
		}
		// The list stays on stage 8 from Stages(8): -(8 − 1) × 3 = -21.
		Assert.Equal(-21f, list.localPosition.x);
		Assert.Equal(size, arrow.localScale);
		Tap("UI_StageSelect/stage_rightside");
		// Five past stage 8 would be 13; the move stops on stage 12, at -33.
		Assert.True(Host.RunUntil(() => list.localPosition.x == -33f));
		Host.RunFrames(5);
		Assert.Equal(-33f, list.localPosition.x);
		Assert.Equal("stage12", net.stagename);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StageDataPushedAgainRepaintsTheNormalAndTheHardList()
	{
		// Adds a four-stage hard list far to the right of the normal list.
		Open(() =>
		{
			for (int n = 1; n <= 4; n++)
			{
				string s = "UI_StageSelect/stagelist_h/stage" + n;
				foreach (string icon in new[] { "stage_disable", "stage_normal", "stage_clear", "stage_lock", "stage_select" }) Off(s + "/" + icon);
				Text(s + "/number", n.ToString());
				Scene.Make<CStageInfo>(s).transform.localPosition = new Vector3(100 + n * 3, 0, 0);
			}
		}, "ssd : c|1,n|2");
		const string list = "UI_StageSelect/stagelist/", hard = "UI_StageSelect/stagelist_h/";
		// Each new "ssd" line repaints the normal list up to its newest stage.
		Assert.True(online.Push(() => Shown(list + "stage3/stage_normal"), "ssd : c|1,c|2,n|3"));
		Assert.True(online.Push(() => Shown(list + "stage4/stage_normal"), "ssd : c|1,c|2,c|3,n|4"));
		// Hard mode brings up the hard list, which the "shsd" lines then repaint.
		net.ismodehard = true;
		Assert.True(Host.RunUntil(() => Shown("UI_StageSelect/stagelist_h")));
		Host.RunFrames(2);
		Assert.True(online.Push(() => Shown(hard + "stage2/stage_normal"), "shsd : c|1,n|2"));
		Assert.True(online.Push(() => Shown(hard + "stage3/stage_normal"), "shsd : c|1,c|2,n|3"));
		Assert.True(online.Push(() => Shown(hard + "stage4/stage_normal"), "shsd : c|1,c|2,c|3,n|4"));
		Assert.True(Shown(hard + "stage3/stage_clear"));
		Assert.Empty(Host.Errors);
	}

	/// <summary>The stage scene's own "UI" (made under another name, since the carried one still holds "UI" in Scene's roots),
	/// which takes over from the carried copy and shows the stage number.</summary>
	static void StageScene()
	{
		// The stage scene's own UI, built under "StageUI" and renamed "UI" only after its parts
		// exist.
		foreach (string p in new[] { "upside", "rightside", "downside", "lesftside", "c_result", "Hud/stage_name/campaign", "Hud/stage_name/hard" }) Scene.Make("StageUI/" + p);
		Scene.Make<MeshRenderer>("StageUI/Hud/stage_name/2/0"); Scene.Make<MeshRenderer>("StageUI/Hud/stage_name/2/1");
		Scene.Make<CImageNumber>("StageUI/Hud/stage_name/2");
		Scene.Make<CUIAnimation>("StageUI").name = "UI";
	}

	[Fact]
	public void TapOnTheCentredClearedStageStartsItWithoutSpendingAKey()
	{
		Open(null, "ssd : c|1,n|2");
		Assert.Equal("stage2", net.stagename);
		// Tapping stage 2, which is not cleared, leaves level 1 loaded.
		Tap("UI_StageSelect/stagelist/stage2");
		Host.RunFrames(5);
		Assert.Equal(1, Application.loadedLevel);
		Tap("UI_StageSelect/stage_leftside");
		Assert.True(Host.RunUntil(() => net.stagename == "stage1"));
		// Level 5 is registered under stage 1's name so the tap on stage 1 has a scene to load.
		Host.RegisterLevel(5, "stage1", StageScene);
		Tap("UI_StageSelect/stagelist/stage1");
		Assert.True(Host.RunUntil(() => Application.loadedLevel == 5));
		// Starting cleared stage 1 sets savenumber 1, leaves windkey at 100 and sends no key
		// request.
		Assert.Equal(1, net.savenumber);
		Assert.Equal(100, net.windkey);
		Assert.Equal(0, online.Sent("req : usekey"));
		// These objects must survive the load into the stage.
		foreach (string kept in new[] { "UI_StageSelect", "NetWork", "UVAni", "FaceBookManager", "AndroidManager" }) Assert.NotNull(GameObject.Find(kept));
		Assert.True(Host.RunUntil(() => GameObject.Find("ui(clone)") == null));
		Assert.True(Get("UI").GetComponent<CUIAnimation>().isstart);
		// The stage number shows through the same renderer offsets as in the stage scene tests:
		// 0.1 on the first digit and the second digit hidden.
		Assert.Equal(0.1f, Get("UI/Hud/stage_name/2/0").GetComponent<MeshRenderer>().material.mainTextureOffset.x, 3);
		Assert.False(Shown("UI/Hud/stage_name/2/1"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BoostCountersSpendOneAndUsedOrForbiddenSlotsAreGreyed()
	{
		const string items = "UI_StageSelect/items/boost_items";
		Open(null, "ssd : c|1,c|2,n|3", "bi : 2,1,2,2,0,0");
		// With stage 3 centred, slot 3 is greyed and its buttons hidden, because stage 3 forbids
		// the start slot.
		Assert.True(Shown(items + "3/Black"));
		Assert.False(Shown(items + "3/buttons"));
		Tap("UI_StageSelect/stage_leftside");
		Assert.True(Host.RunUntil(() => net.stagename == "stage1" && !Shown(items + "3/Black")));
		Host.Frame();
		Assert.Equal("2", Shows(items + "1/buttons/Residual"));
		Tap(items + "1/buttons/Residual");
		// A tap spends one: the counter goes from 2 to 1 and the slot is greyed.
		Assert.Equal("1", Shows(items + "1/buttons/Residual"));
		Assert.True(Shown(items + "1/Black"));
		Tap(items + "4/buttons/Residual");
		Tap(items + "3/buttons/Residual");
		Tap(items + "2/buttons/Residual");
		// The four taps send lucky box, fast belt, start slot and pet bot requests, one each.
		foreach (string boost in new[] { "lb", "fcb", "ss", "pb" }) Assert.True(Host.RunUntil(() => online.Sent("req : useboostitem : " + boost) == 1));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { net.pboost.luckybox, net.pboost.fastbelt, net.pboost.startslot });
		// Long enough for the start-slot and pet roulettes to stop.
		Host.RunFor(2300);
		Transform slot = Get(items + "3/Icon").transform, pet = Get(items + "2/Icon").transform;
		// Only the icon at the chosen index stays shown in each roulette.
		for (int i = 0; i < 10; i++) Assert.Equal(i == net.startslotitem, slot.GetChild(i).gameObject.activeSelf);
		for (int i = 0; i < 10; i++) Assert.Equal(i == net.boostingitem, pet.GetChild(i).gameObject.activeSelf);
		// Reloading level 1 keeps the session, so used slots 1 and 4 stay greyed, slot 5 stays
		// open and slot 3 shows the chosen item.
		Open(null);
		Assert.True(Shown(items + "1/Black"));
		Assert.True(Shown(items + "4/Black"));
		Assert.False(Shown(items + "5/Black"));
		Assert.True(Shown(items + "3/Icon/" + net.startslotitem));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PriceLabelsShowThePushedPrices()
	{
		string[] names = { "DoubleDroping", "StartQuickSlot", "QuickConveyer", "UnlockEp", "NextStage", "FreeConvayer", "FreePetbot", "FreeQuick", "Bettery", "Memory", "Continue" };
		Open(() => { foreach (string n in names) Text("Prices/" + n).gameObject.AddComponent<CPriceInfo>().index = n; },
			"pi : boost : 11 : 12 : 13 : 14 : 15", "pi : shop : 99 : 49 : 21 : 22 : 23 : 24 : 25 : 26");
		// Boost prices go to 3 labels in the order 12, 13, 11; shop prices 99 and 49 are shown as
		// dollar amounts; and the rest appear in order.
		Assert.Equal(new[] { "12", "13", "11", "$ 0.99", "$ 0.49", "21", "22", "23", "24", "25", "26" }, names.Select(n => Shows("Prices/" + n)));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TextLabelsShowCampaignGoldUnlimitedKeyAndTime()
	{
		Open(() =>
		{
			foreach (string o in new[] { "campain", "gold", "key", "time" }) Text("Labels/" + o + "/text").gameObject.AddComponent<CTextData>().option = o;
			Off("Labels/key/Img");
		}, Stages(4), "udg : 250");
		Assert.Equal("4", Shows("Labels/campain/text"));
		Assert.Equal("x 250", Shows("Labels/gold/text"));
		// The key label shows its image instead of a number.
		Assert.True(Shown("Labels/key/Img"));
		Assert.False(Shown("Labels/key/text"));
		Assert.Matches(@"^0 : 0$", Shows("Labels/time/text"));
		// The timer starts at "0 : 0" and ticks to "0 : 1".
		Assert.True(Host.RunUntil(() => Shows("Labels/time/text") == "0 : 1"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void InventoryShowsPiecesOpensPopupsAndBuildsSets()
	{
		int[] counts = new int[26];
		counts[0] = 2;
		counts[1] = 3;
		// Pieces 2 to 10 have one each, so set 1 (pieces 2 to 5) is complete, set 3 holds only
		// piece 10 and set 4 is empty.
		for (int i = 2; i < 11; i++) counts[i] = 1;
		Open(null, "rc : 5,0,0,0,0,0", Inventory(counts));
		const string inv = "UI_Inventory/";
		Assert.True(Enumerable.Range(2, 4).All(i => Shown(inv + "inve1/" + i)));
		Assert.True(Shown(inv + "inve3/10") && !Shown(inv + "inve3/11"));
		Assert.True(Shown(inv + "inve1/backbox/complete") && Shown(inv + "inve3/backbox/collect") && Shown(inv + "inve4/backbox/empty"));
		Assert.Equal("2", Shows(inv + "pieces/piece0"));
		Assert.Equal("5", Shows(inv + "pieces/piece2"));
		// Tapping a piece counter opens that piece's popup page; piece 4 opens popup_f instead.
		Tap(inv + "pieces/piece2");
		Assert.True(Shown(inv + "popup") && Shown(inv + "popup/2") && !Shown(inv + "popup/3"));
		Tap(inv + "pieces/piece4");
		Assert.True(Shown(inv + "popup_f"));
		CUI_Inventory panel = Get("UI_Inventory").GetComponent<CUI_Inventory>();
		// Building set 1 uses pieces 2 to 5 and one each of the first two resources, so the counts
		// read 1, 2, 0, 0, 0, 0, 1. Piece counter 2 rises from 5 to 6, and the build is reported.
		panel.index.revial();
		Assert.Equal(new[] { 1, 2, 0, 0, 0, 0, 1 }, net.invp.Take(7).Select(d => d.count));
		Assert.Equal("6", Shows(inv + "pieces/piece2"));
		Assert.True(Shown(inv + "popup_s/2"));
		Assert.True(Shown(inv + "inve1/backbox/empty") && !Shown(inv + "inve1/backbox/complete"));
		Assert.True(Host.RunUntil(() => online.Sent("req : popinven : 2") == 1));
		// the second set costs one of the first resource and two of the second, as its check asks
		Get(inv + "pieces/piece3").GetComponent<CShowInvenNumbers>().revial();
		Assert.Equal(new[] { 0, 0 }, net.invp.Take(2).Select(d => d.count));
		Assert.True(Host.RunUntil(() => online.Sent("req : popinven : 3") == 1));
		// the third set costs two of the first resource and one of the second
		int[] third = new int[26];
		third[0] = 2;
		third[1] = 1;
		for (int i = 10; i < 14; i++) third[i] = 1;
		Assert.True(online.Push(() => net.invp.Count == 26 && net.invp[0].count == 2, Inventory(third)));
		// With 2 and 1 pushed, set 3 uses both and leaves 0 and 0.
		Get(inv + "pieces/piece4").GetComponent<CShowInvenNumbers>().revial();
		Assert.Equal(new[] { 0, 0 }, net.invp.Take(2).Select(d => d.count));
		panel.open();
		// The inventory opens to y 42.2 and closes back to 30.
		Assert.True(Host.RunUntil(() => panel.transform.position.y == 42.2f));
		panel.close();
		Assert.True(Host.RunUntil(() => panel.transform.position.y == 30f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WorldRankingsRebuiltTwiceFromAnActiveTemplate()
	{
		// The templates start active here, so the rebuild must not clone them as rows.
		Open(() => { Get("UI/lesftside/worldrank/scroll/frame").SetActive(true); Get("UI/lesftside/worldhardrank/scroll/frame").SetActive(true); },
			"swr : 1|ann|5|2|KR", "shwr : 1|ann|5|300|KR");
		Transform world = Get("UI/lesftside/worldrank/scroll").transform, hard = Get("UI/lesftside/worldhardrank/scroll").transform;
		Assert.True(Host.RunUntil(() => world.FindChild("1") != null && hard.FindChild("1") != null));
		Assert.True(online.Push(() => world.FindChild("2") != null && hard.FindChild("2") != null,
			"swr : 1|ann|5|2|KR,2|bob|4|1|US", "shwr : 1|ann|5|300|KR,2|bob|4|200|US"));
		Host.RunFrames(2);
		// After the second push, the scroll holds only the template and rows 1 and 2, with no
		// duplicates.
		Assert.Equal(new[] { "frame", "1", "2" }, Enumerable.Range(0, world.childCount).Select(i => world.GetChild(i).name));
		Assert.Equal("4 ( 200 m )", Shows("UI/lesftside/worldhardrank/scroll/2/distance"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WorldRankingRowsAndMyRankFillAndFriendRowsNeedASignIn()
	{
		Open(null, "swr : 1|ann|5|2|KR,2|bob|4|1|US,3|cy|3|0|,4|dee|2|5|JP");
		Transform scroll = Get("UI/lesftside/worldrank/scroll").transform;
		Assert.True(Host.RunUntil(() => scroll.FindChild("4") != null));
		// Rows step down 1.8 from y 3.7: rank 1 at 3.7, rank 3 at 0.1 and rank 4 at -1.7.
		for (int rank = 1; rank <= 4; rank++) Assert.Equal(3.7f - 1.8f * (rank - 1), scroll.FindChild("" + rank).localPosition.y, 3);
		Assert.True(Shown("UI/lesftside/worldrank/scroll/1/rank/gold") && Shown("UI/lesftside/worldrank/scroll/2/rank/silver") && Shown("UI/lesftside/worldrank/scroll/3/rank/bronze"));
		Assert.False(Shown("UI/lesftside/worldrank/scroll/4/rank/gold") || Shown("UI/lesftside/worldrank/scroll/4/rank/bronze"));
		Assert.Equal("ann", Shows("UI/lesftside/worldrank/scroll/1/name"));
		Assert.Equal("5 ( 2 )", Shows("UI/lesftside/worldrank/scroll/1/distance"));
		Assert.False(Shown("UI/lesftside/worldrank/scroll/frame"));
		// The player's own row takes the pushed rank 2 and the later distance, and shows the
		// silver medal.
		Assert.True(online.Push(() => Shows("UI/lesftside/worldrank/frame/distance") == "300 ( 1 )", "prn : 2", "udd : 300|1"));
		Assert.Equal("2", Shows("UI/lesftside/worldrank/frame/rank"));
		Assert.True(Shown("UI/lesftside/worldrank/frame/rank/silver"));
		Assert.True(online.Push(() => net.fdp.Count == 1, "saf : f1 : 100|2"));
		Host.RunFrames(3);
		// Friend data is stored but no friend row is built while nobody is signed in.
		Assert.Empty(net.frp);
		Assert.Equal(0, Get("UI/lesftside/snsrank/scroll").transform.childCount);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MessageFrameShowsTheLocalizedKeyGiftAndStacks()
	{
		// The language must be set before the network object is created, so this test resets and
		// connects itself and Open then skips its own reset.
		Scene.Reset();
		Application.systemLanguage = SystemLanguage.Korean;
		online = new Online();
		Open(() => { Text("Message/to"); Text("Message/message"); Scene.Make("Message/button"); Scene.Make<CMessageFrame>("Message"); });
		CMessageFrame frame = Get("Message").GetComponent<CMessageFrame>();
		frame.init("System", "11", 3);
		Assert.Equal("System", Shows("Message/to"));
		Assert.Equal("키가 도착 하였씁니다.", Shows("Message/message"));
		Assert.True(Shown("Message/3"));
		// sortoder(2) places the frame at local y 0.2.
		frame.sortoder(2);
		Assert.Equal(0.2f, frame.transform.localPosition.y, 3);
		Assert.Empty(Host.Errors);
	}

	static void Tutorial()
	{
		Off("Tutorial/0/delayshow/hand");
		// The hand appears one second after the tutorial starts.
		Scene.Make<CDelayShow>("Tutorial/0/delayshow").sec = 1;
		Scene.Make("Tutorial/0/dummy");
		Off("Tutorial/1"); Off("Tutorial/2");
		Scene.Make<CStartSceneTutorial>("Tutorial");
	}

	[Fact]
	public void FirstRunTutorialGoesThroughItsStepsAndReportsIt()
	{
		Open(Tutorial);
		Assert.False(Shown("Tutorial/0/delayshow/hand"));
		Assert.True(Host.RunUntil(() => Shown("Tutorial/0/delayshow/hand")));
		Host.Frame();
		// One frame after the hand appears, the dummy is hidden.
		Assert.False(Shown("Tutorial/0/dummy"));
		// Each release of Fire1 advances a step; after the last one the achievement is reported
		// and the tutorial hides.
		Input.Release("Fire1");
		Assert.True(Host.RunUntil(() => Shown("Tutorial/2")));
		Assert.False(Shown("Tutorial/0"));
		Input.Release("Fire1");
		Assert.True(Host.RunUntil(() => online.Sent("req : achi : 0 : 100001") == 1));
		Assert.False(Shown("Tutorial"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FirstRunTutorialIsSkippedWhenTheAchievementIsHeld()
	{
		// With that achievement already held, the tutorial is hidden from the start.
		Open(Tutorial, "uad : x|100001");
		Assert.False(Shown("Tutorial"));
	}

	[Fact]
	public void TutorialPanelPagesAndSlides()
	{
		Open(() =>
		{
			Scene.Make("Guide/t_leftside"); Scene.Make("Guide/t_rightside"); Scene.Make("Guide/tutorials/0");
			Off("Guide/tutorials/1"); Off("Guide/tutorials/2");
			Scene.Make<CStartTutorialControll>("Guide").transform.position = new Vector3(-56.36659f, 30f, 21f);
		});
		CStartTutorialControll guide = Get("Guide").GetComponent<CStartTutorialControll>();
		// The left arrow is hidden on the first page.
		Assert.False(Shown("Guide/t_leftside"));
		guide.activity();
		// activity slides the guide up to y 42.2, and close slides it back to 30.
		Assert.True(Host.RunUntil(() => guide.transform.position.y == 42.2f));
		guide.right();
		Host.Frame();
		Assert.True(Shown("Guide/tutorials/1") && !Shown("Guide/tutorials/0") && Shown("Guide/t_leftside") && Shown("Guide/t_rightside"));
		guide.right();
		Host.Frame();
		// On the last page the right arrow hides.
		Assert.True(Shown("Guide/tutorials/2") && !Shown("Guide/t_rightside"));
		guide.left();
		Assert.True(Shown("Guide/tutorials/1") && !Shown("Guide/tutorials/2"));
		guide.close();
		Assert.True(Host.RunUntil(() => guide.transform.position.y == 30f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EventMessageShowsTheEventPageOnce()
	{
		Open(null, "evm : news : http://127.0.0.1/event");
		// The pushed event page is opened once: its address goes to the web view and the pop
		// shows, while ievent stays null.
		Assert.Equal("http://127.0.0.1/event", WebMediator.Url);
		Assert.True(WebMediator.IsVisible());
		Assert.True(Shown("UI/eventpop"));
		Assert.Null(net.ievent);
		// Closing the web view hides it and blanks its page.
		Get("UI").GetComponent<CUIAnimation>().DeactivateWebView();
		Assert.False(WebMediator.IsVisible());
		Assert.Equal("about:blank", WebMediator.Url);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LanguageFollowsTheSystemAndANewCountryIsReported()
	{
		Scene.Reset();
		Application.systemLanguage = SystemLanguage.Japanese;
		online = new Online();
		Open(null, "co : KR");
		// A Japanese system language gives "JA"; an unsupported code such as "de" falls back to
		// "EN".
		Assert.Equal("JA", net.lanague);
		GameObject device = AndroidManager.Instance.gameObject;
		Host.Send(device, "getLanguageCode", "de");
		Assert.Equal("EN", net.lanague);
		Host.Send(device, "getContryCode", "KR");
		// A country equal to the pushed one is not reported; a new one is reported once.
		Host.Send(device, "getContryCode", "JP");
		Assert.True(Host.RunUntil(() => online.Sent("req : chc : JP") == 1));
		Assert.Equal(0, online.Sent("req : chc : KR"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BillingCallbacksSendThePurchaseAndAStagePackUnlocks()
	{
		Open(null);
		GameObject device = AndroidManager.Instance.gameObject;
		Host.Send(device, "PurchasePN", "example.app");
		Host.Send(device, "PurchaseSKU", "product.dontstop.stagepack01");
		// A stage pack unlocks stages 21 to 25, clearing LockArea1 while LockArea2 stays.
		Assert.Equal(new[] { 21, 22, 23, 24, 25 }, net.unlockstage);
		Host.Send(device, "Purchasetoken", "token1");
		// Package, product and token are joined into one purchase request.
		Assert.True(Host.RunUntil(() => online.Sent("req : iap : a : example.app : product.dontstop.stagepack01 : token1") == 1));
		Assert.False(Shown("UI_StageSelect/stagelist/LockArea1"));
		Assert.True(Shown("UI_StageSelect/stagelist/LockArea2"));
		// A restore sends its own request, shows the restore pop and leaves purchaseOk false.
		Host.Send(device, "restorePurchase", "product.dontstop.stagepack02");
		Assert.True(Host.RunUntil(() => online.Sent("req : restore : product.dontstop.stagepack02") == 1));
		Assert.True(Shown("UI/restore"));
		Assert.False(AndroidManager.Instance.purchaseOk);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void NobodyIsSignedInSoTheOverlapPopupStaysShut()
	{
		Open(null);
		Assert.NotNull(GameObject.Find("FaceBookManager"));
		// Nobody is signed in here.
		Assert.False(FaceBookManager.Instance.islogin);
		PanelDown();
		Tap("UI/btn_left");
		Assert.True(Host.RunUntil(() => Get("UI/lesftside").transform.localPosition.x == -2f));
		// Even with overlap data pushed and the side panel out, the overlap popup must stay shut.
		Assert.True(online.Push(() => net.lastdistance == "1|1", "overlap : fid", "udd : 1|1"));
		Host.RunFrames(3);
		Assert.False(Shown("UI/lesftside/snsrank/popup"));
		Assert.Empty(Host.Errors);
	}
}

// Stage select (scene 1): level 1's builder makes the objects its scripts look up; the data
// reaches CNetWork only through the server stand-in (Online.Push).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageSelectTests : IDisposable
{
	Online online;
	CNetWork net { get { return online.net; } }
	public void Dispose() { online?.Dispose(); Host.Clear(); }

	static GameObject Off(string path) { GameObject go = Scene.Make(path); go.SetActive(false); return go; }
	static TextMesh Text(string path, string text = "") { TextMesh t = Scene.Make<TextMesh>(path); t.text = text; return t; }
	/// <summary>The object at "root/a/b" of the loaded scene, inactive ones included.</summary>
	static GameObject Get(string path)
	{
		string[] parts = path.Split(new[] { '/' }, 2);
		Transform root = GameObject.Find(parts[0]).transform;
		return parts.Length == 1 ? root.gameObject : root.FindChild(parts[1]).gameObject;
	}
	static bool Shown(string path) { return Get(path).activeSelf; }
	static string Shows(string path) { return Get(path).GetComponent<TextMesh>().text; }
	static Camera Uicam { get { return GameObject.Find("Uicam").GetComponent<Camera>(); } }
	static void Tap(string path) { Scene.Tap(Uicam, Get(path)); }

	static void Row(string path)
	{
		Text(path + "/name"); Text(path + "/distance"); Text(path + "/rank");
		foreach (string medal in new[] { "gold", "silver", "bronze" }) Off(path + "/rank/" + medal);
		Scene.Make<MeshRenderer>(path + "/flags");
	}

	static CBtn_ArrowScript Arrow(string path, int number, Vector3 place)
	{
		GameObject arrow = Scene.Box(path, place, Vector3.one);
		Scene.Make("" + path + "/active");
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
		Scene.Camera("Uicam", new Vector3(-40, 30, -100)).gameObject.AddComponent<AudioSource>();
		GameObject ui = Scene.Make("UI");
		ui.transform.Rotate(0, 180, 0);
		foreach (string p in new[] { "upside", "rightside", "lesftside/snsrank/scroll" }) Scene.Make("UI/" + p);
		foreach (string p in new[] { "downside/btn_archiment/new_image", "lesftside/snsrank/minipop/event4", "lesftside/snsrank/minipop/event1",
			"lesftside/snsrank/minipop", "lesftside/snsrank/popup", "eventpop", "loadingprogress", "restore" }) Off("UI/" + p);
		Scene.Make("UI/lesftside").transform.localPosition = new Vector3(-11.5f, 0, 0);
		Text("UI/lesftside/snsrank/frame/distance"); Text("UI/lesftside/snsrank/frame/rank");
		Row("UI/lesftside/worldrank/frame"); Row("UI/lesftside/worldrank/scroll/frame"); Row("UI/lesftside/worldhardrank/scroll/frame");
		Arrow("UI/btn_left", 3, new Vector3(-30, 20, 0));
		Arrow("UI/btn_menu", 10, new Vector3(-26, 20, 0));
		ui.AddComponent<AudioSource>(); ui.AddComponent<AudioSource>();
		ui.AddComponent<CUIAnimation>();

		Off("UI_SubMenu/message/popup/End/GetItem/3");
		Scene.Make<CUI_SubMenu>("UI_SubMenu");

		GameObject select = Scene.Make("UI_StageSelect");
		select.transform.position = new Vector3(-56.36659f, 42.2f, 17f);
		GameObject list = Scene.Make("UI_StageSelect/stagelist");
		list.transform.localPosition = new Vector3(0, -2, -3.5f);
		list.AddComponent<AudioSource>();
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
			info.isenableslot = n != 2;
		}
		Off("UI_StageSelect/stagelist/LockArea1"); Off("UI_StageSelect/stagelist/LockArea2");
		Text("UI_StageSelect/stagelist/relleypoints/name");
		Scene.Make<CRelleyPointFrame>("UI_StageSelect/stagelist/relleypoints").gameObject.SetActive(false);
		list.AddComponent<CStageListController>();
		Off("UI_StageSelect/stagelist_h");
		Scene.Box("UI_StageSelect/stage_leftside", new Vector3(-66, 47, 0), Vector3.one);
		Scene.Box("UI_StageSelect/stage_rightside", new Vector3(-46, 47, 0), Vector3.one);
		string[] boosts = { "LuckyBox", "PetBot", "StartSlot", "FastBelt", "ItemUp" };
		for (int k = 1; k <= 5; k++)
		{
			string slot = "UI_StageSelect/items/boost_items" + k;
			Off(slot + "/Black");
			Scene.Make(slot + "/buttons/item" + k + "_button1");
			Off(slot + "/buttons/item" + k + "_button2"); Off(slot + "/buttons/item" + k + "_button3");
			Scene.Box(slot + "/buttons/Residual", new Vector3(-80 + k * 4, 55, 0), Vector3.one);
			Text(slot + "/buttons/Residual").gameObject.AddComponent<CResidual>().index = boosts[k - 1];
			for (int i = 0; i < 10; i++) Off(slot + "/Icon/" + i);
			Scene.Make<CItemRoulette>(slot + "/Icon");
		}
		Scene.Make<CBoostItemManage>("UI_StageSelect/items");
		select.AddComponent<CUI_StageSelectScripts>().isactive = true;

		Scene.Make("UI_Inventory").transform.position = new Vector3(-56.36659f, 30f, 21f);
		for (int set = 1; set <= 6; set++)
		{
			for (int i = 4 * set - 2; i < 4 * set + 2; i++) Off("UI_Inventory/inve" + set + "/" + i);
			foreach (string box in new[] { "complete", "collect", "empty" }) Off("UI_Inventory/inve" + set + "/backbox/" + box);
		}
		for (int i = 0; i < 8; i++)
		{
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
		if (online == null) { Scene.Reset(); online = new Online(); }
		Assert.True(online.Push(() => net.lastdistance == "120|3", data.Append("udd : 120|3").ToArray()));
		Host.RegisterLevel(1, "stageselect", () => { Build(); extra?.Invoke(); });
		Application.LoadLevel(1);
		Host.RunFrames(4);
		Assert.Equal(1, Application.loadedLevel);
	}

	static string Inventory(params int[] counts) { return "inv : " + string.Join(",", counts.Select((c, i) => i + "|" + c)); }
	static string Stages(int upto) { return "ssd : " + string.Join(",", Enumerable.Range(1, upto).Select(n => "c|" + n)); }

	[Fact]
	public void PushedDataFillsTheSessionAndLevelOneShowsCountersAndGifts()
	{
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
		Assert.True(online.Push(() => Shown("UI_StageSelect/items/boost_items4/buttons/Residual"), "bi : 1,2,3,4,5,6"));
		Host.RunFrames(2);
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new[] { net.pboost.luckybox, net.pboost.petbot, net.pboost.startslot, net.pboost.fastbelt, net.pboost.itemup, net.continuecupon });
		Assert.Equal("1", Shows("UI_StageSelect/items/boost_items1/buttons/Residual"));
		Assert.Equal("4", Shows("UI_StageSelect/items/boost_items4/buttons/Residual"));
		Assert.True(online.Push(() => Shown("UI_SubMenu/message/popup/End/GetItem/3"), "bor : 3"));
		Assert.Empty(Host.Errors);
	}
}

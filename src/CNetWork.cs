/*
 * Keeps one AES-encrypted WebSocket session to the game server and copies the server's replies
 * into public lists and fields that scenes read. Init opens the socket and registers a handler
 * that decrypts each message, splits it on " : " and routes it by its first token. Update and
 * LateUpdate act on the flags that handler sets, and step networkstate through Conneted, WaitInit,
 * InitDone and WaitForGame. The handshake sends a version check, and on Android then hash and
 * signature checks; only a "sign ok" reply sets InitDone, after which Update sends the connect
 * request. An "ssd" reply then raises the state to 5, which LateUpdate needs before it flushes
 * messages queued by send. Dropped connections are retried every five seconds, and option.dat
 * holds the encrypted tick, sound, volume and vibration settings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public class CNetWork : MonoBehaviour {

	/// <summary>
	/// Cached by Instance so later lookups skip the scene search.
	/// </summary>
	static CNetWork _instance;

	/// <summary>
	/// Handshake values for networkstate, reached in this order. The "ssd" reply later sets 5,
	/// which is past WaitForGame and is what LateUpdate waits for before it flushes queued sends.
	/// </summary>
	const int DisConneted = 0;
	const int Conneted = 1;
	const int WaitInit = 2;
	const int InitDone = 3;
	const int WaitForGame = 4;
	int scenestate;
	int networkstate;
	
	/// <summary>
	/// Filled outside this class. When a "bi" reply arrives while a level above 1 is loaded, Update
	/// activates the boost objects in this list.
	/// </summary>
	public List<CResidual> residuals = new List<CResidual>();
	public List<friendsdatapacket> fdp = new List<friendsdatapacket>();//선택한 친구의 데이터, 서버상에서만 유지가 된다.
	public List<friendsdatapacket> frp = new List<friendsdatapacket>();//친구들의 기록들
	public List<stagedata> sdata = new List<stagedata>();//스테이지데이타, 서버상에서 유지가 된다.
	public List<stagedata> hsdata = new List<stagedata>();//스테이지데이타, 서버상에서 유지가 된다.

	public List<messagedata> mdata = new List<messagedata>();
	public List<userachievementdata> adp = new List<userachievementdata>();
	public List<userachievementdata> ndp = new List<userachievementdata>();
	public List<worldrankdata> wrp = new List<worldrankdata>();
	public List<worldhardrankdata> whrp = new List<worldhardrankdata>();
	public List<friendrelleypoint> frpp = new List<friendrelleypoint>();
	public List<inventorydata> invp = new List<inventorydata>();
	/// <summary>
	/// Holds charged-item tokens. Start seeds "ulkey", and "ch" replies and inputCharging add
	/// tokens without making duplicates.
	/// </summary>
	public List<string> pcharging = new List<string>();//키아이템같은거
	public boostdata pboost = new boostdata(0, 0, 0, 0,0);
	public useboost pusseboost = new useboost(false, false, false, false, false);
	public usesnsfriends usf = new usesnsfriends();
	/// <summary>
	/// Start seeds stages 21 to 29 here, and an "lssd" reply replaces the whole list.
	/// </summary>
	public List<int> lockedstage= new List<int>();
	public List<int> unlockstage = new List<int>();
	public List<int> revcount = new List<int>();

	/// <summary>
	/// Filled once by Update's scan of level 1, and used for boost activation while that level is
	/// loaded.
	/// </summary>
	CResidual[] res;
	public CStageInfo[] info;
	
	public int sId=-1;
	int clientid=-1;
	public int savenumber;
	public int startsavenumber;
	public float camtoplayer;
	/// <summary>
	/// Keeps this default until a "udk" reply overwrites it.
	/// </summary>
	public int windkey = 100;

	
	public float hdistance = 0;

	long lasttime = 0;
	public int boostingitem = -1;

	public string version;
	public string lanague = "KO";
	public string stagename = "stage1";
	
	public string serveraddress = "ws://gameserver.example:8000/";
	WebSocketSharp.WebSocket client;
	bool isConnected = false;
	/// <summary>
	/// Millisecond time of the last reconnect attempt. Zero makes Update retry on its next frame,
	/// because the elapsed value then exceeds 5000.
	/// </summary>
	long connecttimer = 0;

	bool istrying = false;

	bool issetuplastdist;
	public bool vibe;
	public bool sound = true;
	public float volume = 1.0f;

	public bool ismodehard;

	bool issetupprn;
	public string lastdistance;
	public string lastharddistance;
	public int gold;

	public int continuecupon;

	public long stagestarttime;

	public int startslotitem = -1;
	public long ticktime;

	public infoboostprice ibp;
	public infoitemprice iip;
	bool checkcountry = false;
	bool ischeckinfo;


	public bool ischeckredus;
	public infoEvent ievent;

	public GoogleMobileAds.Api.BannerView bannerView;
	GoogleMobileAds.Api.InterstitialAd interstitial;

	public int unlockep;
	public int unlockst;
	public int lastcapain;
	public int lasthard;
	string getitems;

	/// <summary>
	/// Hold the raw numbers from a "umt" reply, which that handler treats as millisecond offsets.
	/// </summary>
	public long startmaintaintime = 1000;
	public long endmaintaintime = 1000;

	public int noramlrank = 1000;
	public int hardrank = 1000;

	/// <summary>
	/// False means the server refused that check. Update then shows the matching notice and sets
	/// the flag back to true, so each refusal is shown once.
	/// </summary>
	bool checkver =true;
	bool checkhash = true;
	bool checksign = true;

	public string country = string.Empty;
	/// <summary>
	/// Key text for AES_encrypt, AES_decrypt and AESDecrypt256. A "check ver ok" reply on Android
	/// replaces it, and Update restores the initial text before each reconnect, so client and
	/// server must agree on the key at each stage.
	/// </summary>
	private string publishkeycode = "PLACEHOLDER_PUBLISH_KEY_32_BYTES";
	void Start () {
		pcharging.Add("ulkey");
		ase = new ASE256();
		// A missing option.dat gets default settings written, which match the field initializers,
		// in the same "tick, sound, volume, vibe" layout that writetofile produces.
		if (readStringFromFile("option.dat") == null)
		{
			writeStringToFile(ase.AESEncrypt256("0, True, 1, False"), "option.dat");
		}
		else
		{
			string line = readStringFromFile("option.dat");
			string[] options = ase.AESDecrypt256(line).Split(new string[] { ", " },StringSplitOptions.None);
			// Any parse or index failure, such as fewer than four fields, rewrites the defaults
			// and resets the four fields to them.
			try
			{
				ticktime = long.Parse(options[0]);
				sound = bool.Parse(options[1]);
				volume = float.Parse(options[2]);
				vibe = bool.Parse(options[3]);
			}
			catch (Exception)
			{
				writeStringToFile(ase.AESEncrypt256("0, True, 1, False"), "option.dat");
				ticktime = 0;
				sound = true;
				volume = 1.0f;
				vibe = false;
			}
		}

		// Seeds stages 21 through 29, nine entries, as locked until the server sends its own list.
		for (int i = 21; i < 30; i++)
		{
			lockedstage.Add(i);
		}

		// Only Korean and Japanese get their own codes; every other system language falls back to
		// EN.
		if (Application.systemLanguage.ToString().Equals("Korean"))
			lanague = "KO";
		else if (Application.systemLanguage.ToString().Equals("Japanese"))
		{
			lanague = "JA";
		}
		else if (Application.systemLanguage.ToString().Equals("English"))
		{
			lanague = "EN";
		}
		else
			lanague = "EN";
	}
	/// <summary>
	/// Does nothing while a connection is open. Otherwise it builds a new client, attaches the
	/// handlers and connects. Each tag test below is a separate if, so every message is checked
	/// against all of them.
	/// </summary>
	public void Init()
	{
		if ((!isConnected) )
		{
			networkstate = DisConneted;
			isConnected = false;
			client = new WebSocketSharp.WebSocket(serveraddress);
			client.OnMessage += (sender, e) =>
			{
				// Each message is Base64 AES text. The decrypted string is split on " : ", and its
				// first field is the tag.
				string returnstring = AES_decrypt(e.Data);
				string[] received = returnstring.Split(new string[] { " : " }, StringSplitOptions.None);
				if (received[0].Equals("sfri"))//소셜친구 이름 : 상대값
				{
					frpp.Add(new friendrelleypoint(received[1], int.Parse(received[2])));
				}
				// Example: "ssd : a|3,b|7," gives two stagedata entries, skips the empty trailing
				// entry and leaves lastcapain at 7. lastcapain restarts at 1, so an empty list
				// gives 1. Setting networkstate to 5 opens LateUpdate's send queue.
				if (received[0].Equals("ssd"))
				{
					lastcapain = 1;
					sdata.Clear();
					string[] entries = received[1].Split(new char[] { ',' });
					for (int i = 0; i < entries.Length; i++)
					{
						if (entries[i].Length > 0)
						{
							string[] parts = entries[i].Split(new char[] { '|' });
							sdata.Add(new stagedata(int.Parse(parts[1]), parts[0]));
							if (lastcapain < int.Parse(parts[1]))
							{
								lastcapain = int.Parse(parts[1]);
							}
						}
					}
					networkstate = 5;
				}
				if (received[0].Equals("lssd"))
				{
					lockedstage.Clear();
					string[] tempstring = received[1].Split(new char[] { ',' });
					for (int i = 0; i < tempstring.Length; i++)
					{
						if (tempstring[i].Length > 0)
						{
							lockedstage.Add(int.Parse(tempstring[i]));
						}
					}
				}
				// Appends without clearing, unlike lssd.
				if (received[0].Equals("uls"))
				{
					string[] tempString = received[1].Split(new char[] { ',' });
					for (int i = 0; i < tempString.Length; i++)
					{
						if (tempString[i].Length > 0)
						{
							unlockstage.Add(int.Parse(tempString[i]));
						}
					}
				}
				// Offsets are multiplied by 10000 because a tick is 100 ns, so the server values
				// are read as milliseconds from now. Only the raw numbers are kept in the fields.
				if (received[0].Equals("umt"))
				{
					string date = DateTime.Now.AddTicks(long.Parse(received[1]) * 10000).Year + "/" + DateTime.Now.AddTicks(long.Parse(received[1]) * 10000).Month + "/" + DateTime.Now.AddTicks(long.Parse(received[1]) * 10000).Day;
					int startyear = DateTime.Now.AddTicks(long.Parse(received[1]) * 10000).Year;
					int startmonth = DateTime.Now.AddTicks(long.Parse(received[1]) * 10000).Month;
					int startday = DateTime.Now.AddTicks(long.Parse(received[1]) * 10000).Day;
					int starthour = DateTime.Now.AddTicks(long.Parse(received[1]) * 10000).Hour;
					int startminutes = DateTime.Now.AddTicks(long.Parse(received[1]) * 10000).Minute;
					int endhour = DateTime.Now.AddTicks(long.Parse(received[2]) * 10000).Hour;
					int endminutes = DateTime.Now.AddTicks(long.Parse(received[2]) * 10000).Minute;
					if (startminutes >= 59)
					{
						starthour++;
						startminutes = 0;
					}
					if (endminutes >= 59)
					{
						endhour++;
						endminutes = 0;
					}
					startmaintaintime = long.Parse(received[1]);
					endmaintaintime = long.Parse(received[2]);
				}
				if (received[0].Equals("overlap") && received[1].Equals("fid"))
				{
					isoverlapfid = true;
				}

				if (received[0].Equals("check"))
				{
					if (received[1].Equals("ver"))
					{
						if (received[2].Equals("ok"))
						{
							// Only Android goes on from here. The server's fourth field becomes
							// the new key, so the hash request and every later message are
							// encrypted with it. On other platforms an ok reply sends nothing
							// further here.
							if (Application.platform == RuntimePlatform.Android)
							{
								publishkeycode = received[3];
								client.Send(AES_encrypt("req : check : hash : " + AndroidManager.Instance.hash));
							}
						}
						else
						{
							checkver = false;
							networkstate = DisConneted;//a refused version does not reconnect, so the splash stops
							client.Close();
						}
					}

					// On Android, a hash ok sends the signature hash as the next step.
					if (received[1].Equals("hash"))
					{
						if (received[2].Equals("ok"))
						{
							if (Application.platform == RuntimePlatform.Android)
							{
								client.Send(AES_encrypt("req : check : sign : " + AndroidManager.Instance.hashSignature));
							}
						}
						else
						{
							// networkstate is left as it is here, so Update's five-second
							// reconnect still runs after this close.
							checkhash = false;
							client.Close();

						}
					}
					if (received[1].Equals("sign"))
					{
						if (received[2].Equals("ok"))
						{

							// InitDone makes the next Update send the connect request with the
							// device identifier.
							networkstate = InitDone;
						}
						else
						{
							checksign = false;
							client.Close();
						}
					}
				}


				// The record field is two integers joined by '|'. They are added to fdp and to frp
				// as two separately built entries.
				if (received[0].Equals("saf"))//social ID : 상대값
				{
					string[] record = received[2].Split(new char[] { '|' });
					fdp.Add(new friendsdatapacket(received[1], int.Parse(record[0]), int.Parse(record[1])));
					frp.Add(new friendsdatapacket(received[1], int.Parse(record[0]), int.Parse(record[1])));
				}
				// Also flags LateUpdate to refresh the rank display once level 1 is loaded.
				if (received[0].Equals("prn"))//내 랭킹
				{
					noramlrank = int.Parse(received[1]);
					issetuplastdist = true;
				}
				if (received[0].Equals("prh"))//내 랭킹 하드버전
				{
					hardrank = int.Parse(received[1]);
				}
				// Unlike ussu, ussk and ussb keep empty names, so an empty list arrives as one
				// empty-string entry.
				if (received[0].Equals("ussk"))//send key friends name
				{
					usf.sendkey.Clear();
					string[] tempkeyname = received[1].Split(new char[] { ',' });
					for (int i = 0; i < tempkeyname.Length; i++)
					{
						usf.sendkey.Add(tempkeyname[i]);
					}
				}
				if (received[0].Equals("ussb"))//send box friends name
				{
					usf.sendbox.Clear();
					string[] tempboxname = received[1].Split(new char[] { ',' });
					for (int i = 0; i < tempboxname.Length; i++)
					{
						usf.sendbox.Add(tempboxname[i]);
					}
				}
				if (received[0].Equals("ussu"))//relay friends name
				{
					usf.relley.Clear();
					string[] tempRelleyname = received[1].Split(new char[] { ',' });
					for (int i = 0; i < tempRelleyname.Length; i++)
					{
						if (tempRelleyname[i].Length > 0)
							usf.relley.Add(tempRelleyname[i]);
					}
				}
				// boost carries five integers in fields 2 to 6, and shop carries eight in fields 2
				// to 9.
				if (received[0].Equals("pi"))//price info
				{
					if (received[1].Equals("boost"))
					{
						ibp = new infoboostprice(int.Parse(received[2]), int.Parse(received[3]), int.Parse(received[4]), int.Parse(received[5]), int.Parse(received[6]));

					}
					else if (received[1].Equals("shop"))
					{
						iip = new infoitemprice(int.Parse(received[2]), int.Parse(received[3]), int.Parse(received[4]), int.Parse(received[5]), int.Parse(received[6]), int.Parse(received[7]), int.Parse(received[8]), int.Parse(received[9]));
					}
				}
				if (received[0].Equals("shsd"))
				{
					lasthard = 1;
					hsdata.Clear();
					string[] entries = received[1].Split(new char[] { ',' });
					for (int i = 0; i < entries.Length; i++)
					{
						if (entries[i].Length > 0)
						{
							string[] parts = entries[i].Split(new char[] { '|' });
							hsdata.Add(new stagedata(int.Parse(parts[1]), parts[0]));
							if (lasthard < int.Parse(parts[1]))
							{
								lasthard = int.Parse(parts[1]);
							}
						}
					}
				}
				// The flag makes Update ask AndroidManager once for the push ID, country code and
				// language code.
				if (received[0].Equals("co"))
				{
					country = received[1];
					checkcountry = true;
				}

				// Each entry is two integers joined by '|', and the list is rebuilt from scratch.
				if (received[0].Equals("inv"))
				{

					invp.Clear();
					string[] entries = received[1].Split(new char[] { ',' });
					for (int i = 0; i < entries.Length; i++)
					{
						if (entries[i].Length > 0)
						{
							string[] parts = entries[i].Split(new char[] { '|' });
							invp.Add(new inventorydata(int.Parse(parts[0]), int.Parse(parts[1])));
						}
					}
				}
				// Adds each '|'-separated token that is not yet present, so known tokens such as
				// the seeded "ulkey" are skipped.
				if (received[0].Equals("ch"))
				{
					string[] items = received[1].Split(new char[] { '|' });
					for (int i = 0; i < items.Length; i++)
					{
						bool known = false;
						for (int j = 0; j < pcharging.Count; j++)
						{
							if (pcharging[j].Equals(items[i]))
							{
								known = true;
								break;
							}
						}
						if (!known)
						{
							this.pcharging.Add(items[i]);
						}
					}
				}
				if (received[0].Equals("evm"))
				{
					ievent = new infoEvent(received[1], received[2]);
				}

				if (received[0].Equals("udk"))
				{
					windkey = int.Parse(received[1]);
				}

				// Two integers joined by '|' go into unlockep and then unlockst.
				if (received[0].Equals("uud"))
				{
					string[] unlockepst = received[1].Split(new char[] { '|' });
					unlockep = int.Parse(unlockepst[0]);
					unlockst = int.Parse(unlockepst[1]);
				}

				if (received[0].Equals("udg"))
				{
					gold = int.Parse(received[1]);
				}

				// Each entry carries five '|' fields: int, text, int, int, text. The hard list
				// below uses a float for its fourth field.
				if (received[0].Equals("swr"))
				{
					wrp.Clear();
					string[] entries = received[1].Split(new char[] { ',' });
					for (int i = 0; i < entries.Length; i++)
					{
						if (entries[i].Length > 0)
						{
							string[] parts = entries[i].Split(new char[] { '|' });
							wrp.Add(new worldrankdata(int.Parse(parts[0]), parts[1], int.Parse(parts[2]), int.Parse(parts[3]), parts[4]));
						}
					}
				}

				if (received[0].Equals("shwr"))
				{
					whrp.Clear();
					string[] entries = received[1].Split(new char[] { ',' });
					for (int i = 0; i < entries.Length; i++)
					{
						if (entries[i].Length > 0)
						{
							string[] parts = entries[i].Split(new char[] { '|' });
							whrp.Add(new worldhardrankdata(int.Parse(parts[0]), parts[1], int.Parse(parts[2]), float.Parse(parts[3]), parts[4]));
						}
					}
				}
				// Six comma-separated counts: the first five build boostdata and the sixth sets
				// continuecupon. The flag makes Update show the LuckyBox, StartSlot and FastBelt
				// objects whatever the counts are.
				if (received[0].Equals("bi"))
				{
					string[] counts = received[1].Split(new char[] { ',' });
					int luckybox = int.Parse(counts[0]);
					int petbot = int.Parse(counts[1]);
					int startslot = int.Parse(counts[2]);
					int fastbelt = int.Parse(counts[3]);	
					int itemup = int.Parse(counts[4]);
					continuecupon = int.Parse(counts[5]);
					pboost = new boostdata(luckybox, petbot, startslot, fastbelt, itemup);
					isboostringitem = true;

				}

				// Appends without clearing, so each reply adds to the earlier counts.
				if (received[0].Equals("rc"))
				{
					Debug.Log(e.Data);
					string[] revstr = received[1].Split(new char[] { ',' });
					for (int i = 0; i < revstr.Length; i++)
					{
						if (revstr[i].Length > 0)
						{
							revcount.Add(int.Parse(revstr[i]));
						}
					}
				}

				// Numbers a system message one past the last stored entry, or 0 when the list is
				// empty.
				if (received[0].Equals("asm"))
				{
					if (mdata.Count > 0)
					{
						mdata.Add(new messagedata(mdata[mdata.Count - 1].number + 1, received[1], "System"));
					}
					else
					{
						mdata.Add(new messagedata(0, received[1], "System"));
					}
				}
				if (received[0].Equals("md"))//message
				{
					mdata.Clear();
					string[] entries = received[1].Split(new char[] { ',' });
					for (int i = 0; i < entries.Length; i++)
					{
						if (entries[i].Length > 0)
						{
							string[] parts = entries[i].Split(new char[] { '|' });
							mdata.Add(new messagedata(int.Parse(parts[0]), parts[1], (parts[2])));
						}
					}
				}

				// Names a child object that Update activates under the end popup in level 1.
				if (received[0].Equals("bor"))
				{
					getitems = received[1];
				}

				if (received[0].Equals("udd"))//내 기록
				{
					lastdistance = received[1];
					issetuplastdist = true;
				}

				// Stores the whole two-field record and parses its second field into hdistance.
				if (received[0].Equals("uhd"))//하드모드 내 기록
				{
					lastharddistance = received[1];
					string[] record = received[1].Split(new char[] { '|' });
					hdistance = float.Parse(record[1]);
				}

				// Appends to adp without clearing and skips entries whose second field is empty.
				// nad does the same for ndp.
				if (received[0].Equals("uad"))
				{
					string[] entries = received[1].Split(new char[] { ',' });
					for (int i = 0; i < entries.Length; i++)
					{
						if (entries[i].Length > 0)
						{
							string[] parts = entries[i].Split(new char[] { '|' });
							if (parts[1].Length > 0)
							{
								adp.Add(new userachievementdata(double.Parse(parts[1])));
							}
						}
					}
				}
				if (received[0].Equals("nad"))
				{
					string[] entries = received[1].Split(new char[] { ',' });
					for (int i = 0; i < entries.Length; i++)
					{
						if (entries[i].Length > 0)
						{
							string[] parts = entries[i].Split(new char[] { '|' });
							if (parts[1].Length > 0)
							{
								ndp.Add(new userachievementdata(double.Parse(parts[1])));
							}
						}
					}
				}
			};

			// starttime starts Update's three-minute liveness check, and Conneted makes Update
			// send the version check.
			client.OnOpen += (sender, e) =>
			{
				isConnected = true;
				starttime = DateTime.Now.Ticks/10000;
				networkstate = Conneted;
			};

			// networkstate is left unchanged, and a zero connecttimer makes Update's reconnect
			// fire on its next frame.
			client.OnClose += (sender, e) =>
			{
				isConnected = false;
				connecttimer = 0;
			};
			client.Connect();
			// Height is width times 0.5625, which is 9/16, so a 1920-wide screen becomes
			// 1920x1080.
			Screen.SetResolution(Screen.width, (int)((float)Screen.width * 0.5625f), true);
		}
	}

	/// <summary>
	/// Millisecond timestamp for the liveness check. It is set on open, on every focus change and
	/// after each check.
	/// </summary>
	long starttime = 0;
	bool isoverlapfid = false;

	bool isboostringitem = false;


	private void Update()
	{
		// The name is cleared even when level 1 is not loaded, so a reward name that arrives in
		// another level is dropped.
		if (getitems != null)
		{
			if (UnityEngine.Application.loadedLevel == 1)
			{
				GameObject.Find("UI_SubMenu").transform.FindChild("message").FindChild("popup").FindChild("End").FindChild("GetItem").FindChild(getitems).gameObject.SetActive(true);
			}
			getitems = null;
		}
		// Retries every 5000 ms while a session was started but is now closed. The initial key is
		// restored because the new connection's handshake starts again from Conneted.
		if (networkstate > DisConneted && isConnected == false)
		{

			if ((DateTime.Now.Ticks / 10000) - connecttimer > 5000)
			{
				System.Threading.Tasks.Task.Run(() => client.Connect());// the package's ConnectAsync needs delegate BeginInvoke, which .NET lacks
				connecttimer = (DateTime.Now.Ticks/10000);
				publishkeycode = "PLACEHOLDER_PUBLISH_KEY_32_BYTES";
			}


		}

		// Scans once, after UI_StageSelect exists in level 1. ischeckinfo is not reset anywhere in
		// this class, so later loads keep the first arrays.
		if (Application.loadedLevel == 1)
		{
			if (!ischeckinfo)
			{
				if (GameObject.Find("UI_StageSelect") != null)
				{
					info = FindObjectsOfType(typeof(CStageInfo)) as CStageInfo[];
					res = FindObjectsOfType(typeof(CResidual)) as CResidual[];
					ischeckinfo = true;
				}
			}
		}

		// Level 1 uses the scanned res array and higher levels use the residuals list. In level 0
		// the flag stays set until a later level is loaded.
		if (isboostringitem)
		{
			if (Application.loadedLevel == 1)
			{
				for (int i = 0; i < res.Length; i++)
				{

					if (res[i].index.Equals("LuckyBox"))
					{
						res[i].gameObject.SetActive(true);
					}
					if (res[i].index.Equals("StartSlot"))
					{
						res[i].gameObject.SetActive(true);
					}
					if (res[i].index.Equals("FastBelt"))
					{
						res[i].gameObject.SetActive(true);
					}
				}
				isboostringitem = false;
			}
			else if (Application.loadedLevel > 1)
			{
				for (int i = 0; i < residuals.Count; i++)
				{

					if (residuals[i].index.Equals("LuckyBox"))
					{
						residuals[i].gameObject.SetActive(true);
					}
					if (residuals[i].index.Equals("StartSlot"))
					{
						residuals[i].gameObject.SetActive(true);
					}
					if (residuals[i].index.Equals("FastBelt"))
					{
						residuals[i].gameObject.SetActive(true);
					}
				}
				isboostringitem = false;
			}
		}


		// Shows the snsrank popup after an "overlap fid" reply, but only in level 1 while logged
		// in, once the left panel's x is above -11 and the popup is hidden. The flag stays set
		// until then.
		if (isoverlapfid && FB.IsLoggedIn)
		{
			if (Application.loadedLevel == 1)
			{
				if ((GameObject.Find("UI").transform.FindChild("lesftside")).transform.localPosition.x > -11 && GameObject.Find("UI").transform.FindChild("lesftside").FindChild("snsrank").FindChild("popup").gameObject.activeInHierarchy == false)
				{
					isoverlapfid = false;
					GameObject.Find("UI").transform.FindChild("lesftside").FindChild("snsrank").FindChild("popup").gameObject.SetActive(true);

				}
			}
		}

		if (checkcountry)
		{
			checkcountry = false;
			AndroidManager.Instance.requestpushID();
			AndroidManager.Instance.requestCountryCode();
			AndroidManager.Instance.requestLanCode();
		}

		// A version refusal shows the Version object; hash and signature refusals share the Notice
		// object.
		if (!checkver)
		{
			CControllCI _ControllCI = (CControllCI)FindObjectOfType(typeof(CControllCI));
			_ControllCI.transform.FindChild("Version").gameObject.SetActive(true);
			checkver = true;
		}
		if (!checksign)
		{
			CControllCI _ControllCI = (CControllCI)FindObjectOfType(typeof(CControllCI));
			_ControllCI.transform.FindChild("Notice").gameObject.SetActive(true);
			checksign = true;
		}
		if (!checkhash)
		{
			CControllCI _ControllCI = (CControllCI)FindObjectOfType(typeof(CControllCI));
			_ControllCI.transform.FindChild("Notice").gameObject.SetActive(true);
			checkhash = true;
		}

		// On Android the version check waits until AndroidManager has a hash, because the "ver ok"
		// handler sends that hash next. Other platforms send it at once.
		if (networkstate == Conneted)
		{
			if (Application.platform == RuntimePlatform.Android && AndroidManager.Instance.hash != null)
			{
				client.Send(AES_encrypt("req : check : ver : " + CurrentBundleVersion.version));
				networkstate = WaitInit;
			}
			else if (Application.platform != RuntimePlatform.Android)
			{
				client.Send(AES_encrypt("req : check : ver : " + CurrentBundleVersion.version));
				networkstate = WaitInit;
			}
		}
		else if (networkstate == InitDone)
		{
			client.Send(AES_encrypt("req : connect : " + SystemInfo.deviceUniqueIdentifier));
			networkstate = WaitForGame;
		}

		// After every 180000 ms (three minutes) of connection, a dead socket is closed and marked
		// disconnected, so the reconnect branch above takes over on the next frame.
		if (((DateTime.Now.Ticks/10000) -starttime) > 180000 && isConnected)
		{
			if (client.IsAlive == false)
			{
				client.Close();
				isConnected = false;
				connecttimer = 0;
			}
			starttime = DateTime.Now.Ticks/10000;
		}

	}

	/// <summary>
	/// Queued messages go out, in queue order, only once networkstate passes WaitForGame, which
	/// happens when an "ssd" reply arrives. issetuplastdist waits for level 1 before it refreshes
	/// the rank display.
	/// </summary>
	private void LateUpdate()
	{
		if (networkstate > DisConneted && isConnected && sendbuffer.Count >0)
        {
            if (client.IsAlive == true)
            {
                if(networkstate > WaitForGame)
                {
                    for(int i = 0; i < sendbuffer.Count; i++)
                    {
                        client.Send(AES_encrypt(sendbuffer[i]));
                    }
                    sendbuffer.Clear();
                }
            }
        }
		if (issetuplastdist)
		{
			if (UnityEngine.Application.loadedLevel == 1)
			{
				UnityEngine.GameObject.Find("UI").GetComponent<CUIAnimation>().setUpMyRank();
				issetuplastdist = false;
			}
		}
	}


	/// <summary>
	/// Scans the whole list and returns true if any entry is "ulkey", which Start adds.
	/// </summary>
	public bool isunlimitkey()
	{
		bool found = false;
		for (int i = 0; i < pcharging.Count; i++)
		{
			if (pcharging[i].Equals("ulkey"))//ulKey
			{
				found = true;
			}
		}
		return found;
	}
	/// <summary>
	/// True if any entry is "ulslot". In this class only "ch" replies or inputCharging can add that
	/// token.
	/// </summary>
	public bool isunlimitslot()
	{
		bool found = false;
		for (int i = 0; i < pcharging.Count; i++)
		{
			if (pcharging[i].Equals("ulslot"))
			{
				found = true;
			}
		}
		return found;
	}
	/// <summary>
	/// Adds a charged-item token once and ignores repeats.
	/// </summary>
	public void inputCharging(string s)
	{
		bool found = false;
		for (int i = 0; i < pcharging.Count; i++)
		{
			if (pcharging[i].Equals(s))
			{
				found = true;
				break;
			}
		}
		if (!found)
		{
			pcharging.Add(s);
		}
	}



	public bool isConnect()
	{
		return isConnected;
	}

	/// <summary>
	/// writev, writed and writetofile all write the same four settings in the layout Start parses.
	/// For example, ticktime 0, sound true, volume 1 and vibe false give "0, True, 1, False".
	/// </summary>
	public void writev()
	{
		//optionwrite
		writeStringToFile(ase.AESEncrypt256(ticktime + ", " + sound + ", " + volume + ", " + vibe), "option.dat");
	}

	public void writed()
	{
		//optionwrite
		writeStringToFile(ase.AESEncrypt256(ticktime + ", " + sound + ", " + volume + ", " + vibe), "option.dat");
	}

	/// <summary>
	/// Runs when focus is gained and when it is lost. A dead socket is closed and marked
	/// disconnected so Update reconnects, and the liveness timer restarts.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		if (client != null && client.IsAlive == false)
		{
			client.Close();
			isConnected = false;
			connecttimer = 0;
		}
		starttime = DateTime.Now.Ticks / 10000;
	}

	/// <summary>
	/// scenestate is only stored and returned in this class.
	/// </summary>
	public void setSceneState(int i)
	{
		scenestate = i;
	}
	public int getSceneState()
	{
		return scenestate;
	}
	public int getNetworkState()
	{
		return networkstate;
	}


	public WebSocketSharp.WebSocket getClient()
	{
		return client;
	}
	/// <summary>
	/// Messages waiting for LateUpdate's flush; send fills it while the socket is closed or dead.
	/// </summary>
	List<string> sendbuffer = new List<string>();
	/// <summary>
	/// Sends at once when the socket is alive. Otherwise the message is queued, and a socket still
	/// flagged as connected but dead is first closed and marked disconnected so Update reconnects.
	/// </summary>
	public void send(string data)
	{
		if (isConnected)
		{
            if (client.IsAlive == false)
            {
                client.Close();
                isConnected = false;
                connecttimer = 0;
                sendbuffer.Add(data);
            }
            else
                client.Send(AES_encrypt(data));
		}
		else
		{
			sendbuffer.Add(data);
		}

	}
	public int clientId()
	{
		return clientid;
	}

	private void OnApplicationQuit()
	{
		client.Close();

	}

	/// <summary>
	/// Returns the cached instance, or else the first CNetWork found in the scene, or else a new
	/// component on a new "NetWork" object.
	/// </summary>
	public static CNetWork Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(CNetWork)) as CNetWork;
				if (_instance == null)
				{
					GameObject go = new GameObject("NetWork");
					_instance = go.AddComponent<CNetWork>();
				}
			}
			return _instance;
		}
	}


	/// <summary>
	/// iOS uses persistentDataPath itself. Android and every other platform use the parent folder
	/// of persistentDataPath or dataPath, found by cutting at the last '/', so a path ending in
	/// "/game/files" becomes ".../game" plus the file name.
	/// </summary>
	string pathForDocumentsFile(string fileName)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			string path = Application.persistentDataPath + "/" + fileName;
			return path;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			string path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return System.IO.Path.Combine(path, fileName);
		}
		else
		{
			string path = Application.dataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return System.IO.Path.Combine(path, fileName);
		}
	}

	/// <summary>
	/// Returns only the first line, or null when the file is missing; Start treats null as no saved
	/// settings.
	/// </summary>
	string readStringFromFile(string fileName)
	{
		string path = pathForDocumentsFile(fileName);
		if (System.IO.File.Exists(path))
		{

			System.IO.FileStream open = new System.IO.FileStream(path, System.IO.FileMode.Open , System.IO.FileAccess.Read);
			System.IO.StreamReader sr = new System.IO.StreamReader(open);
			string str = null;
			str = sr.ReadLine();
			sr.Close();
			open.Close();
			return str;
		}
		return null;

	}
	/// <summary>
	/// FileMode.Create truncates any existing file, so each write replaces the whole settings line.
	/// </summary>
	void writeStringToFile(string str, string fileName)
	{
		string path = pathForDocumentsFile(fileName);
		System.IO.FileStream open = new System.IO.FileStream(path, System.IO.FileMode.Create , System.IO.FileAccess.Write);
		System.IO.StreamWriter sr = new System.IO.StreamWriter(open);
		sr.WriteLine(str);
		sr.Close();
		open.Close();
	}
	public void writetofile()
	{
		writeStringToFile(ase.AESEncrypt256(ticktime + ", " + sound + ", " + volume + ", " + vibe), "option.dat");
	}


	/// <summary>
	/// AES-256 in CBC mode with PKCS7 padding, returned as Base64. The key is the UTF-8 bytes of
	/// publishkeycode, so that text must encode to 16, 24 or 32 bytes or assigning Key throws.
	/// </summary>
	private string AES_encrypt(string Input)
	{
		RijndaelManaged aes = new RijndaelManaged();
		aes.KeySize = 256;
		aes.BlockSize = 128;
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = System.Text.Encoding.UTF8.GetBytes(publishkeycode);
		aes.IV = new byte[16];

		var encrypt = aes.CreateEncryptor(aes.Key, aes.IV);
		byte[] xBuff = null;
		using (var ms = new System.IO.MemoryStream())
		{
			using (var cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write))
			{
				byte[] xXml = System.Text.Encoding.UTF8.GetBytes(Input);
				cs.Write(xXml, 0, xXml.Length);
			}

			xBuff = ms.ToArray();
		}
		string Output = System.Convert.ToBase64String(xBuff);
		return Output;


	}
	/// <summary>
	/// Reverses AES_encrypt with the same settings: Base64 decode, decrypt, then UTF-8 decode. It
	/// uses whatever key publishkeycode holds when the message arrives.
	/// </summary>
	private string AES_decrypt(string Input)
	{
		RijndaelManaged aes = new RijndaelManaged();
		aes.KeySize = 256;
		aes.BlockSize = 128;
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = System.Text.Encoding.UTF8.GetBytes(publishkeycode);
		aes.IV = new byte[16];
		var decrypt = aes.CreateDecryptor();
		byte[] xBuff = null;
		using (var ms = new System.IO.MemoryStream())
		{
			using (var cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write))
			{
				byte[] xXml = Convert.FromBase64String(Input);
				cs.Write(xXml, 0, xXml.Length);
			}

			xBuff = ms.ToArray();
		}
		String Output = System.Text.Encoding.UTF8.GetString(xBuff);
		return Output;
	}
	/// <summary>
	/// Derives both key and IV from publishkeycode with PasswordDeriveBytes, salted with the ASCII
	/// digits of the key's length, so a 32-character key gives the salt "32". The first 32 derived
	/// bytes form the key and the next 16 the IV. The result is decoded as UTF-16, unlike
	/// AES_decrypt.
	/// </summary>
	private string AESDecrypt256(string InputText)
	{
		string Password = publishkeycode;
		RijndaelManaged RijndaelCipher = new RijndaelManaged();

		// Convert Base64 strings to byte array
		byte[] encryptedData = Convert.FromBase64String(InputText);

		byte[] Salt = System.Text.Encoding.ASCII.GetBytes(Password.Length.ToString());
		PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);

		// Create a decryptor from the existing SecretKey bytes.
		ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(encryptedData);

		// Create a CryptoStream. (always use Read mode for decryption).
		CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);

		// Since at this point we don't know what the size of decrypyed data
		// will be, allocate the buffer long enough to hold EncryptedData;
		// DecryptedData is never longer than EncryptedData.
		byte[] PlainText = new byte[encryptedData.Length];

		// Start decrypting.
		int DecryptedCount = cryptoStream.Read(PlainText, 0, PlainText.Length);

		memoryStream.Close();
		cryptoStream.Close();

		// Convert decrypted data into a string. 
		string DecryptedData = System.Text.Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);
		return DecryptedData;
	}

	/// <summary>
	/// Encrypts and decrypts option.dat in Start and in the write methods.
	/// </summary>
	ASE256 ase;
}

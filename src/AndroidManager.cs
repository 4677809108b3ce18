/*
 * Bridges the game and the Android host activity, and does nothing on other platforms. Outgoing
 * requests (purchase, quit, analytics events, push id, language and country) call named Java
 * methods on the cached activity. Replies come back as single-string message callbacks such as
 * PurchaseResult, PurchaseSKU or getLanguageCode, which set flags or push data into CNetWork. A
 * purchase is sent to the server only after the package name, SKU and token have each arrived in
 * their own callback; LateUpdate joins them. Initialize builds an MD5 fingerprint from the signing
 * certificates, the dex and libunity.so hashes and a salt.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class AndroidManager : MonoBehaviour
{
    /// <summary>
    /// Singleton cache shared by Instance and init; filled lazily from the scene or by creating a
    /// new GameObject.
    /// </summary>
    private static AndroidManager _instance;
    public bool character2State;
    public bool character3State;
    public bool character4State;
    public bool character5State;
    /// <summary>
    /// Set by PurchaseResult and not cleared in this class, so readers must reset them after acting
    /// on them.
    /// </summary>
    public bool purchaseOk;
    public bool purchaseCancle;
    /// <summary>
    /// In-flight guard: Buy sets it and PurchaseResult clears it, so only one purchase can be open
    /// at a time.
    /// </summary>
    private bool isstartiap;
    /// <summary>
    /// These three are filled by separate callbacks in any order and consumed together in
    /// LateUpdate.
    /// </summary>
    private string packname;
    private string itemid;
    private string token;
    public AndroidJavaObject activity;
    public string androidLog = "No Log";
    public string fps = "No fps";
    public string purchaseOkItemID = string.Empty;
    public string purchaseCancleItemID = string.Empty;

    /// <summary>
    /// Lowercase hex MD5 of the concatenated parts built in Initialize, 32 characters long.
    /// </summary>
    public string hash { get; internal set; }
    public string hashSignature { get; internal set; }
    private string hashDex { get; set; }
    private string hashSo { get; set; }
    private string salt
    {
        get
        {
            return "salt";
        }
    }

    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            Initialize();
        }
    }
    public void Initialize()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            RefreshSignature();
            RefreshSoHash();
            RefreshClassDex();
            // String concatenation turns a null part into an empty string, so a part that has not
            // been computed adds nothing rather than throwing.
            string source = hashSignature + hashDex + hashSo + salt;
            byte[] bytes = Encoding.UTF8.GetBytes(source);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] digest = md5.ComputeHash(bytes);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < digest.Length; i++)
            {
                // "x2" writes each byte as two lowercase hex digits, for example 10 becomes "0a",
                // so the 16 digest bytes give 32 characters.
                sb.Append(digest[i].ToString("x2"));
            }
            hash = sb.ToString();
        }
    }
    void RefreshSignature()
    {
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        string packageName = currentActivity.Call<string>("getPackageName");
        // Flag 64 is PackageManager.GET_SIGNATURES, which is needed for the signatures field to be
        // populated.
        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 64);
        AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
        hashSignature = string.Empty;
        foreach (AndroidJavaObject signature in signatures)
        {
            // Each signature's Java hashCode is appended as unpadded uppercase hex: 255 gives
            // "FF", and a negative value such as -1 gives "FFFFFFFF".
            hashSignature += signature.Call<int>("hashCode").ToString("X");
        }
    }
    /// <summary>
    /// Reads classes.dex from inside the installed APK through a jar:file URL whose "!/" marks the
    /// entry path. It waits for the WWW load, then stores the MD5 of the bytes as lowercase hex.
    /// </summary>
    IEnumerator RefreshClassDex()
    {
        string url = "jar:file://" + Application.dataPath + "!/" + "classes.dex";
        WWW www = new WWW(url);
        yield return www;
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] digest = md5.ComputeHash(www.bytes);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < digest.Length; i++)
        {
            sb.Append(digest[i].ToString("x2"));
        }
        hashDex = sb.ToString();
    }
    void RefreshSoHash()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject applicationInfo = currentActivity.Call<AndroidJavaObject>("getApplicationInfo");
        string nativeLibraryDir = applicationInfo.Get<string>("nativeLibraryDir");
        string path = Path.Combine(nativeLibraryDir, "libunity.so");
        // The native library is read from the app's nativeLibraryDir and hashed with SHA-1, giving
        // 20 bytes or 40 hex characters; the stream is closed after hashing.
        FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
        SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
        byte[] digest = sha1.ComputeHash(stream);
        stream.Close();
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < digest.Length; i++)
        {
            sb.Append(digest[i].ToString("x2"));
        }
        hashSo = sb.ToString();
    }
    void LateUpdate()
    {
        // Sends the purchase request only once all three callback values have arrived, then nulls
        // them so the same purchase is not sent again.
        if (packname != null && itemid != null && token != null)
        {
            CNetWork.Instance.send("req : iap : a : " + packname + " : " + itemid + " : " + token);
            packname = null;
            itemid = null;
            token = null;
        }
    }
    public void Buy(string ItemID)
    {
        // A call made while a purchase is already in flight is silently ignored.
        if (!isstartiap && Application.platform == RuntimePlatform.Android)
        {
            isstartiap = true;
            activity.Call("BuyItem", string.Empty + ItemID);
        }
    }
    public void Exit()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            activity.Call("quitApplication");
        }
    }
    public void LocalyticsEvent(string Event)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            activity.Call("OnEvent", string.Empty + Event);
        }
    }
    public void LocalyticsEvent(string e, string Event1, string Event2)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            activity.Call("OnEventD", e, Event1, Event2);
        }
    }
    void PurchaseOk(string ItemID)
    {
        purchaseOkItemID = ItemID;
    }
    void PurchaseCancle(string ItemID)
    {
        purchaseCancleItemID = ItemID;
    }
    void getSenderID(string strRegId)
    {
    }
    void PurchaseResult(string result)
    {
        // The guard is cleared for any result string, but only "ok" and "cancle" raise a flag; any
        // other value just allows a new purchase.
        isstartiap = false;
        if ("ok" == result)
        {
            purchaseOk = true;
        }
        else if ("cancle" == result)
        {
            purchaseCancle = true;
        }
    }
    void PurchasePN(string p)
    {
        packname = p;
    }
    void PurchaseSKU(string sku)
    {
        itemid = sku;
        // Stage pack 01 adds stages 21–25 only when more than 6 stages are locked, and pack 02
        // adds 26–30 only when fewer than 6 are locked. With exactly 6 locked, neither pack adds
        // anything.
        if (sku.Equals("product.dontstop.stagepack01"))
        {
            if (CNetWork.Instance.lockedstage.Count > 6)
            {
                for (int i = 0; i < 5; i++)
                {
                    CNetWork.Instance.unlockstage.Add(21 + i);
                }
            }
        }
        else if (sku.Equals("product.dontstop.stagepack02") && CNetWork.Instance.lockedstage.Count < 6)
        {
            for (int i = 0; i < 5; i++)
            {
                CNetWork.Instance.unlockstage.Add(26 + i);
            }
        }
    }
    void restorePurchase(string t)
    {
        // Uses the same unlock rule as PurchaseSKU, then reports the restore to the server and
        // shows the "restore" panel when scene index 1 is loaded.
        if (t.Equals("product.dontstop.stagepack01"))
        {
            if (CNetWork.Instance.lockedstage.Count > 6)
            {
                for (int i = 0; i < 5; i++)
                {
                    CNetWork.Instance.unlockstage.Add(21 + i);
                }
            }
        }
        else if (t.Equals("product.dontstop.stagepack02") && CNetWork.Instance.lockedstage.Count < 6)
        {
            for (int i = 0; i < 5; i++)
            {
                CNetWork.Instance.unlockstage.Add(26 + i);
            }
        }
        CNetWork.Instance.send("req : restore : " + t);
        if (Application.loadedLevel == 1)
        {
            GameObject.Find("UI").transform.FindChild("restore").gameObject.SetActive(true);
        }
    }
    void Purchasetoken(string t)
    {
        token = t;
    }
    void PurchaseReceipt(string packname, string sku, string token)
    {
    }
    void PurchaseSignature(string signatureData)
    {
    }
    public void requestpushID()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            activity.Call("getPushID");
        }
    }
    public void requestLanCode()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            activity.Call("LanCode");
        }
    }
    void getLanguageCode(string c)
    {
        // The code is uppercased and stored first, then replaced by "EN" if it is not KO, JA or
        // EN; for example "ja" stays "JA" and "fr" becomes "EN".
        string code = c.ToUpper();
        CNetWork.Instance.lanague = code;
        bool issupported = false;
        if (code.Equals("KO"))
        {
            issupported = true;
        }
        if (code.Equals("JA"))
        {
            issupported = true;
        }
        if (code.Equals("EN"))
        {
            issupported = true;
        }
        if (!issupported)
        {
            CNetWork.Instance.lanague = "EN";
        }
    }
    public void requestCountryCode()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            activity.Call("CountryCode");
        }
    }
    void getContryCode(string code)
    {
        // The server is told only when the device country differs from the one CNetWork already
        // holds.
        if (!CNetWork.Instance.country.Equals(code))
        {
            CNetWork.Instance.send("req : chc : " + code);
        }
    }
    void CharacterPurchaseState(string itemID)
    {
        // Each matching id sets its own flag, and unknown ids change nothing.
        if ("character2" == itemID)
        {
            character2State = true;
        }
        if ("character3" == itemID)
        {
            character3State = true;
        }
        if ("character4" == itemID)
        {
            character4State = true;
        }
        if ("character5" == itemID)
        {
            character5State = true;
        }
    }
    void ApplicationQuit(string message)
    {
        Application.Quit();
    }
    void LabelLog(string message)
    {
        androidLog = "Log : " + message;
    }
    /// <summary>
    /// Performs the same lazy find-or-create as Instance but returns nothing.
    /// </summary>
    public void init()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(AndroidManager)) as AndroidManager;
            if (_instance == null)
            {
                _instance = new GameObject("AndroidManager").AddComponent<AndroidManager>();
            }
        }
    }
    /// <summary>
    /// Returns the cached manager. If none is cached, it uses one found in the scene, or else
    /// creates a new GameObject named AndroidManager with this component.
    /// </summary>
    public static AndroidManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AndroidManager)) as AndroidManager;
                if (_instance == null)
                {
                    _instance = new GameObject("AndroidManager").AddComponent<AndroidManager>();
                }
            }
            return _instance;
        }
    }
}

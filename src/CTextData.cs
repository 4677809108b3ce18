/*
 * Writes one value into this object's TextMesh, chosen by option: campaign or hard progress, the
 * hard level, achievements, a running clock, gold, or wind keys. The campain, hard, gold and key
 * options remember the last shown value and rewrite the text only when it changes. hardlevel,
 * Achiv and time are rewritten every frame.
 */
using UnityEngine;

public class CTextData : MonoBehaviour {
    public string option;
    /// <summary>
    /// data caches gold or windkey, and number caches campaign or hard progress. Both start at 0,
    /// so a source value of 0 writes no text at first.
    /// </summary>
    private int data;
    private double starttime;
    private int minutes;
    private int seconds;
    private int number;

	// Use this for initialization
	void Start () {
        starttime = System.DateTime.Now.Ticks/10000;
	}
	
	// Update is called once per frame
	void Update () {

        if(option.Equals("campain"))
        {
            if(number != CNetWork.Instance.lastcapain)
            {
                this.GetComponent<TextMesh>().text = CNetWork.Instance.lastcapain.ToString();
                number = CNetWork.Instance.lastcapain;
            }
        }
		
        if(option.Equals("hard"))
        {
            if (number != CNetWork.Instance.lasthard)
            {
                this.GetComponent<TextMesh>().text = CNetWork.Instance.lasthard.ToString();
				number = CNetWork.Instance.lasthard;
            }
        }

		if(option.Equals("hardlevel"))
		{
			// Three hard stages make a level; lasthard 7 gives 7/3+1 = 3.
			this.GetComponent<TextMesh>().text = (CNetWork.Instance.lasthard/3+1).ToString();
		}

        if(option.Equals("Achiv"))
        {
            this.GetComponent<TextMesh>().text = CReloadScripts.Instance.archi.ToString();
        }

        if (option.Equals("time"))
        {
            // Elapsed whole seconds; 125 seconds shows "2 : 5" as minutes and seconds.
            double time = (System.DateTime.Now.Ticks / 10000 - starttime) / 1000;
            minutes = (int)(time / 60);
            seconds = (int)(time % 60);

            this.GetComponent<TextMesh>().text = minutes + " : " + seconds;
        }

        if (option.Equals("gold"))
        {
            if (data != CNetWork.Instance.gold)
            {
                data = CNetWork.Instance.gold;
                this.GetComponent<TextMesh>().text = "x " + data;
            }
        }
        else if (option.Equals("gold_hud"))
        {
            if (data != CNetWork.Instance.gold)
            {
                data = CNetWork.Instance.gold;
                this.GetComponent<TextMesh>().text = data.ToString();
            }
        }
        else if (option.Equals("key"))
        {
            // With unlimited keys, the count is replaced by the sibling "Img" and this label
            // deactivates itself, so it stops updating.
            if (CNetWork.Instance.isunlimitkey())
            {
                if (this.transform.parent.FindChild("Img") != null)
                {
                    this.transform.parent.FindChild("Img").gameObject.SetActive(true);
                }
                this.gameObject.SetActive(false);
            }
            else
            {
                if (data != CNetWork.Instance.windkey)
                {
                    data = CNetWork.Instance.windkey;
                    this.GetComponent<TextMesh>().text = "x " + data;
                    this.GetComponent<TextMesh>().characterSize = 0.5f;
                }
            }
        }
	}

    /// <summary>
    /// Restarts the "time" clock at zero.
    /// </summary>
    public void resettimer()
    {
        starttime = System.DateTime.Now.Ticks / 10000;
    }
}

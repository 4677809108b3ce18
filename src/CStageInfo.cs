/*
 * Drives one stage icon in the stage-select list. Start shows the disabled icon, or, for a cleared
 * stage, the clear icon and the number. Each frame, while the list root is above y 35, the icon
 * within 1 unit of the root's x counts as centred. The centred icon publishes its name to
 * CNetWork.Instance.stagename, becomes stagelist.selecetstage, enlarges and plays its parent's
 * sound once. Clicking it opens the stage list, and a second click starts the stage through
 * CUIAnimation if that stage is cleared. Separately, pressing any icon scales it up until the
 * pointer leaves it or the button is released.
 */
using UnityEngine;

public class CStageInfo : CUIInterface {

    public string stage;
    public bool isclear;
    public int number;
    private Vector3 scale;
    private Vector3 upscale;
    private CUI_StageSelectScripts stagelist;
    public GameObject defaulticon;
    private bool isplaysound;
    public bool isenabldouble = true;
    public bool isenableslot = true;
    public bool isenableswitch = true;

	// Use this for initialization
	void Start () {

        scale = transform.localScale;
        // The press highlight always returns to the size captured at Start; for example, scale
        // (1,1,1) gives an upscale of (1.2,1.2,1.2).
        upscale = scale * 1.2f;

        stagelist = GameObject.Find("UI_StageSelect").GetComponent<CUI_StageSelectScripts>();

        // defaulticon starts as the disabled icon and is swapped for the clear icon when isclear
        // is set. Update hides or rescales whichever icon it holds.
        defaulticon = transform.FindChild("stage_disable").gameObject;
        defaulticon.SetActive(true);
        transform.FindChild("stage_normal").gameObject.SetActive(false);
        transform.FindChild("stage_clear").gameObject.SetActive(false);
        transform.FindChild("number").gameObject.SetActive(false);

        if (isclear)
        {
            defaulticon = transform.FindChild("stage_clear").gameObject;
            transform.FindChild("number").gameObject.SetActive(true);

            transform.FindChild("stage_disable").gameObject.SetActive(false);
            transform.FindChild("stage_normal").gameObject.SetActive(false);
            transform.FindChild("stage_clear").gameObject.SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update () {


        // Below this height the icon ignores input and does no highlighting.
        if (transform.root.position.y > 35)
        {
            // Only an icon whose world x is within 1 of the root's x is treated as centred. The
            // else-if branch resets every other icon.
            if (Mathf.Abs(transform.position.x - transform.root.position.x) <= 1)
            {
                // Comparing before assigning means the shared stagename is written only when the
                // centred icon changes.
                if (!CNetWork.Instance.stagename.Equals(transform.name))
                    CNetWork.Instance.stagename = transform.name;

                if (Input.GetButtonDown("Fire1"))
                {
                    ray = GameObject.Find("Uicam").camera.ScreenPointToRay(Input.mousePosition);

                    if (Physics.Raycast(ray, out hit))
                    {
                        if (hit.transform.name.Equals(this.name) && CNetWork.Instance.windkey > 0)
                        {
                            // Selection takes two clicks: the first opens the list panel and the
                            // next one launches the stage. Both need windkey above zero.
                            if (!stagelist.isactive)
                                stagelist.isactive = true;
                            else
                            {
                                // selecetstage here still holds the icon stored on an earlier
                                // frame, because the assignment below runs after this check.
                                if (stagelist.selecetstage.GetComponent<CStageInfo>().isclear)
                                {
                                    GameObject.Find("UI").GetComponent<CUIAnimation>().start(stage, number);
                                    stagelist.isactive = false;
                                }
                            }

                        }
                    }
                }

                transform.FindChild("number").localScale = new Vector3(1.33333f, 1.66666f, 1);

                if (isclear)
                {
                    transform.FindChild("stage_select").gameObject.SetActive(true);
                    defaulticon.SetActive(false);
                }
                else
                {
                    // "stage31" stays at 4x scale whether or not it is centred. Other uncleared
                    // icons go from 1.8 to 3 when centred.
                    if (transform.name.Equals("stage31"))
                        defaulticon.transform.localScale = new Vector3(4, 4, 1);
                    else
                        defaulticon.transform.localScale = new Vector3(3, 3, 1);
                }

                stagelist.selecetstage = gameObject;


                // isplaysound limits the sound to one play per arrival at the centre. Moving off
                // centre clears it.
                if (!isplaysound)
                {
                    transform.parent.audio.Play();
                    isplaysound = true;
                }

            }
            else if (Mathf.Abs(transform.position.x - transform.root.position.x) > 1)
            {
                transform.FindChild("number").localScale = new Vector3(0.8f, 1f, 1);

                if (isclear)
                {
                    transform.FindChild("stage_select").gameObject.SetActive(false);
                    defaulticon.SetActive(true);
                }
                else
                {
                    if (transform.name.Equals("stage31"))
                        defaulticon.transform.localScale = new Vector3(4, 4, 1);
                    else
                        defaulticon.transform.localScale = new Vector3(1.8f, 1.8f, 1);
                }

                isplaysound = false;
            }

            // The press highlight does not depend on centring: any icon under the "Uicam" ray
            // scales up.
            if (Input.GetButtonDown("Fire1"))
            {
                ray = GameObject.Find("Uicam").camera.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.name.Equals(this.name))
                    {
                        ispick = true;
                        transform.localScale = upscale;
                    }
                }
            }

            // The larger scale is undone when the ray misses, when it hits another object, or when
            // the button is released.
            if (ispick)
            {
                ray = GameObject.Find("Uicam").camera.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(ray, out hit))
                {
                    if (!hit.transform.name.Equals(this.name))
                    {
                        transform.localScale = scale;
                        ispick = false;
                    }
                }
                else
                {
                    transform.localScale = scale;
                    ispick = false;
                }

                if (Input.GetButtonUp("Fire1"))
                {
                    transform.localScale = scale;
                    ispick = false;
                }

            }

        }
	}

    /// <summary>
    /// These overrides are empty; the icon responds only through the raycasts in Update.
    /// </summary>
    public override void btn_down() { }
    public override void btn_cancel() { }
    public override void btn_action() { }
}

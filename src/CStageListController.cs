/*
 * Scrolls a horizontal strip of stage icons spaced 3 units apart, so stage n sits centred at local
 * x -(n-1)*3. Start counts CStageInfo objects to set the scroll range and jumps to the last stage
 * recorded in CNetWork. While the strip is above y 30, the side arrows shift the target by 15 and
 * clicking a stage targets the position that centres it. The strip then moves toward targetmoving,
 * snaps when close and is clamped to the valid range. LateUpdate clones relay-point markers from
 * CNetWork.Instance.frpp and then empties it.
 */
using UnityEngine;

public class CStageListController : MonoBehaviour {
    /// <summary>
    /// 1-based index of the stage at the centre, recomputed on snap and at both clamps.
    /// </summary>
    private int stagenum = 1;
    private float movedist;
    private float remaindist;
    private bool ispick;
    private float prevx;
    private double timer;
    private int stagelength;
    private Ray ray;
    private RaycastHit hit;
    private GameObject ui;

    private GameObject target;
    private GameObject selectstage;
    /// <summary>
    /// targetmoving is the local x the strip moves toward. movingspeed is reset to one third of the
    /// remaining distance whenever a new target is chosen.
    /// </summary>
    private float targetmoving;
    private float movingspeed;

	// Use this for initialization
	void Start () {

        // FindObjectsOfType counts every CStageInfo found in the scene. The total sets the left
        // clamp below.
        CStageInfo[] stages = FindObjectsOfType(typeof(CStageInfo)) as CStageInfo[];
        stagelength = stages.Length;

        ui = GameObject.Find("Uicam");

        // The object's name chooses which saved stage to open at. For example, lastcapain 4 gives
        // an offset of -9, which centres stage 4.
        if (transform.name.Equals("stagelist"))
            transform.localPosition += Vector3.left * (CNetWork.Instance.lastcapain - 1) * 3;
        else if (transform.name.Equals("stagelist_h"))
            transform.localPosition += Vector3.left * (CNetWork.Instance.lasthard - 1) * 3;
        targetmoving = transform.localPosition.x;
	}
	
	// Update is called once per frame
	void Update () {

        // The camera is looked up again while the reference is null.
        if (ui == null)
            ui = GameObject.Find("Uicam");

        if (transform.position.y > 30)
        {

            if (Input.GetButtonDown("Fire1"))
            {
                ray = ui.camera.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(ray, out hit))
                {
                    // The name splits into more than one part only if it contains "stage";
                    // "stage12" gives "" and "12". The arrow names also contain it, which is why
                    // they are checked first.
                    string[] nameparts = hit.transform.name.Split(new string[] { "stage" }, System.StringSplitOptions.None);

                    if (hit.transform.name.Equals("stage_leftside") || hit.transform.name.Equals("stage_rightside"))
                    {
                        // The arrow grows by 0.5 once per press. Every path that clears target
                        // shrinks it by the same 0.5, so its size is restored.
                        if (!ispick)
                        {
                            ispick = true;

                            hit.transform.localScale += new Vector3(0.5f, 0.5f, 0);
                            target = hit.transform.gameObject;

                        }
                    }
                    else
                    {
                        if (nameparts.Length > 1)
                        {
                            ispick = true;
                            selectstage = hit.transform.gameObject;
                        }
                    }
                }
            }

            if (ispick)
            {
                ray = ui.camera.ScreenPointToRay(Input.mousePosition);

                if (target != null)
                {

                    // Moving off the arrow, or onto nothing, cancels the press, so a release
                    // elsewhere does not scroll.
                    if (Physics.Raycast(ray, out hit))
                    {
                        if (!hit.transform.name.Equals(target.name))
                        {
                            target.transform.localScale -= new Vector3(0.5f, 0.5f, 0);
                            ispick = false;
                            target = null;
                        }
                    }
                    else
                    {
                        target.transform.localScale -= new Vector3(0.5f, 0.5f, 0);
                        ispick = false;
                        target = null;
                    }



                    if (target != null && Input.GetButtonUp("Fire1"))
                    {
                        if (target.name.Equals("stage_leftside"))
                        {
                            // A left press moves the target 15 units, which is five stage
                            // spacings. From a resting x of -18 the target becomes -3 and
                            // movingspeed is 15 / 3 = 5.
                            targetmoving += 15;
                            movingspeed = Mathf.Abs(targetmoving - transform.localPosition.x) / 3f;

                            string[] stagenum = CNetWork.Instance.stagename.Split(new string[] { "stage" }, System.StringSplitOptions.None);

                        }
                        if (target.name.Equals("stage_rightside"))
                        {
                            targetmoving -= 15;
                            movingspeed = Mathf.Abs(targetmoving - transform.localPosition.x) / 3f;

                            string[] stagenum = CNetWork.Instance.stagename.Split(new string[] { "stage" }, System.StringSplitOptions.None);
                        }

                        target.transform.localScale -= new Vector3(0.5f, 0.5f, 0);
                        ispick = false;
                        target = null;
                    }
                }

                if (selectstage != null)
                {
                    if (Physics.Raycast(ray, out hit))
                    {
                        if (!hit.transform.name.Equals(selectstage.name))
                        {
                            ispick = false;
                            selectstage = null;

                        }
                    }
                    else
                    {
                        ispick = false;
                        selectstage = null;
                    }

                    if (selectstage != null && Input.GetButtonUp("Fire1"))
                    {
                        if (selectstage.GetComponent<CStageInfo>() != null)
                        {
                            // The strip moves to the negative of the icon's local x; an icon at 9
                            // gives a target of -9.
                            targetmoving = selectstage.transform.localPosition.x * -1;
                            movingspeed = Mathf.Abs(targetmoving - transform.localPosition.x) / 3f;
                        }

                        ispick = false;
                        selectstage = null;
                    }

                }

            }

            // Each frame moves the strip 0.1 * movingspeed, and that step stays fixed for the
            // whole move. A 15-unit jump therefore travels 0.5 per frame.
            if (Mathf.Abs(targetmoving - transform.localPosition.x) > 0.3f)
            {
                if (targetmoving - transform.localPosition.x > 0)
                    transform.localPosition += Vector3.right * 0.1f * movingspeed;
                else if (targetmoving - transform.localPosition.x < 0)
                    transform.localPosition -= Vector3.right * 0.1f * movingspeed;
            }
            else
            {
                // Stage number from the target: 0 gives 1, -3 gives 2 and -9 gives 4.
                if (stagenum != (int)Mathf.Abs(((targetmoving - 3) / 3f)))
                {
                    stagenum = (int)Mathf.Abs(((targetmoving - 3) / 3f));
                }

                // On arrival the strip is pinned to y -2 and z -3.5. gohome and both clamps use
                // the same resting position.
                transform.localPosition = new Vector3(targetmoving, -2, -3.5f);
            }

            // Both clamps also reset targetmoving, so extra arrow presses past either end do not
            // build up. With 10 stages the left limit is -27.
            if (transform.localPosition.x > 0)
            {
                transform.localPosition = new Vector3(0, -2, -3.5f);
                targetmoving = 0;
                stagenum = 1;
            }
            if (transform.localPosition.x < (stagelength - 1) * -3)
            {
                transform.localPosition = new Vector3((stagelength - 1) * -3, -2, -3.5f);
                targetmoving = (stagelength - 1) * -3;
                stagenum = stagelength;
            }
        }
	}

    void LateUpdate()
    {
            // Each frame with pending entries clones the "relleypoints" child at (course-1)*3,
            // which is above that course's stage slot. The template is enabled only while cloning.
            // frpp is cleared afterwards so each entry spawns only once.
            if (CNetWork.Instance.frpp.Count > 0)
            {
                transform.FindChild("relleypoints").gameObject.SetActive(true);
                for (int i = 0; i < CNetWork.Instance.frpp.Count; i++)
                {
                    GameObject temp;

                    temp = Instantiate(transform.FindChild("relleypoints").gameObject) as GameObject;
                    temp.transform.parent = transform;
                    temp.transform.localPosition = new Vector3((CNetWork.Instance.frpp[i].course - 1) * 3, 1.8f, -5);
                    temp.transform.Rotate(0, 180, 0);
                    temp.GetComponent<CRelleyPointFrame>().Init(CNetWork.Instance.frpp[i].id);
                }

                transform.FindChild("relleypoints").gameObject.SetActive(false);

                CNetWork.Instance.frpp.Clear();
            }
    }

    /// <summary>
    /// Jumps straight to a named stage; "stage5" gives t = 4 and x = -12. The text after "stage"
    /// must be an integer, or int.Parse throws. targetmoving is synced so Update does not move the
    /// strip back.
    /// </summary>
    public void gohome(string n)
    {
        transform.localPosition = new Vector3(0, -2, -3.5f);
        string[] tempstr = n.Split(new string[] { "stage" }, System.StringSplitOptions.None);
        int t = int.Parse(tempstr[1]) - 1;
        transform.localPosition += Vector3.left * t * 3;


        targetmoving = transform.localPosition.x;
    }

    private Vector3 GetMousePosition()
    {
        // A touch takes priority over the mouse whenever a finger is down.
        if (Input.touchCount > 0)
            return Input.GetTouch(0).position;

        return Input.mousePosition;
    }

    private Vector3 GetWorldMousePosition()
    {
        Vector3 mousePosition = GetMousePosition();
        Vector3 worldPosition = transform.position;
        // The pointer is projected 50 units in front of the "Uicam" camera.
        return GameObject.Find("Uicam").camera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 50f));
    }
}

/*
 * Greys out the five boost item slots, boost_items1 to boost_items5, according to which boosts the
 * selected stage allows. Each slot's Black overlay is shown and its buttons are hidden: slot 1
 * when double is off, slot 3 when slot is off, and slot 4 when switch is off. The stage comes from
 * the root's CUI_StageSelectScripts when there is one. Otherwise it is the CNetWork.info entry
 * whose name equals CNetWork.stagename. In level 1 it also greys slots already bought according to
 * CNetWork.pusseboost and startslotitem. On the stage-select screen it reopens slots when those
 * purchases clear, and it reapplies the rules whenever the selected stage changes. retry and
 * nextstage reset all slots for the current or following stage.
 */
using UnityEngine;

public class CBoostItemManage : MonoBehaviour {

	/// <summary>
	/// Index 0 to 4 holds the Black overlay of boost_items1 to boost_items5.
	/// </summary>
	GameObject[] blacks = new GameObject[5];
	private CStageInfo selected;
	private bool isset;
	/// <summary>
	/// Private, so only retry and nextstage change it. Once either has set it, later retry calls do
	/// nothing.
	/// </summary>
	private bool isfinish = false;

	private CResidual[] residuals ;

	/// <summary>
	/// Makes the setup block run on the first Update. The else branch below clears it again.
	/// </summary>
	private bool isinit = false;

	// Use this for initialization
	void Start () 
	{
		 blacks[0] = transform.FindChild("boost_items1").FindChild("Black").gameObject;
		 blacks[1] = transform.FindChild("boost_items2").FindChild("Black").gameObject;
		 blacks[2] = transform.FindChild("boost_items3").FindChild("Black").gameObject;
		 blacks[3] = transform.FindChild("boost_items4").FindChild("Black").gameObject;
		 blacks[4] = transform.FindChild("boost_items5").FindChild("Black").gameObject;
	}
	
	// Update is called once per frame
	void Update () {

		if(!isinit)
		{	
			if(transform.root.GetComponent<CUI_StageSelectScripts>()!= null)
			{
				selected = transform.root.GetComponent<CUI_StageSelectScripts>().selecetstage.GetComponent<CStageInfo>();
			}
			else
			{
				// A linear search in which the last entry with a matching name wins. If no entry
				// matches, selected keeps whatever value it had.
				CStageInfo[] info = CNetWork.Instance.info;
				for(int i =0 ; i < info.Length ; i++)
				{
					if(info[i].gameObject.name.Equals(CNetWork.Instance.stagename))
					{
						selected = info[i];
					}
				}

			}

			// The rule block below is repeated in retry, nextstage and the stage-change branch, so
			// a change to the mapping must be made in all four places.
			if(!selected.isenableswitch)
			{
				transform.FindChild("boost_items4").FindChild("Black").gameObject.SetActive(true);
				transform.FindChild("boost_items4").FindChild("buttons").gameObject.SetActive(false);
			}
			
			
			if(!selected.isenabldouble)
			{
				transform.FindChild("boost_items1").FindChild("Black").gameObject.SetActive(true);
				transform.FindChild("boost_items1").FindChild("buttons").gameObject.SetActive(false);
			}
			
			
			if(!selected.isenableslot)
			{
				transform.FindChild("boost_items3").FindChild("Black").gameObject.SetActive(true);
				transform.FindChild("boost_items3").FindChild("buttons").gameObject.SetActive(false);
			}
			

			// Purchase state is read only when loadedLevel is 1.
			if(Application.loadedLevel == 1)
			{
				if(CNetWork.Instance.pusseboost.luckybox)
				{
					transform.FindChild("boost_items1").FindChild("Black").gameObject.SetActive(true);
					transform.FindChild("boost_items1").FindChild("buttons").gameObject.SetActive(false);
				}
				if(CNetWork.Instance.pusseboost.petbot)
				{
				}
				// A value of 0 or more means a start slot item is set. A negative value means
				// none, which is the test used further down to reopen the slot.
				if(CNetWork.Instance.startslotitem>=0)
				{
					transform.FindChild("boost_items3").FindChild("Black").gameObject.SetActive(true);
					transform.FindChild("boost_items3").FindChild("buttons").gameObject.SetActive(false);

					for(int i=0 ; i < transform.FindChild("boost_items3").FindChild("Icon").childCount ; i++)
					{
						// Icon children are matched by name against the number, so a startslotitem
						// of 2 shows only the child named "2".
						if(transform.FindChild("boost_items3").FindChild("Icon").GetChild(i).name.Equals(CNetWork.Instance.startslotitem+""))
						{		
							transform.FindChild("boost_items3").FindChild("Icon").GetChild(i).gameObject.SetActive(true);
						}
						else
						{
							transform.FindChild("boost_items3").FindChild("Icon").GetChild(i).gameObject.SetActive(false);
						}


					}
					// With an item chosen, only item3_button2 stays visible in slot 3, but the
					// whole buttons group was hidden just above.
					transform.FindChild("boost_items3").FindChild("buttons").FindChild("item3_button1").gameObject.SetActive(false);					
					transform.FindChild("boost_items3").FindChild("buttons").FindChild("item3_button3").gameObject.SetActive(false);
					transform.FindChild("boost_items3").FindChild("buttons").FindChild("Residual").gameObject.SetActive(false);
					transform.FindChild("boost_items3").FindChild("buttons").FindChild("item3_button2").gameObject.SetActive(true);
				}

				if(CNetWork.Instance.pusseboost.fastbelt)
				{
					transform.FindChild("boost_items4").FindChild("Black").gameObject.SetActive(true);
					transform.FindChild("boost_items4").FindChild("buttons").gameObject.SetActive(false);
				}
				if(CNetWork.Instance.pusseboost.itemup)
				{
				}

			}

			isinit = true;
		}
		else
		{
			// In levels above 1 the flag is cleared on every pass where it is set, so setup runs
			// again every other frame.
			if(Application.loadedLevel > 1)
			{
				isinit = false;
			}
		}

		// Everything below runs only on the stage-select screen.
		if(transform.root.GetComponent<CUI_StageSelectScripts>()!= null)
		{

		// The first frame only collects the CResidual components. Later frames call check on the
		// ones whose object is inactive in the hierarchy.
		if(residuals == null)
		{
			residuals = FindObjectsOfType(typeof(CResidual)) as CResidual[];
		}
		else
		{
			for(int i= 0 ; i < residuals.Length ; i ++)
			{
				if(!residuals[i].gameObject.activeInHierarchy)
				{
					residuals[i].check();
				}
			}
		}

		// This reopens slot 1 once the lucky box purchase is gone and the stage allows double. The
		// activeInHierarchy test means the buttons are reset only when the overlay is actually
		// showing.
		if(!CNetWork.Instance.pusseboost.luckybox && selected.isenabldouble)
		{
			if(blacks[0].activeInHierarchy)
			{
				blacks[0].SetActive(false);

			transform.FindChild("boost_items1").FindChild("buttons").FindChild("item1_button1").gameObject.SetActive(true);
			transform.FindChild("boost_items1").FindChild("buttons").FindChild("item1_button2").gameObject.SetActive(false);
			transform.FindChild("boost_items1").FindChild("buttons").FindChild("Residual").gameObject.SetActive(true);
			}
		}

		// This reopens slot 3 when no start slot item is set, here shown by a negative value, and
		// hides every icon so that the earlier pick disappears.
		if(CNetWork.Instance.startslotitem < 0 && selected.isenableslot)
		{
			if(blacks[2].activeInHierarchy)
			{
				blacks[2].SetActive(false);
				
				for(int i=0 ; i < transform.FindChild("boost_items3").FindChild("Icon").childCount ; i++)
				{
						transform.FindChild("boost_items3").FindChild("Icon").GetChild(i).gameObject.SetActive(false);
				}


			transform.FindChild("boost_items3").FindChild("buttons").FindChild("item3_button1").gameObject.SetActive(true);					
			transform.FindChild("boost_items3").FindChild("buttons").FindChild("item3_button2").gameObject.SetActive(false);
			transform.FindChild("boost_items3").FindChild("buttons").FindChild("Residual").gameObject.SetActive(true);
			}
		}

		// Same reopening for slot 4, based on the fast belt purchase and the stage's switch flag.
		if(!CNetWork.Instance.pusseboost.fastbelt && selected.isenableswitch)
		{
			if(blacks[3].activeInHierarchy)
			{
				blacks[3].SetActive(false);

			transform.FindChild("boost_items4").FindChild("buttons").FindChild("item4_button1").gameObject.SetActive(true);
			transform.FindChild("boost_items4").FindChild("buttons").FindChild("item4_button2").gameObject.SetActive(false);
			transform.FindChild("boost_items4").FindChild("buttons").FindChild("Residual").gameObject.SetActive(true);
			}
		}

		//update 
		if(!selected.gameObject.name.Equals(transform.root.GetComponent<CUI_StageSelectScripts>().selecetstage.name))
		{
			
			//black set
			for(int i =1 ; i < 6 ; i ++)
			{
				// This branch runs when the stage chosen in CUI_StageSelectScripts differs by
				// object name from selected. The loop shows all five slots first so that greying
				// from the previous stage is undone.
				transform.FindChild("boost_items"+i).FindChild("Black").gameObject.SetActive(false);
				transform.FindChild("boost_items"+i).FindChild("buttons").gameObject.SetActive(true);
			}
			
			// The branch test compares GameObject names, so two stages with the same name would
			// not trigger a refresh.
			selected = transform.root.GetComponent<CUI_StageSelectScripts>().selecetstage.GetComponent<CStageInfo>();
			
			if(!selected.isenableswitch)
			{
				transform.FindChild("boost_items4").FindChild("Black").gameObject.SetActive(true);
				transform.FindChild("boost_items4").FindChild("buttons").gameObject.SetActive(false);
			}
			
			
			if(!selected.isenabldouble)
			{
				transform.FindChild("boost_items1").FindChild("Black").gameObject.SetActive(true);
				transform.FindChild("boost_items1").FindChild("buttons").gameObject.SetActive(false);
			}
			
			
			if(!selected.isenableslot)
			{
				transform.FindChild("boost_items3").FindChild("Black").gameObject.SetActive(true);
				transform.FindChild("boost_items3").FindChild("buttons").gameObject.SetActive(false);
			}
			
	
		}
		}

	}


	/// <summary>
	/// Undoes all greying and reapplies the stage rules, taking the stage from stage select if
	/// present, otherwise from CNetWork.stagename. Unlike nextstage it has no effect once isfinish
	/// is set.
	/// </summary>
	public void retry()
	{
		if(!isfinish)
		{

			for(int i =1 ; i < 6 ; i ++)
			{
				transform.FindChild("boost_items"+i).FindChild("Black").gameObject.SetActive(false);
				transform.FindChild("boost_items"+i).FindChild("buttons").gameObject.SetActive(true);
			}

			if(transform.root.GetComponent<CUI_StageSelectScripts>()!= null)
			{
				selected = transform.root.GetComponent<CUI_StageSelectScripts>().selecetstage.GetComponent<CStageInfo>();
			}
			else
			{
				CStageInfo[] info = CNetWork.Instance.info;
				for(int i =0 ; i < info.Length ; i++)
				{
					if(info[i].gameObject.name.Equals(CNetWork.Instance.stagename))
					{
						selected = info[i];
					}
				}
				
			}

			if(!selected.isenableswitch)
			{
				transform.FindChild("boost_items4").FindChild("Black").gameObject.SetActive(true);
				transform.FindChild("boost_items4").FindChild("buttons").gameObject.SetActive(false);
			}
			
			
			if(!selected.isenabldouble)
			{
				transform.FindChild("boost_items1").FindChild("Black").gameObject.SetActive(true);
				transform.FindChild("boost_items1").FindChild("buttons").gameObject.SetActive(false);
			}
			
			
			if(!selected.isenableslot)
			{
				transform.FindChild("boost_items3").FindChild("Black").gameObject.SetActive(true);
				transform.FindChild("boost_items3").FindChild("buttons").gameObject.SetActive(false);
			}
			isfinish = true;
		}
	}

	/// <summary>
	/// Selects the stage after CNetWork.stagename and applies its rules. It runs every time it is
	/// called, whatever the value of isfinish.
	/// </summary>
	public void nextstage()
	{


		for(int i =1 ; i < 6 ; i ++)
		{
			transform.FindChild("boost_items"+i).FindChild("Black").gameObject.SetActive(false);
			transform.FindChild("boost_items"+i).FindChild("buttons").gameObject.SetActive(true);
		}

		CStageInfo[] info = CNetWork.Instance.info;
		// Expects names like "stage3": splitting on "stage" leaves the number in parts[1], so "stage3"
		// leads to "stage4". A name without a number makes the parse throw.
		string[] parts = CNetWork.Instance.stagename.Split(new string[]{"stage"},System.StringSplitOptions.None);
		
		string nextname = "stage"+(int.Parse(parts[1])+1);

		// If no entry has the next name, for example after the last stage, selected keeps its
		// earlier stage.
		for(int i =0 ; i < info.Length ; i++)
		{
			if(info[i].gameObject.name.Equals(nextname))
			{
				selected = info[i];
			}
		}

		if(!selected.isenableswitch)
		{
			transform.FindChild("boost_items4").FindChild("Black").gameObject.SetActive(true);
			transform.FindChild("boost_items4").FindChild("buttons").gameObject.SetActive(false);
		}
		
		
		if(!selected.isenabldouble)
		{
			transform.FindChild("boost_items1").FindChild("Black").gameObject.SetActive(true);
			transform.FindChild("boost_items1").FindChild("buttons").gameObject.SetActive(false);
		}
		
		
		if(!selected.isenableslot)
		{
			transform.FindChild("boost_items3").FindChild("Black").gameObject.SetActive(true);
			transform.FindChild("boost_items3").FindChild("buttons").gameObject.SetActive(false);
		}
		isfinish = true;
	}
}

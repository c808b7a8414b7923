using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
#if UFE_LITE || UFE_BASIC || UFE_PRO
using UFE3D;
#endif

public class ComboManager : MonoBehaviour 
{

	public GameObject CFinputButtons;
    public Slider ComboSlider;
    public bool SliderCheck;
	public bool ButtonCheck;
	public Slider ComboSlider1;
	public bool SliderCheck1;
	public bool ButtonCheck1;
	public Slider ComboSlider2;
	public bool SliderCheck2;
	public bool ButtonCheck2;
	int randomenumber;
	public static ComboManager Share;
	public float CurrentGauge,CurrentGauge1,CurrentGauge2,CurrentGauge3,OppGaugeVar;
	public GameObject CFButtons;
	public GameObject[] ComboButtons;
	public GameObject AttackButtonParent;
	public GameObject[] AttackButtons;
	public GameObject ObjectComboBtn;
	bool ObjectComboOn=true;
	public GameObject[] comboBase;
	int comboindex;
	int comboCounter;
	int attackindex;
	private bool zeroIndex;
	private int[] deck;
	void Awake()
	{
		randomenumber =5;
		comboCounter=0;
		Share = this;
		deck=Deck();
	}
	void Start()
	{
		comboindex=0;
		StartCoroutine("INIT");
		
	}
	public IEnumerator INIT()
	{
		yield return new WaitForSeconds(0.5f);
		comboindex=0;
		CFinputButtons=GameObject.FindGameObjectWithTag("GameController");

		ButtonCheck = false;
		ButtonCheck1 = false;
		ButtonCheck2 = false;
		CFButtons=GameObject.FindGameObjectWithTag("ComboButton");
		if(CFButtons != null)
			CFButtons.SetActive(true);
		AttackButtonParent=GameObject.FindGameObjectWithTag("AttackButtons");
		if(AttackButtonParent != null)
			AttackButtonParent.SetActive(true);
		foreach (Transform button in CFButtons.transform)
		{
			if(button.name == "ComboButton")
			{
				ComboButtons[comboindex]=button.gameObject;
				comboindex++;
			}
		}
		foreach (Transform button in AttackButtonParent.transform)
		{
			if(button.name == "AttackButton")
			{
			AttackButtons[attackindex]=button.gameObject;
				attackindex++;
			}
		}
		
		SliderCheck = true;
		SliderCheck1 = true;
		SliderCheck2 = true;
		yield return new WaitForSeconds(0.2f);
		foreach (GameObject button in ComboButtons)
		{
			button.SetActive(false);
		}
		if(GameConstants.MapLevelNo>1){
			foreach (GameObject button in AttackButtons)
			{
				button.SetActive(false);
			}
			AttackButtons[0].SetActive(true);
		}
		
		if(CurrentGauge2 <= 1)
		{
			if(UFE.gameMode==GameMode.DailyChallenge)
			{
				OppGaugeVar=(float)UFE.config.characters[UFEBridgeScript.instance.enemyIndex].maxGaugePoints/2 * Time.deltaTime;
			}
			else if(GameConstants.MapLevelNo%5==0 && GameConstants.MapLevelNo!=0){
				OppGaugeVar = UFE.config.player2Character.currentGaugePoints + ((float)UFE.config.characters[UFEBridgeScript.instance.enemyIndex].maxGaugePoints/(float)(18/(GameConstants.MapLevelNo/5)) * Time.deltaTime) ;
			}
			else if(GameConstants.MapLevelNo>0 && GameConstants.MapLevelNo<=5){
				OppGaugeVar=(float)UFE.config.characters[UFEBridgeScript.instance.enemyIndex].maxGaugePoints/24 * Time.deltaTime;
			}
			else if(GameConstants.MapLevelNo>5 && GameConstants.MapLevelNo<=10){
				OppGaugeVar=(float)UFE.config.characters[UFEBridgeScript.instance.enemyIndex].maxGaugePoints/20 * Time.deltaTime;
			}
			else if(GameConstants.MapLevelNo>10 && GameConstants.MapLevelNo<=15){
				OppGaugeVar=(float)UFE.config.characters[UFEBridgeScript.instance.enemyIndex].maxGaugePoints/16 * Time.deltaTime;
			}
			else if(GameConstants.MapLevelNo>15 && GameConstants.MapLevelNo<=20){
				OppGaugeVar=(float)UFE.config.characters[UFEBridgeScript.instance.enemyIndex].maxGaugePoints/12 * Time.deltaTime;
			}
			else if(GameConstants.MapLevelNo>20 && GameConstants.MapLevelNo<=25){
				OppGaugeVar=(float)UFE.config.characters[UFEBridgeScript.instance.enemyIndex].maxGaugePoints/8 * Time.deltaTime;
			}
			else if(GameConstants.MapLevelNo>25 && GameConstants.MapLevelNo<=30){
				OppGaugeVar=(float)UFE.config.characters[UFEBridgeScript.instance.enemyIndex].maxGaugePoints/4 * Time.deltaTime;
			}

			else{
				OppGaugeVar=(float)UFE.config.characters[UFEBridgeScript.instance.enemyIndex].maxGaugePoints/10 * Time.deltaTime;

			}
		}
        yield return new WaitForSeconds(0.1f);
		if(GameConstants.getunlockComboSelect(0)!=0)
		comboBase[0].transform.GetChild(1).GetComponent<Image>().sprite = ComboButtons[GameConstants.getunlockComboSelect(0)-1].transform.GetChild(0).GetComponent<Image>().sprite;

		if(GameConstants.getunlockComboSelect(1)!=0)
		comboBase[1].transform.GetChild(1).GetComponent<Image>().sprite = ComboButtons[GameConstants.getunlockComboSelect(1)-1].transform.GetChild(0).GetComponent<Image>().sprite;

		if(GameConstants.getunlockComboSelect(2)!=0)
		comboBase[2].transform.GetChild(1).GetComponent<Image>().sprite = ComboButtons[GameConstants.getunlockComboSelect(2)-1].transform.GetChild(0).GetComponent<Image>().sprite;
	}

	public void onEmptyGauge1()
	{
		UFE.config.player1Character.currentGaugePoints=1;
	}
	public void onEmptyGauge2()
	{
		UFE.config.player1Character.currentGaugePoints1=1;
	}
	public void onEmptyGauge3()
	{
		UFE.config.player1Character.currentGaugePoints2=1;
	}
	void Update()
	{
		CurrentGauge = UFE.config.player1Character.currentGaugePoints / UFE.config.player1Character.maxGaugePoints;
		CurrentGauge1 = UFE.config.player1Character.currentGaugePoints1 / UFE.config.player1Character.maxGaugePoints;
		CurrentGauge3 = UFE.config.player1Character.currentGaugePoints2 / UFE.config.player1Character.maxGaugePoints;
		CurrentGauge2 = UFE.config.player2Character.currentGaugePoints / UFE.config.player2Character.maxGaugePoints;
		if(CurrentGauge <= 1)
		{
			if(UFE.gameMode != GameMode.MapMode || GameConstants.MapLevelNo >=1 ||
			(GameConstants.getCurrentPlayer()-16) >= 3)
			{
			UFE.config.player1Character.currentGaugePoints = UFE.config.player1Character.currentGaugePoints +((GameConstants.getStamina(GameConstants.getCurrentPlayer())/0.4f) * Time.deltaTime);
			}
		}
		if(CurrentGauge1 <= 1)
		{
			if(UFE.gameMode != GameMode.MapMode || GameConstants.MapLevelNo >= 1 ||
			(GameConstants.getCurrentPlayer()-16) >= 3)
			{
			UFE.config.player1Character.currentGaugePoints1 = UFE.config.player1Character.currentGaugePoints1 +((GameConstants.getStamina(GameConstants.getCurrentPlayer())/0.5f) * Time.deltaTime);
			}
		}
		if(CurrentGauge3 <= 1)
		{
			if(UFE.gameMode != GameMode.MapMode || GameConstants.MapLevelNo >=1 ||
			(GameConstants.getCurrentPlayer()-16) >= 3)
			{
			UFE.config.player1Character.currentGaugePoints2 = UFE.config.player1Character.currentGaugePoints2 +((GameConstants.getStamina(GameConstants.getCurrentPlayer())/0.6f) * Time.deltaTime);
			}
		}
		if(CurrentGauge2 <= 1)
		{
			
			 UFE.config.player2Character.currentGaugePoints = UFE.config.player2Character.currentGaugePoints + OppGaugeVar;
			
		}
		if(((CurrentGauge >= 1 && (UFE.gameMode==GameMode.KnockoutMode ||UFE.gameMode==GameMode.DailyChallenge))) || 
		(CurrentGauge >= 1 &&( GameConstants.MapLevelNo >1 || TutorialManager.Share.ButtonName=="end" || (GameConstants.MapLevelNo == 1 && GameConstants.tutorialOn == false) )) || TutorialManager.Share.ButtonName=="Combo")
        {
			if(SliderCheck || (GameConstants.TagOp && SliderCheck))
			{
				Invoke("Combo",0.6f);
				SliderCheck = false;
				ButtonCheck = true;
			}
        }
		else
		{
			if(ButtonCheck && GameConstants.getunlockComboSelect(0)!=0)
			{
				StartCoroutine("DisableCombo");
				ButtonCheck = false;
			}
        }

		if(((CurrentGauge1 >= 1 && (UFE.gameMode==GameMode.KnockoutMode||UFE.gameMode==GameMode.DailyChallenge))) ||
			(CurrentGauge1 >= 1 && (GameConstants.MapLevelNo > 1 || TutorialManager.Share.ButtonName=="end" || (GameConstants.MapLevelNo == 1 && GameConstants.tutorialOn == false)) )|| TutorialManager.Share.ButtonName=="Combo")
        {
			if(SliderCheck1 || (GameConstants.TagOp && SliderCheck1))
			{
				Invoke("Combo1",0.6f);
				SliderCheck1 = false;
				ButtonCheck1 = true;
			}
        }
		else
		{
			if(ButtonCheck1 && GameConstants.getunlockComboSelect(1)!=0)
			{
				StartCoroutine("DisableCombo1");
				ButtonCheck1 = false;
			}
        }

		if(((CurrentGauge3 >= 1 && (UFE.gameMode==GameMode.KnockoutMode || UFE.gameMode==GameMode.DailyChallenge)))||
			(CurrentGauge3 >= 1 && (GameConstants.MapLevelNo >1 || TutorialManager.Share.ButtonName=="end" ||( GameConstants.MapLevelNo == 1 && GameConstants.tutorialOn == false)) )|| TutorialManager.Share.ButtonName=="Combo")
        {
			if(SliderCheck2 || (GameConstants.TagOp && SliderCheck2))
			{
				Invoke("Combo2",0.6f);
				SliderCheck2 = false;
				ButtonCheck2 = true;
			}
        }
		else
		{
			if(ButtonCheck2 && GameConstants.getunlockComboSelect(2)!=0)
			{
				StartCoroutine("DisableCombo2");
				ButtonCheck2 = false;
			}
        }
		if(CurrentGauge>=0.5)
		{
			if(ObjectComboOn){
				ObjectCombo();
				ObjectComboOn=false;
			}
		}else
		{
			if(!ObjectComboOn)
			{
				DisableObjectCombo();
				ObjectComboOn=true;
			}
		}
	}
	public void ObjectCombo()
	{
	}
	public void DisableObjectCombo()
	{
	}
    public void Combo()
    {
		if(GameConstants.getunlockComboSelect(0) !=0){
		ComboButtons[GameConstants.getunlockComboSelect(0)-1].SetActive(true);
		comboBase[0].transform.GetChild(1).GetComponent<Image>().sprite = ComboButtons[GameConstants.getunlockComboSelect(0)-1].transform.GetChild(0).GetComponent<Image>().sprite;
		ComboButtons[GameConstants.getunlockComboSelect(0)-1].transform.localPosition= new Vector3(-131.4f,-140.8f,0);
		}
    }

	public void Combo1()
    {
		if(GameConstants.getunlockComboSelect(1) != 0){
		comboBase[1].transform.GetChild(1).GetComponent<Image>().sprite = ComboButtons[GameConstants.getunlockComboSelect(1)-1].transform.GetChild(0).GetComponent<Image>().sprite;
		ComboButtons[GameConstants.getunlockComboSelect(1)-1].SetActive(true);
		ComboButtons[GameConstants.getunlockComboSelect(1)-1].transform.localPosition = new Vector3(-13.3f,-140.8f,0);
		Debug.Log("combo1 issssssssssssssssssss   "+(GameConstants.getunlockComboSelect(1)));
		}
    }

	public void Combo2()
    {
		if(GameConstants.getunlockComboSelect(2) != 0){
		comboBase[2].transform.GetChild(1).GetComponent<Image>().sprite = ComboButtons[GameConstants.getunlockComboSelect(2)-1].transform.GetChild(0).GetComponent<Image>().sprite;
		ComboButtons[GameConstants.getunlockComboSelect(2)-1].SetActive(true);
		ComboButtons[GameConstants.getunlockComboSelect(2)-1].transform.localPosition = new Vector3(104.9f,-140.8f,0);
		Debug.Log("combo2 issssssssssssssssssss   "+(GameConstants.getunlockComboSelect(2)));
		}
    }

	public IEnumerator DisableCombo()
	{
		yield return new WaitForSeconds(0f);
		ComboButtons[GameConstants.getunlockComboSelect(0)-1].SetActive(false);
		Debug.Log("DisableCombo......1.......  "+(GameConstants.getunlockComboSelect(0)-1));
		SliderCheck = true;
	}

	public IEnumerator DisableCombo1()
	{
		
		yield return new WaitForSeconds(0f);
		UFE.config.player1Character.currentGaugePoints1=0;
		ComboButtons[GameConstants.getunlockComboSelect(1)-1].SetActive(false);
		Debug.Log("DisableCombo........2.....  "+(GameConstants.getunlockComboSelect(1)-1));
		SliderCheck1 = true;
	}

	public IEnumerator DisableCombo2()
	{
		yield return new WaitForSeconds(0f);
		UFE.config.player1Character.currentGaugePoints2=0;
		ComboButtons[GameConstants.getunlockComboSelect(2)-1].SetActive(false);
		Debug.Log("DisableCombo.......3......  "+(GameConstants.getunlockComboSelect(2)-1));
		SliderCheck2 = true;		
	}

	private int[] Deck()
    {
        int n=6;
        int[] ret = new int[n];
        for(int i=0;i<n;i++)
        {
            
            int r = UnityEngine.Random.Range(0, i + 1);
            ret[i] = ret[r]; 
            ret[r] = i;

        }

        return ret;
    }
	public void SliderSet(float f)
	{
		ComboSlider.value=f;
	}
}

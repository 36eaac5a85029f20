/*
 * Counts down from a start value to zero and writes the remaining time to a Text label each frame
 * in a chosen format. StartTimer resets and unpauses; Update subtracts frame time and, at zero,
 * pauses and invokes finishEvents. StopTimer only pauses unless told to fire those events.
 */
using UnityEngine;
using UnityEngine.UI;


public class UITextTimer : MonoBehaviour
{

	public enum TIMER_TYPE
	{
		INTER = 0,
		PERCENTAGE,
		TIMER_MINUTE,
		TIMER_SECOND,
		TIMER_MS
	}


	public Text textLabel;

	[Tooltip ("用于搜索的标签，可以被BhvTextTimer 搜索到")]
	public string timerTag = "";

	private string finishLabelString = "";
	[Tooltip ("tooltip: 显示时间类型,NUMBER = 普通，TIMER_MINUTE =显示到分钟，TIMER_SECOND=显示到秒钟")]
	public TIMER_TYPE timeType = TIMER_TYPE.TIMER_SECOND;

	public float targetTimer = 9.9f;

	public float timer = 0;

	public bool isPause = true;
	public UnityEngine.Events.UnityEvent finishEvents;

	public bool activeAtStart = false;

	// Use this for initialization
	void Awake ()
	{
		if (this.textLabel == null)
		{
			this.textLabel = this.GetComponent<Text> ();
		}
			
		if (this.activeAtStart)
		{
			StartTimer (this.targetTimer , this.finishLabelString , "");

		}
	}

	//---------------public methods--------------

	public void StartTimer (float time , string finishText = "" , string tag = "")
	{
		// An empty tag or finish text keeps the earlier value rather than clearing it.
		if (tag != "")
			this.timerTag = tag;
			
		if (finishText != "")
			this.finishLabelString = finishText;
		this.targetTimer = time;
		this.timer = this.targetTimer;
		this.isPause = false;
	}

	public void StopTimer (bool forceTrigger = false)
	{
		this.isPause = true;

		if (forceTrigger)
			this.OnFinishTimer ();

	}

	//获得计时的百分比
	public float getPercentage ()
	{
		// Elapsed fraction of the run, clamped to 0 to 1; e.g. targetTimer 10 with 7.5 left gives
		// 0.25, which PERCENTAGE shows as 25%.
		return Mathf.Clamp (1 - (this.timer / this.targetTimer) , 0 , 1);
	}

	//gameobject update func
	void Update ()
	{
		if (this.isPause)
			return;
		this.timer -= Time.deltaTime;

		// The label is refreshed only while time remains, so on finishing it keeps the last
		// positive reading.
		if (this.timer <= 0)
		{
			this.isPause = true;
			this.OnFinishTimer ();
		}
		else
		{
			this.UpdateText ();
		}
	}

	//---------private-----------
	void OnFinishTimer ()
	{
		this.finishEvents.Invoke ();
	}

	void UpdateText ()
	{
		if (this.textLabel == null)
			return;
		
		string text = "";

		switch (this.timeType)
		{
		case TIMER_TYPE.INTER:
			text = Mathf.RoundToInt (this.timer) + "";
			break;

		case TIMER_TYPE.PERCENTAGE:
			text = Mathf.Floor (getPercentage () * 100) + "%";
			break;

		case TIMER_TYPE.TIMER_MINUTE:
			text = ParseTimeStamp (this.timer , "min");
			break;

		case TIMER_TYPE.TIMER_SECOND:
			text = ParseTimeStamp (this.timer , "sec");
			break;

		case TIMER_TYPE.TIMER_MS:
			text = ParseTimeStamp (this.timer , "ms");
			break;

		}

		this.textLabel.text = text;
	}

	static string ParseTimeStamp (float timeStamp , string timerUnit = "sec")
	{

		// Example: 3725.5 seconds gives 500 ms, 5 s, 2 min and 1 h, shown as 01:02:05:500 for ms,
		// 01:02 for min and 01:02:05 otherwise; hours wrap at 24.
		float overMilliSeconds = timeStamp * 1000;
		string str = "";
		float mileSecond = (Mathf.Floor (overMilliSeconds % 1000));
		float second = (Mathf.Floor (overMilliSeconds / 1000 % 60));
		float mins = (Mathf.Floor (overMilliSeconds / 1000 / 60 % 60));
		float hours = (Mathf.Floor (overMilliSeconds / 1000 / 60 / 60 % 24));
		// Milliseconds are padded to three digits, the other fields to two.
		string milestr = (mileSecond < 10 ? "00" : mileSecond < 100 ? "0" : "") + mileSecond;
		string secStr = (second < 10 ? "0" : "") + second;
		string mStr = (mins < 10 ? "0" : "") + mins;
		string hStr = (hours < 10 ? "0" : "") + hours;
		switch (timerUnit)
		{
		case "ms":
			str = hStr + ":" + mStr + ":" + secStr + ":" + milestr;
			break;
		case "min":
			str = hStr + ":" + mStr;
			break;
		case "sec":
			str = hStr + ":" + mStr + ":" + secStr;
			break;
		default:
			str = hStr + ":" + mStr + ":" + secStr;
			break;
		}
		return str;
	}

}

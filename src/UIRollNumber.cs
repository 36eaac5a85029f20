/*
 * Animates a Text from a displayed value toward a target, closing a share of the gap each frame
 * and formatting the number in the chosen style. Setting targetValue calls Scroll, which starts
 * the motion at once or after runWaitTimer seconds. Update then eases value, rewrites the label
 * and, on arrival, snaps to the target and invokes scrollEndEvent; Stop and ForceSetValue end the
 * motion by snapping instead.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Events;


[RequireComponent (typeof(Text))]
[AddComponentMenu("UI/Behavior/RollNumber")]
public class UIRollNumber : MonoBehaviour 
{
	public Text textLabel;
	[Range (0 , 0.5f)]
	[Tooltip ("Lerp取值，越小越慢")]
	public float lerpValue = 0.1f;

	public enum VALUE_TYPE
	{
		INTEGER = 0,
		FIXED_2,
		TIMER,
		TIMER_FULL,
		PERCENTAGE,
		KMBT_FIXED2,
		THOUSAND_SEPARATOR,
		CUSTOMER,
	}

	/// <summary>
	/// The number currently shown; Update eases it toward _targetValue, and Stop snaps it there.
	/// </summary>
	private float value = 0;

	public bool playAtStart = true;
	public bool showPlusSymbol = false;

	private const string REPLACE_STRING = "{{0}}";

	public string formatTemplate = "{{0}}";

	[SerializeField]
	private float _targetValue = 0;
	public float targetValue
	{
		get
		{
			return this._targetValue;
		}
		set
		{
			this._targetValue = value;
			// Update reads _targetValue every frame, so a new target set mid-scroll is followed at
			// once; Scroll itself returns early while already scrolling.
			this.Scroll();
		}
	}

	[Range (0 , 1)]
	[Tooltip ("滚动之前会等待几秒钟")]
	public float runWaitTimer = 0;

	public VALUE_TYPE valueType;

	private bool isScrolling = false;
	private bool isDelayWait = false;

	[Tooltip ("滚动开始时的事件")]
	public UnityEvent scrollStartEvent;

	[Tooltip ("滚动停止时的事件")]
	public UnityEvent scrollEndEvent;

	void Awake()
	{
		if (this.textLabel == null)
		{
			this.textLabel = this.GetComponent<Text> ();
		}

		
		if (this.playAtStart) 
		{
			UpdateText ();
			this.Scroll ();
		}
	}

	static string ParseTimer (float timer = 0 , bool isFullTimer = true)
	{
		// Example: 3725 seconds gives hour 1, min 2, second 5, so the full form is 1:02:05 and the
		// short form folds hours into 62:05; hours are never zero-padded.
		var hour = Mathf.FloorToInt (timer / 3600);
		var min = Mathf.FloorToInt((timer % 3600) / 60);
		var second = Mathf.FloorToInt(timer % 60);


		string minStr = min + "";
		string secondStr = second + "";
		if (second < 10)
			secondStr = "0" + second;

		if (isFullTimer)
		{
			if (min < 10)
				minStr = "0" + min;

			var timerString = hour + ":" + minStr + ":" + secondStr;
			return timerString;
		}
		else
		{
			var totalMin = min + hour * 60;
			minStr = totalMin + "" ;
			if (totalMin < 10)
				minStr =  "0"+ totalMin;
			
			var timerString = minStr  + ":" + secondStr ;

			return timerString;
		}

	}

	static string Format (float value , VALUE_TYPE type)
	{
		var result = "";

		switch (type)
		{
			case VALUE_TYPE.INTEGER:
				result = Mathf.Round (value) + "";
				break;

			case VALUE_TYPE.FIXED_2:
				result = value.ToString ("F2");
				break;

			case VALUE_TYPE.TIMER:
				result = ParseTimer (value , false);
				break;

			case VALUE_TYPE.TIMER_FULL:
				result = ParseTimer (value);
				break;

			case VALUE_TYPE.PERCENTAGE:
				// The value is treated as a fraction, so 0.456 shows as 46%.
				result = Mathf.Round (value * 100) + "%";
				break;

			case VALUE_TYPE.KMBT_FIXED2:
			// Thresholds are tested from largest down, so 1234567 reaches the M branch and shows
			// 1.23M; values below 1000, negatives included, round to a plain integer.
			if (value >= float.MaxValue)
			{
				result = "MAX";
			}
			else if (value >= 1000000000000)
			{
				result = (value / 1000000000000).ToString("F2") + "T";
			}
			else if (value >= 1000000000)
			{
				result = (value / 1000000000).ToString("F2") + "B";
			}
			else if (value >= 1000000)
			{
				result = (value / 1000000).ToString("F2") + "M";
			}
			else if (value >= 1000)
			{
				result = (value / 1000).ToString("F2") + "K";
			}
			else
			{
				result = Mathf.RoundToInt (value).ToString();
			}
			break;

			case VALUE_TYPE.THOUSAND_SEPARATOR:
			result = Mathf.RoundToInt (value).ToString ("N0");
			break;
		}
		return result;
	}

	public void Scroll ()
	{
		if (this.isScrolling)
			return;

		if (this.runWaitTimer > 0)
		{
			// While a delayed start is pending, this flag keeps further calls from queuing a
			// second Invoke.
			if (this.isDelayWait == false)
			{
				this.isDelayWait = true;
				Invoke ("ActiveScroll" , this.runWaitTimer);
			}
		}
		else
		{
			this.ActiveScroll ();
		}

	}

	public void ScrollTo (float target)
	{
		this.targetValue = target;
	}

	//设置数值
	public void ForceSetValue (float value)
	{
		this.Stop ();
		this.value = value;
		this.targetValue = value;
		this.UpdateText ();
	}

	//停止滚动
	public void Stop ()
	{
		
		this.value = this.targetValue;
		this.CancelInvoke ("ActiveScroll");

		this.isDelayWait = false;
		this.isScrolling = false;

		UpdateText ();
	}

	void ActiveScroll ()
	{
		this.isDelayWait = false;
		this.isScrolling = true;
	}


	void UpdateText ()
	{	
		var text = Format (this.value , this.valueType);

		

		if (this.formatTemplate.IndexOf (REPLACE_STRING) >= 0)
		{
			text = this.formatTemplate.Replace (REPLACE_STRING , text);
		}

		// The plus sign is added after the template is applied, so it precedes any template text,
		// and zero gets it too.
		if (this.showPlusSymbol && this.value >= 0)
		{
			text = "+" + text;
		}

		// With CUSTOMER, Format returns an empty string and this method never writes the label.
		if (this.textLabel && this.valueType != VALUE_TYPE.CUSTOMER)
		{
			if (text == this.textLabel.text)
				return;
			this.textLabel.text = text;
		}
	}


	void Update ()
	{
		var dt = Time.deltaTime;
		if (this.isScrolling == false)
			return;
		// Scales the lerp factor to a 60 fps baseline: at 60 fps this is about 1, so with
		// lerpValue 0.1 the value covers a tenth of the remaining gap per frame, e.g. 0 toward 100
		// gives 10, then 19.
		float localLerp = 60.0f * (dt);//根据dt和60帧每秒计算lerp
		this.value = Mathf.Lerp (this.value , this._targetValue , this.lerpValue * localLerp);
		this.UpdateText ();
		// Lerp only approaches the target, so within 0.001 the value is snapped exactly before the
		// end event fires.
		if (Mathf.Abs (this.value - this._targetValue) <= 0.001f)
		{
			this.value = this._targetValue;
			this.UpdateText ();

			this.scrollEndEvent.Invoke ();

			this.isScrolling = false;
			return;

		}

	}
}

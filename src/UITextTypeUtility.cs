/*
 * Extension methods on Text that forward typing, skipping and the skippability query to a
 * UITextType component on the same GameObject, adding one first when absent, so even IsSkipable
 * can attach a component.
 */
using UnityEngine;

using UnityEngine.UI;


public static class UITextTypeUtility
{
	public static void TypeText(this Text label , string text , float speed = 0.05f , UITextType.OnComplete onComplete = null )
	{
		var bhv = label.GetComponent<UITextType>();
		if (bhv == null)
		{
			bhv = label.gameObject.AddComponent<UITextType>();
		}
		bhv.SetText(text , speed);
		bhv.SetOnComplete(onComplete);
	}

	public static bool IsSkipable (this Text label)
	{
		var bhv = label.GetComponent<UITextType>();
		if (bhv == null)
		{
			bhv = label.gameObject.AddComponent<UITextType>();
		}
		return bhv.IsSkipable();
	}

	public static void SkipTypeText (this Text label)
	{
		var bhv = label.GetComponent<UITextType>();
		if (bhv == null)
		{
			bhv = label.gameObject.AddComponent<UITextType>();
		}
		bhv.SkipTypeText();
	}
}

/*
 * Keeps this object pinned to a slider's fill area, also while editing, by copying the fill
 * rectangle's position along the slider's axis and offsetting it by a quarter of the fill's width
 * or height in the direction the slider grows; the other two coordinates stay as they were.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[ExecuteInEditMode]
[AddComponentMenu("UI/Behavior/SliderPin")]
public class UISliderPin : MonoBehaviour 
{
	public Slider slider;

	void Update () 
	{
		// Nothing moves until a slider is assigned.
		if (!slider)
			return;
		var dir = slider.direction;

		switch (dir)
		{
		case Slider.Direction.LeftToRight:
			var x = slider.fillRect.position.x + slider.fillRect.rect.width/4.0f;
			transform.position = new Vector3 (x , transform.position.y , transform.position.z);
			break;

		case Slider.Direction.RightToLeft:
			x = slider.fillRect.position.x - slider.fillRect.rect.width/4.0f;
			transform.position = new Vector3 (x , transform.position.y , transform.position.z);
			break;

		case Slider.Direction.BottomToTop:
			var y = slider.fillRect.position.y + slider.fillRect.rect.height/4.0f;
			transform.position = new Vector3 (transform.position.x , y , transform.position.z);
			break;

		case Slider.Direction.TopToBottom:
			y = slider.fillRect.position.y - slider.fillRect.rect.height/4.0f;
			transform.position = new Vector3 (transform.position.x , y , transform.position.z);
			break;
		}


	}
}

/*
 * Shows, hides or flags the children of this transform from an index: only the child equal to it,
 * the first index children, or all but the first index children. Setting index clamps it and
 * reapplies the rule to every child, either toggling its active state or setting its UIFrameIndex
 * to 1 for a match and 0 otherwise.
 */
using UnityEngine;

[AddComponentMenu("UI/Behavior/SwitchChild")]
public class UISwitchChild : MonoBehaviour 
{

	public enum MODE
	{
		SELECT_ONE,
		DISPLAY_COUNT,
		HIDE_COUNT,
	}

	public enum ACTION
	{
		OBJECT_ACTIVE,
		FRAME_INDEX,
	}

	[SerializeField]
	private int _index = 0;
	public int index
	{
		get 
		{
			return this._index;
		}
		set
		{
			// Count modes may equal childCount, meaning all children; e.g. with 5 children,
			// DISPLAY_COUNT index 3 shows children 0 to 2, while HIDE_COUNT index 3 hides them and
			// shows 3 and 4.
			var lastIndex = this.mode == MODE.SELECT_ONE ? this.transform.childCount-1 : this.transform.childCount;
			if (value > lastIndex)
				value = lastIndex;
			if (value < 0)
				value = 0;
			
			UpdateFromIndex (value);

			_index = value;
		}
	}

	[Tooltip ("比较模式,SELECT_ONE = 显示等于index 的子节点,\n DISPLAY_COUNT = 显示指定数量的子节点,\n HIDE_COUNT = 隐藏指定数量的子节点")]
	public MODE mode = MODE.SELECT_ONE;

	[Tooltip ("比较模式,OBJECT_ACTIVE = 显示或隐藏,\n FRAME_INDEX = 设置 FRAME_INDEX 的值")]
	public ACTION action = ACTION.OBJECT_ACTIVE;

	public Vector3 GetChildPosition (int index)
	{
		var lastIndex = this.transform.childCount-1;
		if (index > lastIndex)
			index = lastIndex;
		if (index < 0)
			index = 0;

		var child = this.transform.GetChild (index);
		var position = new Vector3 ();
		if (child)
			position = child.position;
		return position;
	}

	//私有方法 ------------
	void UpdateFromIndex (int value)
	{
		for (int i = 0; i < this.transform.childCount; i ++)
		{
			bool match = false;
			var child = this.transform.GetChild (i);
			switch (mode)
			{
			case MODE.SELECT_ONE:
				match = i == value;

				break;

			case MODE.HIDE_COUNT:
				match = i < value ? false : true;
				break;

			case MODE.DISPLAY_COUNT:
				match = i < value;
				break;

			}

			switch (this.action)
			{
			case ACTION.OBJECT_ACTIVE:
				child.gameObject.SetActive (match);
				break;

			case ACTION.FRAME_INDEX:
				var frameIndex = child.GetComponent<UIFrameIndex> ();
				if (frameIndex)
					frameIndex.index = match ? 1 : 0;
				break;
			}


		}
	}

}

/*
 * Arbitrates drag axes: each request sets its axis flag and succeeds, unless isUnidirection is set
 * and the other axis is already flagged.
 */
using UnityEngine;

public class LDragController : MonoBehaviour
{
	//是否单向滑动
	public bool isUnidirection;

	//是否正在水平或垂直拖动
	public bool isHorizontalDragging;
	public bool isVerticalDragging;

	//是否开启缩放
	public bool isZooming;

    public bool RequestHorizontalDragging()
	{
		if(isUnidirection == true)
		{
			if(isVerticalDragging == true)
			{
				return false;
			}
		}

		isHorizontalDragging = true;
		return true;
	}

	public bool RequestVerticalDragging()
	{
		if(isUnidirection == true)
		{
			if(isHorizontalDragging == true)
			{
				return false;
			}
		}

		isVerticalDragging = true;
		return true;
	}
}

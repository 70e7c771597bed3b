/*
 * Maps a 0–1 slider value to the panel's clip x offset as originOffsetX × (1 − value), so a value
 * of 0 gives originOffsetX and a value of 1 gives 0.
 */
using UnityEngine;

public class UISlider_Mask : MonoBehaviour {
    [SerializeField]
    UIPanel uiPanel;

    //遮罩前後各延伸兩倍的寬度, 所以要先乘2, 再用數學的比例試(測出來 1 - value 效果比較好).
    public float originOffsetX;
    public float offsetXRate;

	public void SetValue (float value) {
        uiPanel.clipOffset = new Vector2(originOffsetX * ( 1 - value ), 0);
	}
}

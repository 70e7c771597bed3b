/*
 * Shows a level number and an experience bar. The label text is rewritten only when the level
 * differs from the last one set.
 */
using UnityEngine;

public class LvAndExpUI : MonoBehaviour
{
    [SerializeField]
    private UILabel lv_UILabel;
    [SerializeField]
    private UISlider_Mask exp_UISlider_Mask;

    int nowLv = 0;


	public void SetLvAndExp(int lv, float expRate, bool isLevelUp)
    {
        if (nowLv != lv)
        {
            nowLv = lv;
            lv_UILabel.text = lv.ToString();
        }
        exp_UISlider_Mask.SetValue(expRate);
    }
}

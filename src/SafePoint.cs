/*
 * Active adds a Flag; Reset recycles its UI and destroys it, so Reset needs Active first.
 */
using UnityEngine;

public class SafePoint : MonoBehaviour {

    private Flag flag;

    public void Active()
    {
        flag = gameObject.AddComponent<Flag>();
    }

    public void Reset()
    {
        flag.RecycleFlagUI();
        Destroy(flag);
    }
}

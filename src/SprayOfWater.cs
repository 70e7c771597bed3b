/*
 * Detaches itself from its parent and destroys its object one second later.
 */
using UnityEngine;

public class SprayOfWater : MonoBehaviour {

    public void Active()
    {

    }

    public void DestroySprayOfWater()
    {
        transform.parent = null;
        Destroy(gameObject, 1.0f);
    }
}

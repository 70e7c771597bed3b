/*
 * Holds an inspector-assigned array of transforms and has no behaviour of its own.
 */
using UnityEngine;

public class FunnelPoints : MonoBehaviour {
    public Transform[] funnelPoints;
}

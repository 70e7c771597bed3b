// Stand-in for the Blur image effect: keeps its settings; nothing is drawn.
using UnityEngine;

public class Blur : MonoBehaviour
{
    public float blurSize;
}

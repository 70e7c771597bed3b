/*
 * Applies the configured render queue, 3000 to 3100, to this renderer's material at Start.
 */
using UnityEngine;

public class ShaderRenderQueueControl : MonoBehaviour
{
    [SerializeField]
    [Range(3000, 3100)]
    private int renderQueue = 3000;

    void Start()
    {
        renderer.material.renderQueue = renderQueue;
    }
}

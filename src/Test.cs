using UnityEngine;
using LitJson;

/// <summary>
/// Empty behaviour with no effect when attached.
/// </summary>
public class Test : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

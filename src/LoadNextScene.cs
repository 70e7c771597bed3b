/*
 * When the scene starts, loads the scene named in the inspector field additively.
 */
using UnityEngine;

public class LoadNextScene : MonoBehaviour
{
    [SerializeField]
    string loadSceneName;

	void Start ()
    {
        Application.LoadLevelAdditive(loadSceneName);
    }
}

/*
 * Shows a tutorial panel and reveals its end button after more than one second of real time.
 * CloseTutorial hides the panel and notifies the GameTutorial that opened it.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public GameObject endButton;

    private GameTutorial gameTutorial;

    private float shownTime;

    private bool once;


    public  void ShowTutorial(GameTutorial _gameTutorial)
    {
        gameTutorial = _gameTutorial;
        gameObject.SetActive(true);
        once = false;
        // Real time is used, so the delay still runs while Time.timeScale is 0.
        shownTime = Time.realtimeSinceStartup;
    }

    public void CloseTutorial()
    {
        UnactiveEndButton();
        gameObject.SetActive(false);
        gameTutorial.CloseTutorial();
    }

    private void ActiveEndButton()
    {
        endButton.SetActive(true);
    }

    private void UnactiveEndButton()
    {
    }

    void Update()
    {
        if (!once)
            if (Time.realtimeSinceStartup - shownTime > 1)
            {
                once = true;
                ActiveEndButton();
            }
    }
}

/*
 * Runs a turbo fuel gauge for a plane. Use turns turbo on while fuel remains; Update drains fuel
 * and calls PlaneController.StartTurbo while in use, and refills fuel while idle. Running dry
 * turns turbo off until fuel refills to 5% of maxGasoline. For a player rather than an AI, the
 * TurboButton found by tag shows the fuel level and whether turbo can be used.
 */
using UnityEngine;

public class Turbo : MonoBehaviour
{
    [SerializeField]
    private float maxGasoline = 1;
    [SerializeField]
    private float gasolineConsumeSpeed = 1;
    [SerializeField]
    private float gasolineRestoreSpeed =0.2f;

    private TurboButton turboButton;

    private PlaneController planeController;

    /// <summary>
    /// Cleared when fuel runs out and set again at 5% refill; Use does nothing while it is false.
    /// </summary>
    private bool isOn = true;

    public bool isUsing;

    private float nowGasoline;

    private bool isAI;

    public void Initialized(bool isAI)
    {
        this.isAI = isAI;

        if (!isAI)
        {
            turboButton = GameObject.FindWithTag("TurboButton").GetComponent<TurboButton>();
        }
        planeController = GetComponent<PlaneController>();

        nowGasoline = maxGasoline;


        if (turboButton)
        {
            turboButton.SetTurboValue(1);
        }
    }

    public void Use()
    {
        if (isOn && nowGasoline > 0)
        {
            isUsing = true;
        }
    }

    public void Stop()
    {
        isUsing = false;
        planeController.StopTurbo();
    }

    void Update()
    {
        
        if (isUsing)
        {
            if (isOn)
            {

                // With the defaults, draining 1 per second empties a full tank of 1 in one second.
                nowGasoline -= gasolineConsumeSpeed * Time.deltaTime;

                if (nowGasoline < 0)
                {
                    nowGasoline = 0;
                    isOn = false;
                    Stop();
                    if (!isAI)
                    {
                        turboButton.CantUse();
                    }
                }
                else
                {
                    planeController.StartTurbo();
                }

                if (!isAI)
                {
                    // Fill fraction: with maxGasoline 2 and 0.5 left, the button shows 0.25.
                    turboButton.SetTurboValue(1 / maxGasoline * nowGasoline);
                }
            }
        }
        else
        {
            if (nowGasoline < maxGasoline)
            {
                // At the default 0.2 per second, an empty tank is usable again after 0.25 s and
                // full after 5 s.
                nowGasoline += gasolineRestoreSpeed * Time.deltaTime;
                if (nowGasoline > maxGasoline)
                {
                    nowGasoline = maxGasoline;
                }

                if (nowGasoline >= maxGasoline * 0.05f)
                {
                    isOn = true;
                    if (!isAI)
                    {
                        if (turboButton)
                        {
                            turboButton.CanUse();
                        }
                    }
                }


                if (!isAI)
                {
                    if (turboButton)
                    {
                        turboButton.SetTurboValue(1 / maxGasoline * nowGasoline);
                    }
                }
            }
        }
    }
}

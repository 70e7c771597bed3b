/*
 * Active schedules SurvivorDie and three event methods after independent random delays, so they
 * may fire in any order. Reset cancels those names and SurvivorDie2. SurvivorDie posts a randomly
 * chosen survivor-death broadcast through broadcastSystem, but only while GameManager.gameState is
 * Start.
 */
using UnityEngine;

public class SimulationEventSystem : MonoBehaviour
{
    [SerializeField]
    private GameManager gameManager;

    [SerializeField]
    private BroadcastSystem broadcastSystem;
    [SerializeField]
    private CarCreater carCreater;
    [SerializeField]
    private ExpCreater itemCreater;

    [SerializeField]
    private GameObject safePoint;

    public void Active()
    {
        // Integer Random.Range excludes its upper bound, so SurvivorDie fires after 15 to 299
        // seconds.
        Invoke("SurvivorDie",Random.Range(15,300));
        Invoke("Event1", Random.Range(60, 180));
        Invoke("Event2", Random.Range(120, 600));
        Invoke("Event3", Random.Range(120, 600));

    }

    /// <summary>
    /// Call this before a new Active; Invoke adds to any pending calls, so without it calls from an
    /// earlier Active stay queued alongside the new ones.
    /// </summary>
    public void Reset()
    {
        CancelInvoke("SurvivorDie");
        CancelInvoke("SurvivorDie2");
        CancelInvoke("Event1");
        CancelInvoke("Event2");
        CancelInvoke("Event3");
    }

    private void Event1()
    {
    }

    private void Event2()
    {
    }

    private void Event3()
    {
    }

    private void SurvivorDie()
    {
        // A death that falls due after the state has left Start posts nothing.
        if (GameManager.gameState == GameState.Start)
        {
            switch(Random.Range(0,3))
            {
                case 0 :
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorBeKilledWithGunDown, string.Empty); 
                    break;
                case 1 :
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorBeKilledWithExplosion, string.Empty); 
                    break;
                case 2 :
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorDrowned, string.Empty); 
                    break;
                case 3 :
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorDrowningBeKilledWithPoison, string.Empty);
                    break;
            }
        }
    }

    private void SurvivorDie2()
    {
        if (GameManager.gameState == GameState.Start)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorBeKilledWithGunDown, string.Empty);
                    break;
                case 1:
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorBeKilledWithExplosion, string.Empty);
                    break;
                case 2:
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorDrowned, string.Empty);
                    break;
                case 3:
                    broadcastSystem.AddNewBroadcastMessage(GameBroadcastEventType.SurvivorDrowningBeKilledWithPoison, string.Empty);
                    break;
            }
        }
    }
}

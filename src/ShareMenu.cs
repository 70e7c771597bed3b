/*
 * Shows the share menu with the reward text only until the first share. The first close sets
 * PlayerInformation.IsShared and grants 2000 money once.
 */
using UnityEngine;

using LitJson;

public class ShareMenu : MonoBehaviour
{
    [SerializeField]
    private MoneyUI moneyUI;

    [SerializeField]
    private GameObject text;

    public void OpenMenu()
    {
        if (!PlayerInformation.IsShared)
        {
            text.SetActive(true);
        }
        else
        {
            text.SetActive(false);
        }

        this.gameObject.SetActive(true);
    }

    public void CloseMenu()
    {
        // Closing counts as sharing, so later closes only hide the menu.
        if(!PlayerInformation.IsShared)
        {
            PlayerInformation.IsShared = true;
            PlayerInformation.Money += 2000;
            moneyUI.SetMoneyUI_Animation(2000);
        }

        this.gameObject.SetActive(false);
    }
}

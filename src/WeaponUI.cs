/*
 * Shows the magazine as a centred row of icon instances, one per round. Initialized rebuilds the
 * row only when the magazine size changes, then shows it full. SetAmmoCount turns on the first n
 * icons and turns off the rest.
 */
using UnityEngine;

public class WeaponUI : MonoBehaviour {
    [SerializeField]
    GameObject ammoUI_Prefab;

    [SerializeField]
    GameObject[] ammoUIs;
    
    bool isInitialized;
    int maxAmmoCount;
    public void Initialized(int maxAmmoCount) {
        // maxAmmoCount starts at 0, so a first call with 0 builds nothing and keeps the icons
        // assigned in the inspector.
        if(this.maxAmmoCount != maxAmmoCount) {
            this.maxAmmoCount = maxAmmoCount;

            Clear();
            InitializeAmmoUI(maxAmmoCount);
        }

        SetAmmoCount(maxAmmoCount);
    }

    public void SetAmmoCount(int nowAmmoCount) {
        // With six icons and a count of 4, icons 0–3 are shown and icons 4–5 are hidden. A count
        // past the array length shows all icons, and 0 or below hides all of them.
        for(int i = 0; i < ammoUIs.Length; i++) {
            if(i < nowAmmoCount) {
                SetGameObjectActive(ammoUIs[i], true);
            } else {
                SetGameObjectActive(ammoUIs[i], false);
            }
        }
    }

    void InitializeAmmoUI(int maxAmmoCount) {
        bool isUsingEvenNumber;

        float width = 13f;

        if(maxAmmoCount % 2 == 0) isUsingEvenNumber = true;
        else isUsingEvenNumber = false;

        // Centres the row on x = 0. With 4 icons of width 13, posX = −26 + 6.5 = −19.5, which
        // places the icons at −19.5, −6.5, 6.5 and 19.5.
        float posX = ( width * maxAmmoCount * 0.5f * -1f ) + ( width * 0.5f );

        ammoUIs = new GameObject[maxAmmoCount];

        for(int i = 0; i < maxAmmoCount; i++) {
            ammoUIs[i] = InstantiateAmmoUI();
            // The position is set after InstantiateAmmoUI has parented the icon, so it is relative
            // to this row.
            ammoUIs[i].transform.localPosition = new Vector3(posX + width * i, 0, 0);
        }
    }

    GameObject InstantiateAmmoUI() {
        GameObject go = Instantiate(ammoUI_Prefab);
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one * 0.024f;
        go.transform.localEulerAngles = new Vector3(0, 0, 0);
        return go;
    }

    void SetGameObjectActive(GameObject go, bool active) {
        if(go.activeSelf != active) {
            go.SetActive(active);
        }
    }

    void Clear() {
        // Destroy removes the old icons at the end of the frame, and InitializeAmmoUI then
        // replaces the array with new icons.
        for(int i = ammoUIs.Length -1; i >= 0; i--) {
            Destroy(ammoUIs[i]);
        }
    }
}

using UnityEngine;

public class UnrealUnlockUIController : MonoBehaviour {
    public GameObject difficult;

    void OnEnable() {
        difficult.GetComponent<DifficultSwitcher>().ActivateUnrealDiff();
    }

    public void Disable() {
        gameObject.SetActive(false);
    }
}

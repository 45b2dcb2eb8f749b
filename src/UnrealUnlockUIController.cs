/*
 * Unlocks the unreal difficulty on the referenced DifficultMenu each time this object becomes
 * active; Disable hides it again.
 */
using UnityEngine;

public class UnrealUnlockUIController : MonoBehaviour {
    public GameObject difficult;

    void OnEnable() {
        difficult.GetComponent<DifficultMenu>().ActivateUnrealDiff();
    }

    public void Disable() {
        gameObject.SetActive(false);
    }
}

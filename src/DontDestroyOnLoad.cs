/*
 * Keeps the GameObject carrying this component alive across scene loads, from Awake on.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {

    protected virtual void Awake() {
        Object.DontDestroyOnLoad(this);
    }
}

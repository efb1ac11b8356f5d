/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class Portrait : MonoBehaviour {

    //~ MonoBehaviour ---------------------------------------------------------
    void Start() {
    }

    void Update() {
    }
}

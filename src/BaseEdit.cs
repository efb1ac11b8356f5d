/*
 * Base for edit-mode-only components; entering play mode makes Start destroy the component.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BaseEdit : MonoBehaviour
{
    protected virtual void Start() {
        if (Application.isPlaying) {
            Destroy(this);
            return;
        }
    }
}

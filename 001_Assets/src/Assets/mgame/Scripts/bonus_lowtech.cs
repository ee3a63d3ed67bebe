/*
 * At start, picks between high- and low-detail bonus visuals by name. Under low spec, objects
 * named with "LOW" show and "icon" or "box" ones hide; otherwise it is the reverse.
 */
using UnityEngine;

[System.Serializable]
public class bonus_lowtech : MonoBehaviour {
  public void Start() {
    if (GameManager.opt_lowspec) {
      if (transform.name.IndexOf("icon")>-1) gameObject.active = false;
      if (transform.name.IndexOf("LOW")>-1) gameObject.active = true;
      if (transform.name.IndexOf("box")>-1) gameObject.active = false;
    } else {
      if (transform.name.IndexOf("icon")>-1) gameObject.active = true;
      if (transform.name.IndexOf("LOW")>-1) gameObject.active = false;
      if (transform.name.IndexOf("box")>-1) gameObject.active = true;
    }
  }
}

/*
 * Turns its object off on low spec; otherwise it follows the bonus-lights option.
 */
using UnityEngine;

[System.Serializable]
public class bonusLightController : MonoBehaviour {
  public void Start() {
    if (GameManager.opt_lowspec) gameObject.active = false;
    else
    if (GameManager.opt_bonuslights) gameObject.active=true; else gameObject.active=false;
  }
}

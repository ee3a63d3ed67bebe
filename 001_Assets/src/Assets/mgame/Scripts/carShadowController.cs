/*
 * Sets this renderer's shadow flags once at start. Night driving with the optimum-visuals option
 * turns both off; otherwise real shadows enable casting, and receiving also needs environment
 * shadows.
 */
using UnityEngine;

[System.Serializable]
public class carShadowController : MonoBehaviour {
  public void Start() {
    if (GameManager.opt_nighttimeoptimum && GameManager.opt_nighttime!=0) {
      this.renderer.receiveShadows=false;
      this.renderer.castShadows=false;
    }     
    else
      if (GameManager.opt_realshadows) {
        this.renderer.castShadows=true;
        if (GameManager.opt_environmentshadows)
          this.renderer.receiveShadows=true;
        else
          this.renderer.receiveShadows=false;
      }   
      else {
        this.renderer.castShadows=false;
        this.renderer.receiveShadows=false;
      }
  }
}

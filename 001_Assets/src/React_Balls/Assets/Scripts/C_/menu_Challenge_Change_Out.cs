/*
 * Opens a challenge submenu when this object is clicked, sliding the main menu out and the three
 * challenge items in. Awake caches every item's starting local x and then parks the three
 * challenge items at x = -2. OnMouseUp starts fly_out unless GameManager.opt_gameoptions or
 * GameManager.flying is set. fly_out keeps GameManager.flying true while it runs, moving the seven
 * main items left first and then easing the challenge items to their cached x.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class menu_Challenge_Change_Out : MonoBehaviour {

	public Transform menuChallenge;
	public Transform menuTimed;
	public Transform menuCrazy;
	public Transform menuInst;
	public Transform menuScores;
	public Transform menuAbout;
	public Transform menuQuit;
	public Transform menuOpt;
	public Transform menuChallenge1to50;
	public Transform menuChallengeTrick;
	public Transform menuChallengeBack;
	private float menuChallenge_x = 0f;
	private float menuTimed_x = 0f;
	private float menuCrazy_x = 0f;
	private float menuInst_x = 0f;
	private float menuScores_x = 0f;
	private float menuAbout_x = 0f;
	private float menuQuit_x = 0f;
	private float menuOpt_x = 0f;
	private float menuChallenge1to50_x = 0f;
	private float menuChallengeTrick_x = 0f;
	private float menuChallengeBack_x = 0f;
	public menu_Challenge_Change_Out() {
	}
	/// <summary>
	/// Caching must come before the SetX calls below; otherwise the challenge items' cached targets
	/// would be -2 and fly_out's second loop would never run.
	/// </summary>
	public virtual void Awake() {
		this.menuChallenge_x = this.menuChallenge.transform.localPosition.x;
		this.menuTimed_x = this.menuTimed.transform.localPosition.x;
		this.menuCrazy_x = this.menuCrazy.transform.localPosition.x;
		this.menuInst_x = this.menuInst.transform.localPosition.x;
		this.menuAbout_x = this.menuAbout.transform.localPosition.x;
		this.menuQuit_x = this.menuQuit.transform.localPosition.x;
		this.menuOpt_x = this.menuOpt.transform.localPosition.x;
		this.menuChallenge1to50_x = this.menuChallenge1to50.transform.localPosition.x;
		this.menuChallengeTrick_x = this.menuChallengeTrick.transform.localPosition.x;
		this.menuChallengeBack_x = this.menuChallengeBack.transform.localPosition.x;
		// Parks the challenge items at -2, which is left of their cached x whenever that x is
		// above -2, the case fly_out's second loop needs in order to move them.
		this.SetX(this.menuChallenge1to50, -2f);
		this.SetX(this.menuChallengeTrick, -2f);
		this.SetX(this.menuChallengeBack, -2f);
		return;
	}
	public virtual void OnMouseUp() {
		if (GameManager.opt_gameoptions) {
			return;
		}
		if (GameManager.flying) {
			return;
		}
		base.StartCoroutine(this.fly_out());
		return;
	}
	public virtual IEnumerator fly_out() {
		GameManager.flying = true;
		// Eases the main items toward -3 at speed 2 until menuOpt passes -1. At 60 fps each frame
		// closes 1/30 of the gap, so from x = 0.5 the first frame gives 0.5 - 3.5/30 ≈ 0.383.
		while (this.menuOpt.localPosition.x > -1f) {
			this.LerpX(this.menuOpt, -3f, 2f);
			this.LerpX(this.menuInst, -3f, 2f);
			this.LerpX(this.menuChallenge, -3f, 2f);
			this.LerpX(this.menuTimed, -3f, 2f);
			this.LerpX(this.menuCrazy, -3f, 2f);
			this.LerpX(this.menuAbout, -3f, 2f);
			this.LerpX(this.menuQuit, -3f, 2f);
			yield return null;
		}
		// Speed 8 makes the way in four times as fast as the way out; only the 1to50 item's
		// position decides when this phase ends.
		while (this.menuChallenge1to50.localPosition.x < this.menuChallenge1to50_x) {
			this.LerpX(this.menuChallenge1to50, this.menuChallenge1to50_x, 8f);
			this.LerpX(this.menuChallengeTrick, this.menuChallengeTrick_x, 8f);
			this.LerpX(this.menuChallengeBack, this.menuChallengeBack_x, 8f);
			// Lerp only approaches the target, so the loop would not end without this snap; the
			// other two items jump whatever gap they still have.
			if (this.menuChallenge1to50.localPosition.x > this.menuChallenge1to50_x - 0.001f) {
				this.SetX(this.menuChallenge1to50, this.menuChallenge1to50_x);
				this.SetX(this.menuChallengeTrick, this.menuChallengeTrick_x);
				this.SetX(this.menuChallengeBack, this.menuChallengeBack_x);
			}
			yield return null;
		}
		// Reached only after both loops, so no click that checks the flag can start a second
		// animation midway.
		GameManager.flying = false;
	}
	/// <summary>
	/// Eases x by the fraction deltaTime*speed of the remaining gap, so the speed of the motion
	/// depends on frame rate; Mathf.Lerp clamps the fraction to 1.
	/// </summary>
	private void LerpX(Transform item, float target, float speed) {
		Vector3 position = item.localPosition;
		position.x = Mathf.Lerp(position.x, target, Time.deltaTime * speed);
		item.localPosition = position;
	}
	private void SetX(Transform item, float x) {
		Vector3 position = item.localPosition;
		position.x = x;
		item.localPosition = position;
	}
	public virtual void Main() {
	}
	/// <summary>
	/// Zeroes all cached x; Awake does not call it, so it does not affect the values Awake caches.
	/// </summary>
	internal virtual void __Init__() {
		 this.menuChallenge_x = 0f;
		 this.menuTimed_x = 0f;
		 this.menuCrazy_x = 0f;
		 this.menuInst_x = 0f;
		 this.menuScores_x = 0f;
		 this.menuAbout_x = 0f;
		 this.menuQuit_x = 0f;
		 this.menuOpt_x = 0f;
		 this.menuChallenge1to50_x = 0f;
		 this.menuChallengeTrick_x = 0f;
		 this.menuChallengeBack_x = 0f;
	}
}

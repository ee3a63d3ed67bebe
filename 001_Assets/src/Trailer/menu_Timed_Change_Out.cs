/*
 * Swaps the main menu for the timed-mode submenu when the mouse is released over this object's
 * collider. Awake records every entry's resting x and then parks the five timed entries at x = -2,
 * so they start off to the left. fly_out first eases the main entries toward -3 until menuOpt
 * passes -1. It then eases the timed entries back to their recorded positions and snaps them there
 * once menuTimed60 is within 0.001. GameManager.flying is held for the whole sequence so no other
 * click can start a competing animation, and nothing starts while GameManager.opt_gameoptions is
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class menu_Timed_Change_Out : MonoBehaviour
{
	/// <summary>
	/// Assigned in the Inspector. Awake reads all of these except menuScores, so an empty slot
	/// among the others throws there.
	/// </summary>
	public Transform menuChallenge;
	public Transform menuTimed;
	public Transform menuCrazy;
	public Transform menuInst;
	public Transform menuScores;
	public Transform menuAbout;
	public Transform menuQuit;
	public Transform menuOpt;
	public Transform menuTimed60;
	public Transform menuTimed120;
	public Transform menuTimed180;
	public Transform menuTimed360;
	public Transform menuTimedBack;
	
	/// <summary>
	/// Resting x positions. The timed entries' values are the targets that fly_out brings them back
	/// to.
	/// </summary>
	private float menuChallenge_x = 0;
	private float menuTimed_x = 0;
	private float menuCrazy_x = 0;
	private float menuInst_x = 0;
	private float menuScores_x = 0;
	private float menuAbout_x = 0;
	private float menuQuit_x = 0;
	private float menuOpt_x = 0;
	private float menuTimed60_x = 0;
	private float menuTimed120_x = 0;
	private float menuTimed180_x = 0;
	private float menuTimed360_x = 0;
	private float menuTimedBack_x = 0;

	
	/// <summary>
	/// The order matters: the timed entries' x must be recorded before they are moved to -2, or
	/// their targets would become -2 and the return loop would never run.
	/// </summary>
	public void Awake() { 
		this.menuChallenge_x =  menuChallenge.transform.localPosition.x; 
		this.menuTimed_x =  menuTimed.transform.localPosition.x; 
		this.menuCrazy_x =  menuCrazy.transform.localPosition.x; 
		this.menuInst_x =  menuInst.transform.localPosition.x; 
		this.menuAbout_x =  menuAbout.transform.localPosition.x; 
		this.menuQuit_x =  menuQuit.transform.localPosition.x; 
		this.menuOpt_x =  menuOpt.transform.localPosition.x; 
		this.menuTimed60_x =  menuTimed60.transform.localPosition.x; 
		this.menuTimed120_x =  menuTimed120.transform.localPosition.x; 
		this.menuTimed180_x =  menuTimed180.transform.localPosition.x; 
		this.menuTimed360_x =  menuTimed360.transform.localPosition.x; 
		this.menuTimedBack_x =  menuTimedBack.transform.localPosition.x; 
		
		
		// Parks the entry at x = -2 and keeps its y and z. The same is done for the other four
		// timed entries below.
		menuTimed60.transform.localPosition = new Vector3(-2.0f, menuTimed60.transform.localPosition.y, menuTimed60.transform.localPosition.z); 
		
		menuTimed120.transform.localPosition = new Vector3(-2.0f, menuTimed120.transform.localPosition.y, menuTimed120.transform.localPosition.z); 
		
		menuTimed180.transform.localPosition = new Vector3(-2.0f, menuTimed180.transform.localPosition.y, menuTimed180.transform.localPosition.z); 
		
		menuTimed360.transform.localPosition = new Vector3(-2.0f, menuTimed360.transform.localPosition.y, menuTimed360.transform.localPosition.z); 
		
		menuTimedBack.transform.localPosition = new Vector3(-2.0f, menuTimedBack.transform.localPosition.y, menuTimedBack.transform.localPosition.z); 

	}
	
	/// <summary>
	/// The flying check stops a second click from starting a coroutine that would move the same
	/// transforms at the same time.
	/// </summary>
	public void OnMouseUp() {
		if (!GameManager.opt_gameoptions && !GameManager.flying) { StartCoroutine(fly_out()); }
	}
	
	public IEnumerator fly_out() {
		GameManager.flying =  true; 
		// Only menuOpt decides when this phase ends. Aiming past -1 at -3 guarantees the eased
		// motion crosses -1 instead of approaching it forever.
		while (menuOpt.transform.localPosition.x > -1){ 
			// Lerp clamps t to 0..1. At 60 fps, t ≈ 0.033, so from x = 1 one frame reaches 1 + (-3
			// - 1) * 0.033 ≈ 0.87.
			var x_opt = Mathf.Lerp(menuOpt.transform.localPosition.x, -3, Time.deltaTime*2);
			menuOpt.transform.localPosition = new Vector3(x_opt, menuOpt.transform.localPosition.y, menuOpt.transform.localPosition.z); 
			
			var x_inst = Mathf.Lerp(menuInst.transform.localPosition.x, -3, Time.deltaTime*2);
			menuInst.transform.localPosition = new Vector3(x_inst, menuInst.transform.localPosition.y, menuInst.transform.localPosition.z); 
			
			var x_challenge = Mathf.Lerp(menuChallenge.transform.localPosition.x, -3, Time.deltaTime*2);
			menuChallenge.transform.localPosition = new Vector3(x_challenge, menuChallenge.transform.localPosition.y, menuChallenge.transform.localPosition.z); 
			
			var x_timed = Mathf.Lerp(menuTimed.transform.localPosition.x, -3, Time.deltaTime*2);
			menuTimed.transform.localPosition = new Vector3(x_timed, menuTimed.transform.localPosition.y, menuTimed.transform.localPosition.z); 
			
			var x_crazy = Mathf.Lerp(menuCrazy.transform.localPosition.x, -3, Time.deltaTime*2);
			menuCrazy.transform.localPosition = new Vector3(x_crazy, menuCrazy.transform.localPosition.y, menuCrazy.transform.localPosition.z); 
			
			var x_about = Mathf.Lerp(menuAbout.transform.localPosition.x, -3, Time.deltaTime*2);
			menuAbout.transform.localPosition = new Vector3(x_about, menuAbout.transform.localPosition.y, menuAbout.transform.localPosition.z); 
			
			var x_quit = Mathf.Lerp(menuQuit.transform.localPosition.x, -3, Time.deltaTime*2);
			menuQuit.transform.localPosition = new Vector3(x_quit, menuQuit.transform.localPosition.y, menuQuit.transform.localPosition.z); 
			// Waits one frame between steps so the motion is drawn.
			yield return null; 
		} 
		// The timed entries start at -2. If menuTimed60's recorded x is -2 or less, this loop is
		// skipped entirely.
		while (menuTimed60.transform.localPosition.x < menuTimed60_x){ 
			// Easing at rate 8 is four times faster than the exit. At 60 fps, t ≈ 0.133, so a gap
			// of 3 drops to about 2.6 in one frame.
			var x_60 = Mathf.Lerp(menuTimed60.transform.localPosition.x, menuTimed60_x, Time.deltaTime*8);
			menuTimed60.transform.localPosition = new Vector3(x_60, menuTimed60.transform.localPosition.y, menuTimed60.transform.localPosition.z); 
			
			var x_120 = Mathf.Lerp(menuTimed120.transform.localPosition.x, menuTimed120_x, Time.deltaTime*8);
			menuTimed120.transform.localPosition = new Vector3(x_120, menuTimed120.transform.localPosition.y, menuTimed120.transform.localPosition.z); 
			
			var x_180 = Mathf.Lerp(menuTimed180.transform.localPosition.x, menuTimed180_x, Time.deltaTime*8);
			menuTimed180.transform.localPosition = new Vector3(x_180, menuTimed180.transform.localPosition.y, menuTimed180.transform.localPosition.z); 
			
			var x_360 = Mathf.Lerp(menuTimed360.transform.localPosition.x, menuTimed360_x, Time.deltaTime*8);
			menuTimed360.transform.localPosition = new Vector3(x_360, menuTimed360.transform.localPosition.y, menuTimed360.transform.localPosition.z); 
			
			var x_back = Mathf.Lerp(menuTimedBack.transform.localPosition.x, menuTimedBack_x, Time.deltaTime*8);
			menuTimedBack.transform.localPosition = new Vector3(x_back, menuTimedBack.transform.localPosition.y, menuTimedBack.transform.localPosition.z); 
			
			
			// Lerp never reaches its target exactly, so within 0.001 all five entries are snapped
			// to their recorded x. This is what makes the while condition fail and end the loop.
			if (menuTimed60.transform.localPosition.x > (menuTimed60_x-0.001f)){
				menuTimed60.transform.localPosition = new Vector3(menuTimed60_x, menuTimed60.transform.localPosition.y, menuTimed60.transform.localPosition.z);
				menuTimed120.transform.localPosition = new Vector3(menuTimed120_x, menuTimed120.transform.localPosition.y, menuTimed120.transform.localPosition.z);
				menuTimed180.transform.localPosition = new Vector3(menuTimed180_x, menuTimed180.transform.localPosition.y, menuTimed180.transform.localPosition.z);
				menuTimed360.transform.localPosition = new Vector3(menuTimed360_x, menuTimed360.transform.localPosition.y, menuTimed360.transform.localPosition.z); 
				menuTimedBack.transform.localPosition = new Vector3(menuTimedBack_x, menuTimedBack.transform.localPosition.y, menuTimedBack.transform.localPosition.z); 
			}
			yield return null; 
		} 
		// Clears the lock once both phases are done.
		GameManager.flying =  false; 
		yield break; 
	}
}

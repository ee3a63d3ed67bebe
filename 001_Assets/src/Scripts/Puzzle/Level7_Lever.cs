/*
 * Toggles a gate with a lever: each trigger entry plays a lever animation and starts a coroutine
 * that raises or lowers the gate. The lever and triggerOK fields are shared by the trigger handler
 * and both coroutines, and the coroutine that finishes is the one that flips lever and re-arms
 * triggerOK.
 */
using System;
using UnityEngine;
using System.Collections;

using Boo.Lang.Runtime;

[Serializable]
public class Level7_Lever : MonoBehaviour
{
public Collider ignore;
    public GameObject gate;
    public GameObject leverGO;
    public AudioClip leverSound;
    public AudioClip gateSound;
    
    /// <summary>
    /// False while the gate is down; set only at the very end of a coroutine, so it reflects the
    /// last finished move.
    /// </summary>
    private bool lever = false;
    private bool triggerOK = true;

    public void Start()
    {
        // Keeps the given collider from colliding with this object's own collider.
        Physics.IgnoreCollision(ignore, collider);
    }

    public void OnTriggerEnter(Collider collision)
    {
        if(triggerOK)
        {
            // Cleared first, so further contacts do nothing until a coroutine re-arms it, which is
            // after the gate stops plus six seconds.
            triggerOK = false;
            
            if(!lever)
            {
                leverGO.animation.Play("Lever_Down");
                audio.clip = leverSound;
                if(GameManager.instance.can_sfx())
                {
                    audio.Play();
                }
                
                StartCoroutine_Auto(openGate());
            }
            else
            {
                leverGO.animation.Play("Lever_Up");
                audio.clip = leverSound;
                if(GameManager.instance.can_sfx())
                {
                    audio.Play();
                }
                
                StartCoroutine_Auto(closeGate());
            }
        }
    }

    public void OnTriggerExit(Collider collision)
    {
    }

    public IEnumerator openGate()
    {
        
        yield return new WaitForSeconds(1);
        audio.clip = gateSound;
        while(gate.transform.position.y<20 && !(lever))
        {
            if(!audio.isPlaying && GameManager.instance.can_sfx())
            {
                audio.Play();
            }
            
            var position = gate.transform.position;
            // Each frame closes about 2 × deltaTime of the remaining gap, e.g. roughly 3% at 60
            // fps; aiming at 21 lets the y<20 test end the loop, which easing toward exactly 20
            // would not.
            position.y = Mathf.Lerp(gate.transform.position.y, 21, Time.deltaTime * 2);
            gate.transform.position = position;
            
            yield return null;
        }
        
        if(audio.isPlaying)
        {
            audio.Stop();
        }
        
        // Keeps the lever locked for six more seconds after the gate stops.
        yield return new WaitForSeconds(6);
        
        lever = true;
        triggerOK = true;
    }

    public IEnumerator closeGate()
    {
        
        yield return new WaitForSeconds(1);
        
        audio.clip = gateSound;
        while(gate.transform.position.y>-0.5f && lever)
        {
            if(!audio.isPlaying && GameManager.instance.can_sfx())
            {
                audio.Play();
            }
            
            var position = gate.transform.position;
            // Aims at -1, below the -0.5 exit threshold, so the eased approach can end the loop.
            position.y = Mathf.Lerp(gate.transform.position.y, -1, Time.deltaTime * 2);
            gate.transform.position = position;
            
            yield return null;
        }
        
        if(audio.isPlaying)
        {
            audio.Stop();
        }
        
        yield return new WaitForSeconds(6);
        
        lever = false;
        triggerOK = true;
    }

    public void Main()
    {
    }
}

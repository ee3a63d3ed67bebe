/*
 * Loops forever: it waits a random whole 1 to 7 seconds (the integer Range excludes 8), then plays
 * the default animation unless it is already running.
 */
using System;
using UnityEngine;
using System.Collections;

using Boo.Lang.Runtime;

[Serializable]
public class Platform_Spin_Short : MonoBehaviour
{
private float smoothTime = 0.01f;
    
    public IEnumerator move_platform()
    {
        
        while(true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(1,8));
            
            if(!animation.isPlaying)
            {
                animation.Play();
            }
        }
        
    }

    public IEnumerator Main()
    {
        
        yield return StartCoroutine("move_platform");
    }
}

/*
 * Slides the object endlessly along local z between about -22.1 and 0, easing with a Lerp factor
 * that grows every step and pausing three seconds at each end. Main starts move_platform by name
 * and waits on it forever.
 */
using System;
using UnityEngine;
using System.Collections;

using Boo.Lang.Runtime;

[Serializable]
public class Platform_10 : MonoBehaviour
{
private float smoothTime = 0.01f;
    
    public IEnumerator move_platform()
    {
        
        while(true)
        {
            while(transform.localPosition.z>-22.09f)
            {
                var position = transform.localPosition;
                // The target -22.1 is just past the -22.09 threshold, so the loop exits.
                position.z = Mathf.Lerp(transform.localPosition.z, -22.1f, Time.deltaTime * smoothTime);
                transform.localPosition = position;
                
                smoothTime = smoothTime + Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            
            // Holds the platform still at each end for three seconds.
            yield return new WaitForSeconds(3);
            
            smoothTime = 0.01f;
            
            while(transform.localPosition.z<0)
            {
                var position = transform.localPosition;
                // Aims at 0.01 so that z can actually reach the z<0 exit test.
                position.z = Mathf.Lerp(transform.localPosition.z, 0.01f, Time.deltaTime * smoothTime);
                transform.localPosition = position;
                
                smoothTime = smoothTime + Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            
            yield return new WaitForSeconds(3);
            
            smoothTime = 0.01f;
        }
        
    }

    public IEnumerator Main()
    {
        
        yield return StartCoroutine("move_platform");
    }
}

/*
 * Moves the object endlessly between two local positions, easing x and y toward each end with a
 * growing Lerp factor. Main starts move_platform by name and waits on it without end.
 */
using System;
using UnityEngine;
using System.Collections;

using Boo.Lang.Runtime;

[Serializable]
public class Platform_09_3 : MonoBehaviour
{
private float smoothTime = 0.01f;
    
    public IEnumerator move_platform()
    {
        
        while(true)
        {
            while(transform.localPosition.x>-1.319f)
            {
                var position = transform.localPosition;
                // The target -1.32 lies just past the -1.319 threshold so the eased approach exits
                // the loop. y follows only while x is short of it.
                position.x = Mathf.Lerp(transform.localPosition.x, -1.32f, Time.deltaTime * smoothTime);
                transform.localPosition = position;
                
                position = transform.localPosition;
                position.y = Mathf.Lerp(transform.localPosition.y, 9.278f, Time.deltaTime * smoothTime);
                transform.localPosition = position;
                
                // Grows at half the rate of the other platforms. With 0.02 s steps, after 50 steps
                // smoothTime is 0.01 + 50 × 0.01 = 0.51, so each leg accelerates more gently.
                smoothTime = smoothTime + Time.deltaTime / 2;
                yield return new WaitForFixedUpdate();
            }
            
            smoothTime = 0.01f;
            
            while(transform.localPosition.x<17.26f)
            {
                var position = transform.localPosition;
                // The target 17.27 lies beyond the 17.26 threshold for the same reason.
                position.x = Mathf.Lerp(transform.localPosition.x, 17.27f, Time.deltaTime * smoothTime);
                transform.localPosition = position;
                
                position = transform.localPosition;
                position.y = Mathf.Lerp(transform.localPosition.y, 27.76f, Time.deltaTime * smoothTime);
                transform.localPosition = position;
                
                smoothTime = smoothTime + Time.deltaTime / 2;
                yield return new WaitForFixedUpdate();
            }
            
            smoothTime = 0.01f;
        }
        
    }

    public IEnumerator Main()
    {
        
        yield return StartCoroutine("move_platform");
    }
}

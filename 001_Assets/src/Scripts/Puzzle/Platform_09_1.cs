/*
 * Moves the object endlessly between two local positions. Its x and y are eased toward each end
 * with a Lerp factor that grows every step, so each leg starts slow and speeds up. Main starts
 * move_platform by name and waits on it; as the loop never ends, neither does Main.
 */
using System;
using UnityEngine;
using System.Collections;

using Boo.Lang.Runtime;

[Serializable]
public class Platform_09_1 : MonoBehaviour
{
private float smoothTime = 0.01f;
    
    public IEnumerator move_platform()
    {
        
        while(true)
        {
            while(transform.localPosition.x>-2.75f)
            {
                var position = transform.localPosition;
                // The target x lies just past the -2.75 threshold, so the loop can exit. y is
                // eased only while x is short of the threshold, so it may stop before reaching 30.
                position.x = Mathf.Lerp(transform.localPosition.x, -2.752f, Time.deltaTime * smoothTime);
                transform.localPosition = position;
                
                position = transform.localPosition;
                position.y = Mathf.Lerp(transform.localPosition.y, 30, Time.deltaTime * smoothTime);
                transform.localPosition = position;
                
                // With 0.02 s steps, after 50 steps smoothTime is 0.01 + 50 × 0.02 = 1.01, making
                // the factor about 0.02.
                smoothTime = smoothTime + Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            
            // Reset so the return leg also starts slowly.
            smoothTime = 0.01f;
            
            while(transform.localPosition.x<-0.03f)
            {
                var position = transform.localPosition;
                position.x = Mathf.Lerp(transform.localPosition.x, -0.029f, Time.deltaTime * smoothTime);
                transform.localPosition = position;
                
                position = transform.localPosition;
                position.y = Mathf.Lerp(transform.localPosition.y, 32.572f, Time.deltaTime * smoothTime);
                transform.localPosition = position;
                
                smoothTime = smoothTime + Time.deltaTime;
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

/*
 * Moves the object endlessly between two local positions, easing x and y with a Lerp factor that
 * grows each step, so every leg accelerates. Awake makes the body extremely heavy. Main starts
 * move_platform by name and waits on it forever.
 */
using System;
using UnityEngine;
using System.Collections;

using Boo.Lang.Runtime;

[Serializable]
public class Platform_09_2 : MonoBehaviour
{
private float smoothTime = 0.01f;
    
    public void Awake()
    {
        // Ten million units of mass, so colliding bodies push it practically not at all.
        rigidbody.mass = 10000000;
    }

    public IEnumerator move_platform()
    {
        
        while(true)
        {
            while(transform.localPosition.x>-4.479f)
            {
                var position = transform.localPosition;
                // Aims 0.001 past the -4.479 threshold so the loop ends. y moves only until x
                // crosses that threshold, so it may not reach 22.17.
                position.x = Mathf.Lerp(transform.localPosition.x, -4.48f, Time.deltaTime * smoothTime);
                transform.localPosition = position;
                
                position = transform.localPosition;
                position.y = Mathf.Lerp(transform.localPosition.y, 22.17f, Time.deltaTime * smoothTime);
                transform.localPosition = position;
                
                // For example, 0.02 s steps add 0.02 per step, so after 50 steps the factor is
                // 0.02 × 1.01.
                smoothTime = smoothTime + Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            
            smoothTime = 0.01f;
            
            while(transform.localPosition.x<0.339f)
            {
                var position = transform.localPosition;
                // Same overshoot rule: the target 0.34 lies beyond 0.339.
                position.x = Mathf.Lerp(transform.localPosition.x, 0.34f, Time.deltaTime * smoothTime);
                transform.localPosition = position;
                
                position = transform.localPosition;
                position.y = Mathf.Lerp(transform.localPosition.y, 26.99f, Time.deltaTime * smoothTime);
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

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
                var temp_z = Mathf.Lerp(transform.localPosition.z, (22.1f * -1), Time.deltaTime * smoothTime);
                var temp_localPosition = transform.localPosition;
                temp_localPosition.z = temp_z;
                transform.localPosition = temp_localPosition;
                
                smoothTime = smoothTime + Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            
            yield return new WaitForSeconds(3);
            
            smoothTime = 0.01f;
            
            while(transform.localPosition.z<0)
            {
                var temp_z2 = Mathf.Lerp(transform.localPosition.z, 0.01f, Time.deltaTime * smoothTime);
                var temp_localPosition2 = transform.localPosition;
                temp_localPosition2.z = temp_z2;
                transform.localPosition = temp_localPosition2;
                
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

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
                var temp_x = Mathf.Lerp(transform.localPosition.x, (2.752f * -1), Time.deltaTime * smoothTime);
                var temp_localPosition = transform.localPosition;
                temp_localPosition.x = temp_x;
                transform.localPosition = temp_localPosition;
                
                var temp_y = Mathf.Lerp(transform.localPosition.y, 30, Time.deltaTime * smoothTime);
                var temp_localPosition2 = transform.localPosition;
                temp_localPosition2.y = temp_y;
                transform.localPosition = temp_localPosition2;
                
                smoothTime = smoothTime + Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            
            smoothTime = 0.01f;
            
            while(transform.localPosition.x<-0.03f)
            {
                var temp_x2 = Mathf.Lerp(transform.localPosition.x, (0.029f * -1), Time.deltaTime * smoothTime);
                var temp_localPosition3 = transform.localPosition;
                temp_localPosition3.x = temp_x2;
                transform.localPosition = temp_localPosition3;
                
                var temp_y2 = Mathf.Lerp(transform.localPosition.y, 32.572f, Time.deltaTime * smoothTime);
                var temp_localPosition4 = transform.localPosition;
                temp_localPosition4.y = temp_y2;
                transform.localPosition = temp_localPosition4;
                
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

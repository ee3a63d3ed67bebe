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
                var temp_x = Mathf.Lerp(transform.localPosition.x, (1.32f * -1), Time.deltaTime * smoothTime);
                var temp_localPosition = transform.localPosition;
                temp_localPosition.x = temp_x;
                transform.localPosition = temp_localPosition;
                
                var temp_y = Mathf.Lerp(transform.localPosition.y, 9.278f, Time.deltaTime * smoothTime);
                var temp_localPosition2 = transform.localPosition;
                temp_localPosition2.y = temp_y;
                transform.localPosition = temp_localPosition2;
                
                smoothTime = smoothTime + Time.deltaTime / 2;
                yield return new WaitForFixedUpdate();
            }
            
            smoothTime = 0.01f;
            
            while(transform.localPosition.x<17.26f)
            {
                var temp_x2 = Mathf.Lerp(transform.localPosition.x, 17.27f, Time.deltaTime * smoothTime);
                var temp_localPosition3 = transform.localPosition;
                temp_localPosition3.x = temp_x2;
                transform.localPosition = temp_localPosition3;
                
                var temp_y2 = Mathf.Lerp(transform.localPosition.y, 27.76f, Time.deltaTime * smoothTime);
                var temp_localPosition4 = transform.localPosition;
                temp_localPosition4.y = temp_y2;
                transform.localPosition = temp_localPosition4;
                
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

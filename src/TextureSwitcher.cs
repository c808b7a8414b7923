/*
 * Cycles the material's main texture through crowd on a coroutine timer. The flags let Celebrate
 * and Idle act only on a state change, so repeat calls start no extra coroutine and Idle stops the
 * running one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextureSwitcher : MonoBehaviour
{
    public Texture2D[] crowd;
    public Material CrowdMat;
    /// <summary>
    /// Persists across stops, so a restarted cycle resumes where it paused.
    /// </summary>
    private int index = 0;
    public float CelebrationSpeed = 0.5f;
    Coroutine TexChange;

    bool isIdle;
    bool isCelebrating;

    private void OnEnable()
    {
        isIdle = false;
        isCelebrating = true;
        TexChange = StartCoroutine(_SwitchTex(CelebrationSpeed));
    }

    public void Celebrate()
    {
        if(isIdle)
        {
            isCelebrating = true;
            isIdle = false; 

            TexChange = StartCoroutine(_SwitchTex(CelebrationSpeed));
        }
        
    }

    public void Idle()
    {
        if(isCelebrating)
        {
            isIdle = true;
            isCelebrating = false;
            StopCoroutine(TexChange);
        }
        
    }

    IEnumerator _SwitchTex(float interval)
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);
            if (index < crowd.Length)
            {
                CrowdMat.mainTexture = crowd[index];
                index++;
            }
            else
            {
                // Wraps and shows the first texture in this same tick, so no interval is skipped.
                index = 0;
                CrowdMat.mainTexture = crowd[index];
                index++;
            }

        }

    }
}

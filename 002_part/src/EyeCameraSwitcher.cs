/*
 * Each frame, logs the object's speed and maps the Eyes1–Eyes3 buttons to indices 0–2, leaving at
 * most one camera in EyesArray enabled.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class EyeCameraSwitcher : MonoBehaviour
{
    public Camera[] EyesArray;
    public Camera EyesTest;

public EyeCameraSwitcher()
{
}

public virtual void Update()
{
    // Runs every frame, so speed is logged continuously.
    Debug.Log(RuntimeServices.op_Addition("Current velocity is: ", gameObject.rigidbody.velocity.magnitude));
    if (Input.GetButtonDown("Eyes1"))
    {
        Debug.Log("Eyes1 pressed");
        changeToEyes(0);
    }
    if (Input.GetButtonDown("Eyes2"))
    {
        Debug.Log("Eyes2 pressed");
        changeToEyes(1);
    }
    if (Input.GetButtonDown("Eyes3"))
    {
        Debug.Log("Eyes3 pressed");
        changeToEyes(2);
    }
}

/// <summary>
/// Enables only EyesArray[newEyes] and disables the rest; with three cameras, index 5 disables all.
/// </summary>
public virtual void changeToEyes(int newEyes)
{
    for (int eye = 0; eye < EyesArray.Length; eye++)
    {
        if (eye == newEyes)
        {
            EyesArray[eye].enabled = true;
        }
        else
        {
            EyesArray[eye].enabled = false;
        }
    }
}

public virtual void Main()
{
}
}

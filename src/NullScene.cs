/*
 * Startup behaviour that logs two XOR results, initializes the SDK, and starts a coroutine that
 * calls SDKSoftTool.Test about one second later.
 */
using UnityEngine;
using System.Collections;

public class NullScene : MonoBehaviour 
{
    void Start()
    {
        Debug.Log("(7^1) = " + (7 ^ 1));
        Debug.Log("(7^2) = " + (7 ^ 2));
        SDKSoftTool.InitSDK();
        StartCoroutine(ChangeScene());
    }

    void Update()
    {

    }

    IEnumerator ChangeScene()
    {
        yield return new WaitForSeconds(1.01f);
        SDKSoftTool.Test();
        // The closing 11-second wait only delays the end of the coroutine, and nothing runs after
        // it.
        yield return new WaitForSeconds(11.01f);
    }

    IEnumerator OpenLogin()
    {
        yield return new WaitForSeconds(2.01f);
        Debug.Log("-----------------  in Unity javaClass Call  OpenIMLogin  ");
    }
}

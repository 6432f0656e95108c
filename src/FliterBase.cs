/*
 * Base for popup filter panels, each shown by a Run override that may take a callback.
 */
using UnityEngine;
using System;

public class FliterBase : MonoBehaviour {

    public UISprite m_spriteGray;
    public GameObject tweenRoot;

    public EGameProps type;
    protected SoftManager manager;

    public virtual void Run(Action<object> act = null) { }
}

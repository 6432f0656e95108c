/*
 * Switches the message billboard between two filters. OnFilterChat sets filterType 1 and
 * OnFilterNotice sets 2; each shows one paw sprite, hides the other and rebuilds the billboard.
 */
using UnityEngine;

public class MessageCenter : MonoBehaviour
{
    public MessageBillboard message;

    public UISprite paw_left, paw_right; 

    // Use this for initialization
    public void Start()
    {
        message.Init();
    }

    public void Init()
    {
        Debuger.Log("       ~~~~~~            ~~~~~~~         ");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnFilterChat()
    {
        // Selecting the filter that is already active returns early, so no rebuild happens.
        if (message.filterType == 1)
        {
            return;
        }
        paw_left.gameObject.SetActive(true);
        paw_right.gameObject.SetActive(false);
        message.filterType = 1;
        message.ResetBillboard();
    }

    public void OnFilterNotice()
    {
        if (message.filterType == 2)
        {
            return;
        }
        paw_left.gameObject.SetActive(false);
        paw_right.gameObject.SetActive(true);
        message.filterType = 2;
        message.ResetBillboard();
    }
}

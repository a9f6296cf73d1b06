/*
 * Static events for love changes, reactions and his messages, raised through the static methods.
 * While an EVENTS component is enabled, OnEnable keeps a handler on each event so every raiser has
 * something to invoke, and his message names are logged.
 */
using UnityEngine;

public class EVENTS : MonoBehaviour
{
    public delegate void AddLove(float score);
    public static event AddLove OnAddLove;

    public delegate void React(string name);
    public static event React OnReact;

    public delegate void HisMessage(string name);
    public static event HisMessage OnHisMessage;

    public static void LoveAdd(float score)
    {
        OnAddLove(score);
    }

    public static void Reaction(string name)
    {
        OnReact(name);
    }

    public static void MessageHis(string name)
    {
        OnHisMessage(name);
    }

    private void OnEnable() 
    {
        OnAddLove += Nothing;
        OnReact += Nothing;
        OnHisMessage += LogHisMessage;    
    }

    private void OnDisable() 
    {
        OnAddLove -= Nothing;
        OnReact -= Nothing;
        OnHisMessage -= LogHisMessage;    
    }

    public void Nothing(float score)
    {}
    public void Nothing(string name)
    {}
    public void LogHisMessage(string name)
    {
        Debug.Log(name);
    }
}

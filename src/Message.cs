using UnityEngine;

/// <summary>
/// name is matched against CTRL command strings such as "kiss" and "joke", and emojis must equal
/// the sent character string exactly.
/// </summary>
[System.Serializable]
public class Message
{
    public enum Kind
    {
        Listen, Talk, Flirt
    }
    //status about the string (which kind of message) like "emotional", "listen", "flirt", etc. 
    public string name;

    //Message kind 
    public Kind kind;

    //message emoji combo or presset button
    public string emojis;

    //Score
    public float scoreAnnoyed;
    public float scoreUninterested;
    public float scoreInterested;
    public float scoreAttached;
    public float scoreInLove;

    //Phase of corrct value of Love
    public Vector2 optimalPhase;

    /// <summary>
    /// Copies every field, so the copy can be edited without touching the source.
    /// </summary>
    public Message(Message copyFrom)
    {
        name = copyFrom.name;
        kind = copyFrom.kind;
        emojis = copyFrom.emojis;
        optimalPhase = copyFrom.optimalPhase;
        scoreAnnoyed = copyFrom.scoreAnnoyed;
        scoreUninterested = copyFrom.scoreUninterested;
        scoreInterested = copyFrom.scoreInterested;
        scoreAttached = copyFrom.scoreAttached;
        scoreInLove = copyFrom.scoreInLove;

    }

}

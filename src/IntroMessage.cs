/*
 * Serializable inspector data for one intro chat entry: its text, answer flag, name and duration.
 */
using UnityEngine;

[System.Serializable]
public class IntroMessage
{
    public string message;
    public bool answer;
    public string nameOfMessage;
    public float duration;
}

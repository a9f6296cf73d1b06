/*
 * Turns on one of three end screens, one public method per screen; nothing here turns a screen off
 * or picks which one to show.
 */
using UnityEngine;

public class Endings : MonoBehaviour
{
    //Ending screens, inactive until the ending shows
    public GameObject winScreen;
    public GameObject loseScreen;
    public GameObject kissScreen;

    public void Win()
    {
        winScreen.SetActive(true);
    }

    public void Lose()
    {
        loseScreen.SetActive(true);
    }

    public void Kiss()
    {
        kissScreen.SetActive(true);
    }
}

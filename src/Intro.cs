/*
 * Plays the friend's lines into the chat one second apart, adds the emoji code after each line
 * that names a command, scrolls the camera to it and, on question lines, waits until GetInput is
 * called; after the last line CTRL switches to the game.
 */
using System.Collections;
using UnityEngine;

public class Intro : MonoBehaviour
{
    //The friend's lines before the date starts
    public IntroMessage[] introMessages;

    private CTRL ctrl;
    private bool answered;

    // Start is called before the first frame update
    void Start()
    {
        ctrl = GameObject.Find("CTRL").GetComponent<CTRL>();
        // The coroutine is started by name, so this string must match PlayIntro.
        StartCoroutine("PlayIntro");
    }

    public void GetInput(string input)
    {
        answered = true;
    }

    private IEnumerator PlayIntro()
    {
        ChatManager_v2 chat = GameObject.Find("ChatDisplay").GetComponent<ChatManager_v2>();
        foreach(IntroMessage introMessage in introMessages)
        {
            yield return new WaitForSeconds(introMessage.duration);
            chat.createMessage(introMessage.message, "friend");
            //Show the code of the command
            foreach(Message message in ctrl.messages)
            {
                if(message.name == introMessage.nameOfMessage)
                {
                    chat.createMessage(message.emojis.ToCharArray(), "friend");
                }
            }
            GameObject.Find("Camera").GetComponent<HandyCameraMovement>().jumpToNewestMessage();

            //Wait for the player's answer
            answered = false;
            // answered is cleared only after the line shows, so input given during the wait before
            // it does not answer this question.
            while(introMessage.answer && !answered)
            {
                yield return null;
            }
        }
        ctrl.ChangeGameStateToGame();
    }
}

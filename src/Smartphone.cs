/*
 * Builds an emoji input string on the phone: each picked sprite adds its CTRL character, and the
 * slot images mirror the string. Send hands the string to the intro or to CTRL depending on the
 * game state, echoes it in the chat as the player's message, and clears it. The CTRL lookup in
 * Start must run before any button press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Smartphone : MonoBehaviour
{
    //Arrays
    public Image[] inputArray;

    //Variables
    private string input;
    private CTRL ctrl;

    // Start is called before the first frame update
    void Start()
    {
        ctrl = GameObject.Find("CTRL").GetComponent<CTRL>();
        input = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void InputEmoji(Sprite sprite)
    {
        Sound.play.click.Play();//Play click sound

        // Input is capped at one character per slot image; a sprite not in ctrl.sprites adds
        // nothing, but the slots are still refreshed.
        if(input.Length < inputArray.Length)
        {
            for(int x = 0; x < ctrl.sprites.Count; x++)
            {
                if(ctrl.sprites[x] == sprite)
                {
                    input += ctrl.chars[x];
                }
            }

        }
        UpdateInputArray();
    }

    public void Send()
    {
        if(input.Length > 0)
        {
            // During Begin the intro receives the input; in any other state CTRL stores it for its
            // next beat.
            if(ctrl.gameState == CTRL.GameState.Begin)
            {
                GameObject.Find("Intro").GetComponent<Intro>().GetInput(input);
            }
            else
            {
                ctrl.GetInput(input);
            }
            
            char[] message = input.ToCharArray();
            GameObject.Find("ChatDisplay").GetComponent<ChatManager_v2>().createMessage(message, "player");
            StartCoroutine("JumpToBottom");

            input = string.Empty;
            UpdateInputArray();
        }
        
    }

    public void Delete()
    {
        if(input.Length > 0)
        {
            // Removes the last character; on empty input nothing changes.
            input = input.Substring(0, input.Length - 1);
        }
        else
        {
            input = string.Empty;
        }

        UpdateInputArray();
    }

    private void UpdateInputArray()
    {
        // Shows one slot per character with its sprite. A character with no dictionary entry keeps
        // the slot's previous sprite, and slots past the input are hidden.
        if(input.Length > 0)
        {
            for(int x = 0; x < inputArray.Length; x++)
            {
                if(x < input.Length)
                {
                    char emoji = input[x];
                    if(ctrl.spritesDictionary.ContainsKey(emoji))
                    {
                        inputArray[x].sprite = ctrl.spritesDictionary[emoji];
                    }
                    inputArray[x].enabled = true;
                }
                else
                {
                    inputArray[x].enabled = false;
                }
            }
        }
        else
        {
            foreach(Image slot in inputArray)
            {
                slot.enabled = false;
            }
        }
    }
    
    private IEnumerator JumpToBottom()
    {
        yield return new WaitForSeconds(0.05f);
        GameObject.Find("Camera").GetComponent<HandyCameraMovement>().jumpToNewestMessage();
    }
}

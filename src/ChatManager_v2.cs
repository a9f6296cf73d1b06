using System.Collections.Generic;
using UnityEngine;

public class ChatManager_v2 : MonoBehaviour
{
    [System.Serializable]
    public class ChatMessage
    {
        public string sender;
        public string text;
        public List<Sprite> emojis = new List<Sprite>();
        public Transform transform;
    }

    //Distance between two messages in the chat
    public float spacing;
    //Every message of the chat, the newest last
    public List<ChatMessage> messages = new List<ChatMessage>();

    private CTRL ctrl;

    // Start is called before the first frame update
    void Start()
    {
        ctrl = GameObject.Find("CTRL").GetComponent<CTRL>();
    }

    //Emoji message: each char stands for the emoji of the phone's keyboard
    public void createMessage(char[] message, string sender)
    {
        ChatMessage chatMessage = createMessage(string.Empty, sender);
        foreach(char emoji in message)
        {
            chatMessage.emojis.Add(ctrl.spritesDictionary[emoji]);
        }
    }

    public ChatMessage createMessage(string message, string sender)
    {
        ChatMessage chatMessage = new ChatMessage();
        chatMessage.sender = sender;
        chatMessage.text = message;
        chatMessage.transform = new GameObject(sender).transform;
        chatMessage.transform.parent = transform;
        //Each new message stands below the one before
        chatMessage.transform.localPosition = new Vector3(0, -spacing * messages.Count, 0);
        messages.Add(chatMessage);

        if(sender == "player")
        {
            Sound.play.send.Play();
        }
        else
        {
            Sound.play.recieve.Play();
        }
        return chatMessage;
    }
}

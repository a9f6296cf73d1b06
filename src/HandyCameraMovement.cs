using UnityEngine;

public class HandyCameraMovement : MonoBehaviour
{
    private ChatManager_v2 chat;

    // Start is called before the first frame update
    void Start()
    {
        chat = GameObject.Find("ChatDisplay").GetComponent<ChatManager_v2>();
    }

    //Moves the camera down to the newest message of the chat
    public void jumpToNewestMessage()
    {
        Vector3 newest = chat.messages[chat.messages.Count - 1].transform.position;
        transform.position = new Vector3(transform.position.x, newest.y, transform.position.z);
    }
}

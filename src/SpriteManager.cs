/*
 * Draws her body, face and mouth. UpdateBody moves the face transform to the anchor for a phase
 * name and sets the body sprite, and ChangeSprites sets or hides the face sprite before doing the
 * same. SetTalking shows the mouth and runs ChangeMouth, which swaps in a random mouth sprite
 * every talkingTime seconds while talking is on. The phase strings must match the ones CTRL
 * passes, such as its herPhase values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
    //Sprites
    public Sprite sprGameOver;
    public Sprite sprAnnoyed;
    public Sprite sprUninterested;
    public Sprite sprInterested;
    public Sprite sprAttached;
    public Sprite sprInLove;
    public Sprite sprWin;
    public Sprite sprKiss;
    public Sprite sprSpotting;
    public Sprite sprSpotted;

    //Face Positions
    public Transform faceGameOver;
    public Transform faceAnnoyed;
    public Transform faceUninterested;
    public Transform faceInterested;
    public Transform faceAttached;
    public Transform faceInLove;
    public Transform faceWin;
    public Transform face;
    public Transform mouth;

    //Mouth Talking
    //count in seconds then mouth screen changes
    public float talkingTime;
    //Mouth sprites that change while talking
    public Sprite[] mouths;
    //Counter to change the mounth sprites
    private int mouthCounter;

    //SpriteRenderer
    public SpriteRenderer sr;
    
    private static Dictionary<string, int> n;

    //Talking
    private bool talking = true;

    void OnEnable()
    {
        // sr is the body renderer on this object; the face and mouth have their own renderers.
        sr = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        // Starts with the face at the uninterested anchor, matching CTRL's initial phase.
        face.position = faceUninterested.position;
        face.rotation = faceUninterested.rotation;
    }

    void FixedUpdate()
    {
    }
    
    public void ChangeSprites(string phase, Sprite sprFace)
    {
        // Re-enabling first undoes any earlier hiding; a null face sprite hides the face, as the
        // endings and spotting use.
        face.GetComponent<SpriteRenderer>().enabled = true;

        if(sprFace != null)
        {
            face.GetComponent<SpriteRenderer>().sprite = sprFace;
        }
        else
        {
            face.GetComponent<SpriteRenderer>().enabled = false;
        }
        UpdateBody(phase);
        
    }

    public void UpdateBody(string phase)
    {
        // An unknown phase leaves everything as it was. Kiss, spotting and spotted also hide the
        // face and stop the mouth, and the last two leave the face where it was.
        switch(phase)
        {
            case "gameOver":
            {
                face.position = faceGameOver.position;
                face.rotation = faceGameOver.rotation;
                sr.sprite = sprGameOver;
                break;
            }
            case "annoyed":
            {
                face.position = faceAnnoyed.position;
                face.rotation = faceAnnoyed.rotation;
                sr.sprite = sprAnnoyed;
                break;
            }
            case "uninterested":
            {
                face.position = faceUninterested.position;
                face.rotation = faceUninterested.rotation;
                sr.sprite = sprUninterested;
                break;
            }
            case "interested":
            {
                face.position = faceInterested.position;
                face.rotation = faceInterested.rotation;
                sr.sprite = sprInterested;
                break;
            }
            case "attached":
            {
                face.position = faceAttached.position;
                face.rotation = faceAttached.rotation;
                sr.sprite = sprAttached;
                break;
            }
            case "inLove":
            {
                face.position = faceInLove.position;
                face.rotation = faceInLove.rotation;
                sr.sprite = sprInLove;
                break;
            }
            case "win":
            {
                face.position = faceWin.position;
                face.rotation = faceWin.rotation;
                sr.sprite = sprWin;
                break;
            }
            case "kiss":
            {
                face.position = faceWin.position;
                face.rotation = faceWin.rotation;
                face.GetComponent<SpriteRenderer>().enabled = false;
                SetTalking(false);
                sr.sprite = sprKiss;
                break;
            }
            case "spotting":
            {
                face.GetComponent<SpriteRenderer>().enabled = false;
                SetTalking(false);
                sr.sprite = sprSpotting;
                break;
            }
            case "spotted":
            {
                face.GetComponent<SpriteRenderer>().enabled = false;
                SetTalking(false);
                sr.sprite = sprSpotted;
                break;
            }
        }
    }

    public void SetTalking(bool active)
    {
        talking = active;

        // Turning talking off deactivates the mouth, and ChangeMouth stops rescheduling after its
        // pending swap.
        mouth.gameObject.SetActive(talking);
        if(talking)
        {
            // When face and mouth are different transforms, talking restarts on the first mouth
            // sprite.
            if(face != mouth)
            {
                mouth.GetComponent<SpriteRenderer>().sprite = mouths[0];
            }
            
            mouthCounter = 0;
            // Stopping before starting keeps a single mouth coroutine, even when this is called
            // while she is already talking.
            StopCoroutine("ChangeMouth");
            StartCoroutine("ChangeMouth");
        }
    }

    private IEnumerator ChangeMouth()
    {
        yield return new WaitForSeconds(talkingTime);
        // Any mouth sprite may come up, including the current one.
        mouthCounter = Random.Range(0, mouths.Length);

        
        mouth.GetComponent<SpriteRenderer>().sprite = mouths[mouthCounter];
        if(talking)
        {
            StartCoroutine("ChangeMouth");
        }
        
    }
    
}

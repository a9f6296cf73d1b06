/*
 * Holds the game's audio sources and exposes itself as the static Sound.play once Start runs;
 * other scripts use this to play effects. Background music starts muted and fades up to its
 * configured volume once CTRL enters Game, rising by fadingSpeed per second. With volume 0.5 and
 * speed 0.1 this takes 5 seconds, after which fading stops for good.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
    public AudioSource send;
    public AudioSource recieve;
    public AudioSource click;
    public AudioSource background;
    public AudioSource lose;
    public AudioSource win;

    public static Sound play;

    private float bgVolume;

    private CTRL ctrl;

    public float fadingSpeed = 0.1f;
    private bool fading = true;

    // Start is called before the first frame update
    void Start()
    {
        bgVolume = background.volume;
        background.volume = 0;
        ctrl = GameObject.Find("CTRL").GetComponent<CTRL>();
        play = this;
    }

    // Update is called once per frame
    void Update()
    {
        if(fading && ctrl.gameState == CTRL.GameState.Game)
        {
            background.volume += fadingSpeed * Time.deltaTime;

            if(background.volume >= bgVolume)
            {
                background.volume = bgVolume;
                fading = false;
            }
        }
    }
}

/*
 * Builds the game's scene in code: the CTRL object with its tuning values, emoji keyboard and code
 * table, then the intro, chat, camera, endings, sound, events, both characters and the phone.
 * Blank fills each component's still-empty asset fields with named placeholders before the other
 * values are set. Other scripts find CTRL, ChatDisplay and Camera by GameObject name, so those
 * names must stay as they are.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

//The game's scene, written in code: its objects, their components and their inspector values
public static class GameScene
{
    public static CTRL Load()
    {
        CTRL ctrl = new GameObject("CTRL").AddComponent<CTRL>();
        // Runs first, while the asset fields are still empty; the List and array fields it cannot
        // fill stay null until they are set below.
        Blank(ctrl);
        ctrl.gameState = CTRL.GameState.Begin;
        ctrl.herLove = 10;
        ctrl.tresholdAnnoyed = -20;
        ctrl.tresholdInterested = 20;
        ctrl.tresholdAttached = 40;
        ctrl.tresholdInLove = 60;
        ctrl.tresholdWin = 80;
        ctrl.scoreInterupt = -5;
        ctrl.beat = 1;
        ctrl.action = 2;
        ctrl.reaction = 2;
        ctrl.spotting = 2;
        ctrl.boring = 6;
        ctrl.herTalking = 5;
        ctrl.himTalking = 3;
        ctrl.input = string.Empty;
        ctrl.command = string.Empty;

        //The emoji keyboard: one char for each emoji
        ctrl.chars = "scwbhtlifkmxd?";
        ctrl.sprites = new List<Sprite>();
        foreach(string emoji in new[] { "smile", "cry", "sun", "ball", "heart", "thumbsUp", "laugh", "wink", "flower", "lips", "magicHat", "foot", "eggplant", "question" })
        {
            ctrl.sprites.Add(new Sprite { name = emoji });
        }

        //The code table: name, emojis, score when she is annoyed, uninterested, interested, attached, in love
        ctrl.messages = new[]
        {
            Code("concentrated", "s", 0, 0, 0, 0, 0),
            Code("sad", "c", 0, 0, 0, 0, 0),
            Code("weather", "w", 1, 1, 0, -1, -1),
            Code("hobby", "b", 2, 2, 1, 0, -1),
            Code("sentimental", "ch", -2, -1, 2, 3, 3),
            Code("compliment", "th", 1, 2, 2, 2, 1),
            Code("ask", "?", 0, 1, 2, 2, 2),
            Code("joke", "l", -3, 3, 4, 2, 1),
            Code("wink", "i", -5, -2, 3, 4, 5),
            Code("flowers", "f", 5, 5, 5, 5, 5),
            Code("kiss", "k", -20, -15, -10, -5, 10),
            Code("magic", "m", -3, 4, 3, 1, -1),
            Code("foot", "x", -10, -8, -5, -2, 2),
            Code("dick", "d", -50, -50, -40, -30, -20),
        };

        Intro intro = new GameObject("Intro").AddComponent<Intro>();
        // Each nameOfMessage equals a code name from the table, so Intro shows that code's emojis
        // after the line; lines with true as the third argument wait for the player's answer.
        intro.introMessages = new[]
        {
            Line("Hey! I'm on my date right now!"),
            Line("Can u help me?", null, true),
            Line("Let's make a code!"),
            Line("While she talks, say how I should look: concentrated", "concentrated"),
            Line("or sad", "sad"),
            Line("When she listens, say what I should talk about: the weather", "weather"),
            Line("my hobby", "hobby"),
            Line("something sentimental", "sentimental"),
            Line("or a compliment", "compliment"),
            Line("Or how I should flirt: ask her something", "ask"),
            Line("tell a joke", "joke"),
            Line("wink", "wink"),
            Line("give her the flowers", "flowers"),
            Line("kiss her", "kiss"),
            Line("a magic trick", "magic"),
            Line("play footsie", "foot"),
            Line("or... you know", "dick"),
            Line("Got it?", null, true),
            Line("Here she comes!"),
        };

        // Intro and HandyCameraMovement look up ChatDisplay and Camera with GameObject.Find, so
        // renaming these objects breaks the chat and the scrolling.
        new GameObject("ChatDisplay").AddComponent<ChatManager_v2>().spacing = 1;
        new GameObject("Camera").AddComponent<HandyCameraMovement>();
        Blank(new GameObject("Endings").AddComponent<Endings>());
        // Blank returns the Sound component, so the background AudioSource it added on the Sound
        // object can be set to half volume.
        Blank(new GameObject("Sound").AddComponent<Sound>()).background.volume = 0.5f;
        new GameObject("EVENTS").AddComponent<EVENTS>();

        //Her: body, face and talking mouth
        GameObject her = new GameObject("Her");
        her.AddComponent<SpriteRenderer>();
        ctrl.her = Blank(her.AddComponent<SpriteManager>());
        // Blank names each blank sprite after its field, so her starting sprite is the one named
        // sprUninterested.
        ctrl.her.sr.sprite = ctrl.her.sprUninterested;
        ctrl.her.talkingTime = 0.2f;

        //Him: his serialized fields are set before OnEnable, as Unity's loader does
        GameObject him = new GameObject("Him");
        him.SetActive(false);
        SpriteRenderer hisBody = him.AddComponent<SpriteRenderer>();
        ctrl.him = Blank(him.AddComponent<SpriteManagerHim>());
        hisBody.sprite = ctrl.him.sprNormal;
        ctrl.him.talkingTime = 0.2f;
        him.SetActive(true);

        //The phone with its input slots
        Smartphone phone = new GameObject("Smartphone").AddComponent<Smartphone>();
        // Three input slots, each on its own GameObject with a disabled Image.
        phone.inputArray = new Image[3];
        for(int x = 0; x < phone.inputArray.Length; x++)
        {
            phone.inputArray[x] = new GameObject("input" + x).AddComponent<Image>();
            phone.inputArray[x].enabled = false;
        }
        return ctrl;
    }

    //Fills the component's empty fields as the scene's assets do: blank sprites, positions, sounds,
    //particle prefabs and ending screens, each named for its field
    private static T Blank<T>(T component) where T : Component
    {
        // Only public instance fields of T are visited; a field that already holds a value, which
        // includes every value-type field, is left as it is.
        foreach(FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object value = field.GetValue(component);
            if(value != null)
            {
                continue;
            }
            if(field.FieldType == typeof(Sprite))
            {
                value = new Sprite { name = field.Name };
            }
            else if(field.FieldType == typeof(Sprite[]))
            {
                // An array field gets three sprites, so a field named frames would hold frames0,
                // frames1 and frames2.
                value = new[] { new Sprite { name = field.Name + "0" }, new Sprite { name = field.Name + "1" }, new Sprite { name = field.Name + "2" } };
            }
            else if(field.FieldType == typeof(Transform))
            {
                // A Transform field gets a new root GameObject of its own, carrying a
                // SpriteRenderer.
                value = new GameObject(field.Name).AddComponent<SpriteRenderer>().transform;
            }
            else if(field.FieldType == typeof(AudioSource))
            {
                // Sounds go on the component's own GameObject, with one AudioSource per field.
                value = component.gameObject.AddComponent<AudioSource>();
            }
            else if(field.FieldType == typeof(ParticleSystem))
            {
                value = new GameObject(field.Name).AddComponent<ParticleSystem>();
            }
            else if(field.FieldType == typeof(GameObject))
            {
                GameObject screen = new GameObject(field.Name);
                // Screens start inactive, so Endings only has to turn one on.
                screen.SetActive(false);
                value = screen;
            }
            // For any other field type value is still null, and null is written back.
            field.SetValue(component, value);
        }
        return component;
    }

    //A Message as Unity's loader makes it: without a constructor, its fields set from the scene
    private static Message Code(string name, string emojis, float annoyed, float uninterested, float interested, float attached, float inLove)
    {
        // GetUninitializedObject runs no constructor and no field initializer, so only the seven
        // fields set below have values and all others keep their zero or null defaults.
        Message message = (Message)RuntimeHelpers.GetUninitializedObject(typeof(Message));
        message.name = name;
        message.emojis = emojis;
        message.scoreAnnoyed = annoyed;
        message.scoreUninterested = uninterested;
        message.scoreInterested = interested;
        message.scoreAttached = attached;
        message.scoreInLove = inLove;
        return message;
    }

    private static IntroMessage Line(string message, string nameOfMessage = null, bool answer = false)
    {
        // Each line waits one second in PlayIntro before it appears.
        return new IntroMessage { message = message, nameOfMessage = nameOfMessage, answer = answer, duration = 1f };
    }
}

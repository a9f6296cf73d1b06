/*
 * Runs a date scene as a beat-driven state machine. Emoji codes from the phone arrive through
 * GetInput, and GetCommand maps them to a message name stored in command. The AtBeat coroutine
 * repeats every beat seconds: it counts down the active cooldown, resolves or starts his action,
 * switches her between talking and listening, and sends score changes to AddScore. AddScore moves
 * herLove, picks herPhase for the sprite managers and triggers the win or lose ending. All of
 * these share the input, command and counter fields, and the loop only runs after Start or
 * ChangeGameStateToGame starts it in the Game state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CTRL : MonoBehaviour
{
    public enum GameState
    {
        Begin, Game, End
    }

    /// <summary>
    /// Sad and Excited are her talking moods and also his facial mood, which is compared against
    /// hers; her Listening state is when he may talk or flirt.
    /// </summary>
    public enum PersonState 
    {
        Excited, Sad, Listening, Talking, Waiting
    }

    /// <summary>
    /// AtBeat keeps rescheduling itself only while this is Game; Smartphone also reads it and
    /// routes input to the intro while it is Begin.
    /// </summary>
    public GameState gameState;
    public PersonState herState;
    public PersonState hisState;

    /// <summary>
    /// Running affection total, changed only through AddScore; where it sits between the threshold
    /// fields below decides herPhase and the endings.
    /// </summary>
    public float herLove;
    public float herAttention;

    /// <summary>
    /// AddScore checks these from tresholdWin downward with strict greater-than, so the phases come
    /// out in order only while win &gt; inLove &gt; attached &gt; interested &gt; 0 &gt; annoyed;
    /// at or below tresholdAnnoyed during Game the lose ending fires.
    /// </summary>
    public float tresholdGameOver;
    public float tresholdAnnoyed;
    public float tresholdInterested;
    public float tresholdAttached;
    public float tresholdInLove;
    public float tresholdWin;


    /// <summary>
    /// Looked up by emojis in GetCommand and by name in EvaluateAction; when several entries match,
    /// the last one wins in both.
    /// </summary>
    [Header("Messages")]
    public Message[] messages;
    /// <summary>
    /// Face shown on her while he is interrupting her talk.
    /// </summary>
    public Sprite interupt;

    //Scores
    //interupted
    public float scoreInterupt;
    public float scoreDifLargeRisky;
    public float scoreDifSmallRisky;
    public float scorePerfectRisky;

    //No risk
    public float scoreDifLarge;
    public float scoreDifSmall;
    public float scorePerfect;

    //Her pictures
    public Sprite faceConcentrated;
    public Sprite faceSad;
    public Sprite faceNormal;
    public Sprite faceScrew;
    public Sprite faceSmiling;
    public Sprite faceEyeRoll;
    public Sprite faceLaughing;
    public Sprite faceConfused;
    public Sprite faceFlattered;

    /// <summary>
    /// The ints below are durations counted in beats of beat seconds each, and the hidden counters
    /// are the live countdowns loaded from them. Example: with beat 0.5 and reaction 4, her
    /// reaction face stays for about 2 seconds.
    /// </summary>
    [Header("States")]
    public float beat;
    public int action;
    public int reaction;
    public int spotting;
    public int boring;
    public int herTalking;
    public int himTalking;
    [HideInInspector]
    public int actionCounter;
    [HideInInspector]
    public int reactionCounter;
    [HideInInspector]
    public int spottingCounter;
    [HideInInspector]
    public int boringCounter;
    [HideInInspector]
    public int herTalkingCounter;
    [HideInInspector]
    public int himTalkingCounter;
    [HideInInspector]
    public int interuptCounter;
    /// <summary>
    /// Number of times he answered her talk with an unfitting command; the first two are plain
    /// interruptions, and later ones make him confused.
    /// </summary>
    private int interuptions;

    /// <summary>
    /// Counts unrecognized commands while she listens and picks the next escalating friend message.
    /// </summary>
    private int confusens;
    /// <summary>
    /// borensCounter counts beats between friend nags once he is bored and is reloaded to 6 after
    /// each nag; borens counts the nags and selects their text.
    /// </summary>
    private int borensCounter;
    private int borens;
    /// <summary>
    /// Set on the first drop into the annoyed phase, so its friend messages are sent only once.
    /// </summary>
    private bool notGood;
    /// <summary>
    /// Only the first flowers command is accepted; any later one makes him confused.
    /// </summary>
    private bool flowersGiven;

    //Win Lose
    public bool win;
    public bool gameOver;

    //States
    public string herPhase = "uninterested";

    /// <summary>
    /// True from the beat that reads new input until the beat that acts on it, so each command
    /// takes at least two beats to land.
    /// </summary>
    public bool lookAtPhone;
    public bool bored;
    /// <summary>
    /// Set when his talk or reaction ends; while she listens it makes her start talking again on
    /// the next eligible beat.
    /// </summary>
    public bool heTalked;

    /// <summary>
    /// input holds the last emoji string sent and is cleared once read. command holds the message
    /// name being handled and is cleared when resolved; new input is read only while command is
    /// empty.
    /// </summary>
    public string input;
    public string command;

    public SpriteManager her;
    public SpriteManagerHim him;

    public Transform particlePos;
    public ParticleSystem attention;
    public ParticleSystem hearts;
    public ParticleSystem clouds;

    /// <summary>
    /// sprites and chars are parallel: sprites[x] is the emoji picture for character chars[x], and
    /// Smartphone builds input strings from these characters.
    /// </summary>
    public List<Sprite> sprites;
    public string chars;
    public Dictionary<char, Sprite> spritesDictionary;
    
    // Start is called before the first frame update
    void Start()
    {
        // Pairs each sprite with the character at the same index; sprites beyond chars.Length get
        // no entry, and a repeated character would make Dictionary.Add throw.
        spritesDictionary = new Dictionary<char, Sprite>();
        for(int x = 0; x < sprites.Count; x++)
        {
            if(x < chars.Length)
            {
                spritesDictionary.Add(chars[x], sprites[x]);
            }
        }   

        // Same setup as ChangeGameStateToGame, for scenes that start directly in the Game state.
        if(gameState == GameState.Game)
        {
            herState = PersonState.Excited;
            hisState = PersonState.Excited;
            herTalkingCounter = herTalking;

            her.ChangeSprites("uninterested", faceConcentrated);
            her.SetTalking(true);

            StartCoroutine("AtBeat");
        }
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Starts the game: she begins talking in the uninterested phase and the beat loop starts. Each
    /// call starts another AtBeat chain.
    /// </summary>
    public void ChangeGameStateToGame()
    {
        gameState = GameState.Game;
        herState = PersonState.Excited;
        hisState = PersonState.Excited;
        herTalkingCounter = herTalking;
            her.ChangeSprites("uninterested", faceConcentrated);
            her.SetTalking(true);
            StartCoroutine("AtBeat");
    }
    /// <summary>
    /// Only stores the string. AtBeat reads it on the next beat where all cooldowns are zero and he
    /// is not talking, and a newer send before then replaces it.
    /// </summary>
    public void GetInput(string inputFromPhone)
    {
        input = inputFromPhone;
        
    }
    /// <summary>
    /// One game tick: it waits beat seconds, then runs cooldowns, boredom, talking timers, input
    /// handling and her random behavior in that order, and finally schedules the next tick. Once
    /// gameState leaves Game, the tick does nothing and does not reschedule, which ends the loop.
    /// </summary>
    private IEnumerator AtBeat()
    {
        yield return new WaitForSeconds(beat);
    
            if(gameState == GameState.Game)
            {
            //Count down the cooldown for the Action from her
                if(actionCounter > 0)
                {
                    // While his action cooldown runs, boredom is held off; the action is scored on
                    // the beat this reaches zero. Example: with action 3, a flirt started on one
                    // beat resolves three beats later.
                    actionCounter--;
                    bored = false;
                    boringCounter = 0;

                    if(actionCounter == 0)
                    {
                        // A real action is scored at her current phase; a confused one is not
                        // scored and only returns his face to one that fits her state.
                        if(command != "confused")
                        {
                            Debug.Log("isn't confused");
                            float score;
                            bool heStopsTalking = true;
                            //Read the score from inspector
                            
                            //Add risky behavior to multiple messages
                            if(command == "wink" || command == "kiss" || command == "flowers" || command == "magic" || command == "foot" || command == "joke" || command == "dick")
                            {
                                score = EvaluateAction(command, true);
                                Debug.Log(command + " score: " + score);
                            }
                            else
                            {
                                score = EvaluateAction(command, false);
                            }

                            AddScore(score);

                            // An exact score of -100 swaps her to the game over body; AddScore has
                            // already applied the score just above and may have triggered the lose
                            // ending.
                            if(score == -100)
                            {
                                her.ChangeSprites("gameOver", null);
                            }
                            else if(score < 0)
                            {
                                // Negative scores pick a face by command group: eye roll for
                                // jokes, confused for the other risky moves, and the screwed face
                                // for anything else.
                                if(command == "joke")
                                {
                                    her.ChangeSprites(herPhase, faceEyeRoll);
                                }
                                else if(command == "wink" || command == "kiss" || command == "flowers" || command == "magic" || command == "foot" || command == "dick")
                                {
                                    her.ChangeSprites(herPhase, faceConfused);
                                }
                                else
                                {
                                    her.ChangeSprites(herPhase, faceScrew);
                                }
                            }
                            else
                            {
                                if(command == "joke")
                                {
                                    her.ChangeSprites(herPhase, faceLaughing);
                                }
                                else if(command == "wink" || command == "kiss" || command == "flowers" || command == "magic" || command == "foot")
                                {
                                    if(command == "kiss")
                                    {
                                        // A well received kiss ends the game with the kiss ending;
                                        // she stops talking, and his talking face is left as it
                                        // is.
                                        heStopsTalking = false;
                                        her.ChangeSprites("win", null);
                                        her.SetTalking(false);
                                        Sound.play.win.Play();
                                        GameObject.Find("Endings").GetComponent<Endings>().Kiss();
                                        gameState = GameState.End;
                                    }
                                    else
                                    {
                                        her.ChangeSprites(herPhase, faceFlattered);
                                    }
                                    
                                }
                                else
                                {
                                    her.ChangeSprites(herPhase, faceSmiling);
                                }
                            }

                            // Starts her reaction hold; when it runs out, BackToNormal restores
                            // both faces and heTalked lets her resume talking.
                            reactionCounter = reaction;

                            if(heStopsTalking)
                            {
                                him.SetTalking(false);
                            }
                        }
                        else
                        {
                            // Confused actions are not scored; his face just returns to one that
                            // fits her current state.
                            him.SetTalking(false);
                            if(herState == PersonState.Sad || herState == PersonState.Excited)
                            {
                                if(hisState == PersonState.Excited)
                                {
                                    him.ChangeSprites("concentrated");
                                }
                                else
                                {
                                    him.ChangeSprites("sad");
                                }
                            }
                            else
                            {
                                him.ChangeSprites("waiting");
                            }
                        }
                        // Clearing the command here lets the next input be read.
                        command = string.Empty;

                    }
                }
                else if(reactionCounter > 0)
                {
                    reactionCounter--;
                    //after set Backtonormal
                    if(reactionCounter == 0)
                    {
                        BackToNormal();
                        heTalked = true;
                    }
                }
                else if(spottingCounter > 0)
                {
                    // Her spotting pose lasts spotting beats, then both faces are restored.
                    spottingCounter--;
                    if(spottingCounter == 0)
                    {
                        BackToNormal();
                    }
                }
                //Interupt counter no reaction from her
                else if(interuptCounter > 0)
                {
                    // Two beats of her interrupted face, set where he interrupts; her talking
                    // countdown is paused while this runs.
                    interuptCounter--;
                    if(interuptCounter == 0)
                    {
                        BackToNormal();
                    }
                }

                //Reset her so it wont get boring
                if(boringCounter > 0)
                {
                    // Counts down from boring, which is set when she starts listening. When it
                    // ends he is bored, and because the reload to 6 is decremented on this same
                    // beat, the first nag comes five beats later and the next ones every six.
                    boringCounter--;
                    if(boringCounter == 0)
                    {
                        bored = true;
                        borensCounter = 6;
                        borens = 0;
                    }

                }
                //countdown the boring counter
                if(bored && borensCounter > 0)
                {
                    borensCounter--;
                    if(borensCounter == 0)
                    {
                        // Nags escalate with borens: the first is sent here and later ones come
                        // from the switch; past the seventh, no text is sent but the nag beat
                        // keeps repeating.
                        if(borens == 0)
                        {
                            StartCoroutine(FriendSendsMessage("What should I do???", 0.5f));
                            borens++;

                        }
                        else
                        {
                            switch(borens)
                            {
                                case 1: {
                                    StartCoroutine(FriendSendsMessage("Plz help me!", 0.5f));
                                    break;
                                }
                                case 2: {
                                    StartCoroutine(FriendSendsMessage("What should I do?", 0.5f));
                                    break;
                                }
                                case 3: {
                                    StartCoroutine(FriendSendsMessage("DUDE!", 0.5f));
                                    StartCoroutine(FriendSendsMessage("I NEED U!", 1f));
                                    break;
                                }
                                case 4: {
                                    StartCoroutine(FriendSendsMessage("ur k?", 0.5f));
                                    break;
                                }
                                case 5: {
                                    StartCoroutine(FriendSendsMessage("COM ON!!!", 0.5f));
                                    break;
                                }
                                case 6: {
                                    StartCoroutine(FriendSendsMessage("U FOR REAL?!?!?!", 0.5f));
                                    break;
                                }
                                case 7: {
                                    StartCoroutine(FriendSendsMessage("I HATE U!!!", 0.5f));
                                    break;
                                }
                            }
                            borens++;
                        }
                        borensCounter = 6;
                    }
                }

                //Check if she talks
                if(herTalkingCounter > 0 && interuptCounter == 0)
                {
                    // Her talking time does not run while an interruption is shown.
                    herTalkingCounter--;
                }
                //Check if he talks
                if(himTalkingCounter > 0)
                {
                    // While he talks, each beat scores his topic again at her current phase and
                    // moves her body to that phase. Example: himTalking 3 with a topic worth 2
                    // gives +6 if the phase stays the same.
                    himTalkingCounter--;
                    float score = EvaluateAction(command, false);
                    AddScore(score);
                    her.UpdateBody(herPhase);
                    if(himTalkingCounter == 0)
                    {
                        // His talk ends: heTalked hands the turn back to her, and the cleared
                        // command allows new input.
                        him.ChangeSprites("waiting");
                        heTalked = true;
                        command = string.Empty;
                    }
                }

                //Check if her action counter and reaction counter are == 0
                if(actionCounter == 0 && reactionCounter == 0 && spottingCounter == 0 && interuptCounter == 0)
                {
                    //check if he is talking or looking at the phone 
                    if(himTalkingCounter == 0)
                    {
                        // Input is handled over two beats: this beat turns input into command and
                        // shows him on the phone, and the interupting flag keeps the block below
                        // from acting on it until a later beat.
                        bool interupting = false;
                        //Get input & command
                        if(input != string.Empty && command == string.Empty && !lookAtPhone)
                        {
                            lookAtPhone = true;
                            interupting = true;
                            command = GetCommand(input);
                            input = string.Empty;

                            him.ChangeSprites("lookAtPhone");
                        }
                        //command should be there and lookAtPhone is still in true
                        if(lookAtPhone && !interupting)
                        {
                            // Second beat: acts on command depending on whether she is talking or
                            // listening.
                            lookAtPhone = false;
                            Debug.Log("herstate " + herState);
                            Debug.Log(command);

                            //Check if she is in Talk State
                            if(herState == PersonState.Sad || herState == PersonState.Excited)
                            {
                                // While she talks, only concentrated or sad fit; any other
                                // command, including the empty one from unknown input, counts as
                                // an interruption.
                                if(command != "concentrated" && command != "sad")
                                {
                                    // The first two interruptions cost scoreInterupt and hold her
                                    // interrupted face for two beats. From the third on, he turns
                                    // confused and waits out the action cooldown instead, without
                                    // that score.
                                    if(interuptions < 2)
                                    {
                                        her.ChangeSprites(herPhase, interupt);
                                        him.ChangeSprites("interupt");
                                        interuptCounter = 2;
                                        AddScore(scoreInterupt);
                                        if(interuptions == 0)
                                        {
                                            StartCoroutine(FriendSendsMessage("Shit!", 1.5f));
                                            StartCoroutine(FriendSendsMessage("I think I shouldn't \ninterrupt her", 4f));
                                            StartCoroutine(FriendSendsMessage("When she talks just \nsay how I should look", 5f));
                                        }
                                        else
                                        {
                                            StartCoroutine(FriendSendsMessage("Dude ur confusing me!", 1.5f));
                                            StartCoroutine(FriendSendsMessage("I interrupted her again...", 3f));
                                            StartCoroutine(FriendSendsMessage("Just say if I should \nlook happy or sad!", 4f));
                                        }
                                        interuptions++;
                                        command = string.Empty;

                                    }
                                    else
                                    {
                                        command = "confused";
                                        Debug.Log("confused " + command);
                                        him.ChangeSprites(command);
                                        actionCounter = action;
                                        interuptions++;
                                        // The count raised just above picks the text; counts past
                                        // 6 reuse the default text.
                                        switch(interuptions)
                                        {
                                            case 2: StartCoroutine(FriendSendsMessage("Dont let me down!", 1.5f));break;
                                            case 3: StartCoroutine(FriendSendsMessage("wtf dude!!!", 1.5f));break;
                                            case 4: StartCoroutine(FriendSendsMessage("Plz dnt distarct me", 1.5f));break;
                                            case 5: StartCoroutine(FriendSendsMessage("WTF ARE U DOING \nTO ME?!?!?!", 1.5f));break;
                                            case 6: StartCoroutine(FriendSendsMessage("ASROLHE!", 1.5f));break;
                                            default: StartCoroutine(FriendSendsMessage("?!?!?!?!", 1.5f));break;
                                        }
                                    }
                                    
                                }
                                else
                                {
                                    // A fitting command sets his mood, which is compared with hers
                                    // each beat while she talks; a mismatch costs a point per
                                    // beat.
                                    him.ChangeSprites(command);
                                    if(command == "concentrated")
                                    {
                                        hisState = PersonState.Excited;
                                    }
                                    else
                                    {
                                        hisState = PersonState.Sad;
                                    }

                                    bored = false;
                                    boringCounter = 0;
                                    command = string.Empty;
                                }
                            }
                            //He is in Listen State
                            else
                            {
                                //Check if he talked about something
                                if(command == "weather" || command == "hobby" || command == "sentimental" || command == "weather" || command == "compliment")
                                {
                                    // While she listens, a topic makes him talk for himTalking
                                    // beats, with her face set by topic and phase; the scoring
                                    // happens per beat in the talking block above.
                                    him.ChangeSprites(command);
                                    himTalkingCounter = himTalking;
                                    if(command == "sentimental")
                                    {
                                        if(herPhase == "annoyed" || herPhase == "uninterested")
                                        {
                                            her.ChangeSprites(herPhase, faceScrew);
                                        }
                                        else
                                        {
                                            her.ChangeSprites(herPhase, faceSad);
                                        }
                                    }
                                    else if(command == "compliment")
                                    {
                                        her.ChangeSprites(herPhase, faceFlattered);
                                    }
                                    else
                                    {
                                        her.ChangeSprites(herPhase, faceConcentrated);
                                    }
                                    bored = false;
                                    boringCounter = 0;
                                }
                                else if(command == "concentrated")
                                {
                                    // Mood changes while she listens only set his state for the
                                    // next time she talks.
                                    hisState = CTRL.PersonState.Excited;
                                    command = string.Empty;
                                    him.ChangeSprites("waiting");

                                }
                                else if(command == "sad")
                                {
                                    hisState = CTRL.PersonState.Sad;
                                    command = string.Empty;
                                    him.ChangeSprites("waiting");
                                }
                                //He cannot talk so he is flirting with her
                                else
                                {
                                    // Any other known command is a flirt, scored when the action
                                    // cooldown ends; an empty command means the input matched no
                                    // message.
                                    Debug.Log("flirt: " + command);
                                    if(command != string.Empty)
                                    {
                                        if(command == "flowers")
                                        {
                                            // A second flowers command is swapped for confused
                                            // before the shared lines below, so those lines show
                                            // him confused and start the same cooldown.
                                            if(!flowersGiven)
                                            {
                                                flowersGiven = true;
                                            }
                                            else
                                            {
                                                command = "confused";
                                                him.ChangeSprites(command);
                                                actionCounter = action;
                                                if(UnityEngine.Random.value < 0.5f)
                                                {
                                                    StartCoroutine(FriendSendsMessage("I already gave \nher the flowers", 1.5f));
                                                }
                                                else
                                                {
                                                    StartCoroutine(FriendSendsMessage("I have no \nmore flowers!", 1.5f));
                                                }
                                            }
                                        }

                                        him.ChangeSprites(command);
                                        actionCounter = action;
                                        bored = false;
                                        boringCounter = 0;

                                    }
                                    else
                                    {
                                        command = "confused";
                                        him.ChangeSprites(command);
                                        actionCounter = action;

                                        // confusens is read before it is raised, so the first
                                        // unknown command gets case 0; from the seventh on, one of
                                        // two texts is chosen at random.
                                        switch(confusens++)
                                        {
                                            case 0: StartCoroutine(FriendSendsMessage("What do u mean?", 1.5f));break;
                                            case 1: StartCoroutine(FriendSendsMessage("Just scroll up the \nchat if you forgot\n our code!", 1.5f));break;
                                            case 2: StartCoroutine(FriendSendsMessage("PLZ MAN!", 1.5f));StartCoroutine(FriendSendsMessage("Dont let me down!", 2f));break;
                                            case 3: StartCoroutine(FriendSendsMessage("STOP SENDING NONESENSE!", 1.5f));StartCoroutine(FriendSendsMessage(">:C", 2.5f));break;
                                            case 4: StartCoroutine(FriendSendsMessage("WTF!!!!!", 1.5f));StartCoroutine(FriendSendsMessage("WHAT HAVE I \nDONE TO U?!?!", 2f));break;
                                            case 5: StartCoroutine(FriendSendsMessage("PLZ JUST GO!", 1.5f));break;
                                            default: if(UnityEngine.Random.value < 0.5f)
                                                {
                                                    StartCoroutine(FriendSendsMessage("?!?!?!", 1.5f));
                                                }
                                                else
                                                    StartCoroutine(FriendSendsMessage("...!", 1.5f));
                                                    break;
                                        }
                                    }
                                }
                                    
                                    
                            }

                        }
                        //So it wont reset it when flirt starts or command was checked
                        interupting = false;
                    }

                    //check if he is listening and looking at her
                    if(!lookAtPhone)
                    {
                        //Check her State
                        if(herState == PersonState.Sad || herState == PersonState.Excited)
                        {

                            //spotted
                            if(UnityEngine.Random.Range(0,100) < 5)
                            {
                                // Range(0,100) gives 0 to 99, so each roll is 5 in 100. The mood
                                // swap below is rolled only if this roll fails, and the switch to
                                // listening only if both fail and her talking time is used up.
                                spottingCounter = spotting;
                                her.ChangeSprites("spotting", null);
                                her.SetTalking(false);
                            }
                            //She changes between sad and excited
                            else if(UnityEngine.Random.Range(0,100) < 5)
                            {
                                // She flips between sad and excited talk; if his mood no longer
                                // matches, the mismatch penalty applies on later beats.
                                Sprite spr;
                                if(herState == PersonState.Excited)
                                {
                                    herState = PersonState.Sad;
                                    spr = faceSad;
                                }
                                else
                                {
                                    herState = PersonState.Excited;
                                    spr = faceConcentrated;
                                }
                                    her.ChangeSprites(herPhase, spr);
                                    her.SetTalking(true);
                            }
                        //She is listening
                            else if(herTalkingCounter == 0 && (UnityEngine.Random.Range(0,100) < 40))
                            {
                                // She goes quiet to listen, which starts the boredom countdown.
                                herState = PersonState.Listening;
                                her.ChangeSprites(herPhase, null);
                                her.SetTalking(false);
                                boringCounter = boring;
                            }
                            else if(herState != hisState)
                            {
                                // While she talks, a mood that differs from his costs one point on
                                // each beat without another event.
                                AddScore(-1f);
                                her.UpdateBody(herPhase);
                            }
                        }
                        //he is listening
                        else
                        {
                            //he is listening to her
                            if(!heTalked && bored && himTalkingCounter == 0)
                            {
                                // Listening with nothing said yet and boredom reached costs one
                                // point per beat until he talks or flirts.
                                AddScore(-1f);
                                her.UpdateBody(herPhase);
                                
                            }
                            //he talked 
                            else if(heTalked)
                            {
                                // After his turn she talks again for herTalking beats in a random
                                // mood (40 in 100 sad), and his face goes back to his own mood.
                                herTalkingCounter = herTalking;
                                her.SetTalking(true);
                                //She changes between sad and excited
                                if(UnityEngine.Random.Range(0,100) < 40)
                                {
                                    herState = PersonState.Sad;
                                    her.ChangeSprites(herPhase, faceSad);
                                }
                                else
                                {
                                    herState = PersonState.Excited;
                                    her.ChangeSprites(herPhase, faceConcentrated);
                                }

                                if(hisState == PersonState.Excited)
                                {
                                    him.ChangeSprites("concentrated");
                                }
                                else
                                {
                                    him.ChangeSprites("sad");
                                }
                                heTalked = false;
                            }
                            
                        }
                    }
                    
                }
                // Reschedules only inside the Game check, so the chain ends with the game.
                StartCoroutine("AtBeat");
                
            }
    }

    /// <summary>
    /// Returns the name of the last message whose emojis equal the input exactly, or an empty
    /// string when none match.
    /// </summary>
    private string GetCommand(string input)
    {
        string name = string.Empty;
        for(int x = 0; x < messages.Length; x++)
        {
            if(messages[x].emojis == input)
            {
                name = messages[x].name;
            }
        }
        return name;
    }

    private void AddScore(float score)
    {
        // herLove changes first, and the phase checks and endings below read the new total.
        // Example with interested 10 and annoyed -20: a total of 12 gives interested, and -3 gives
        // annoyed.
        herLove += score;
        //The ending comes once, and a kiss she takes well ends with the kiss ending
        if(herLove > tresholdWin && gameState == GameState.Game && command != "kiss")
        {
            Debug.Log("Win!");
            her.ChangeSprites("win", null);
            her.SetTalking(false);
            Sound.play.win.Play();
            GameObject.Find("Endings").GetComponent<Endings>().Win();
            gameState = GameState.End;
        }
        else if(herLove > tresholdInLove)
        {
            herPhase = "inLove";
        }
        else if(herLove > tresholdAttached)
        {
            herPhase = "attached";
        }
        else if(herLove > tresholdInterested)
        {
            herPhase = "interested";
        }
        else if(herLove > 0)
        {
            herPhase = "uninterested";
        }
        else if(herLove > tresholdAnnoyed)
        {
            herPhase = "annoyed";
            if(!notGood)
            {
                StartCoroutine(FriendSendsMessage("I think she hates \nme :(", 1f));
                StartCoroutine(FriendSendsMessage("Plz help dude!", 2f));
                notGood = true;
            }
        }
        else if(gameState == GameState.Game)
        {
            // The lose ending fires only while still in Game, so it fires once; after the game
            // ends, low totals leave herPhase unchanged.
            Debug.Log("Game Over!");
            her.ChangeSprites("gameOver", null);
            her.SetTalking(false);
            Sound.play.lose.Play();
            GameObject.Find("Endings").GetComponent<Endings>().Lose();
            gameState = GameState.End;
        }

        // Spawns one cloud per point lost or one heart per point gained, truncated and capped at
        // 50. Example: -2.7 spawns 2 clouds, 0.5 spawns none, and 80 spawns 50 hearts; the cap
        // only limits particles, not herLove.
        if(score < 0)
        {
            if(Mathf.Abs(score) > 50)
            {
                score = 50;
            }
            for(int x = 0; x < (int)Mathf.Abs(score); x++)
            {
                ParticleSystem particle = Instantiate(clouds, particlePos);
                particle.transform.localPosition = Vector3.zero;
            }
        }
        else
        {
            if(Mathf.Abs(score) > 50)
            {
                score = 50;
            }
            for(int x = 0; x < (int)score; x++)
            {
                ParticleSystem particle = Instantiate(hearts, particlePos);
                particle.transform.localPosition = Vector3.zero;
            }
        }
        
    }

    /// <summary>
    /// Restores faces after a timed reaction. In her talk states both faces show their moods and
    /// she talks; otherwise he waits and she listens with a normal face.
    /// </summary>
    private void BackToNormal()
    {
        //Backs back to how it was before the action
        if(herState == PersonState.Sad || herState == PersonState.Excited)
        {
            if(hisState == PersonState.Excited)
            {
                him.ChangeSprites("concentrated");
            }
            else if(hisState == PersonState.Sad)
            {
                him.ChangeSprites("sad");
            }
            if(herState == PersonState.Excited)
            {
                her.ChangeSprites(herPhase, faceConcentrated);
            }
            else if(herState == PersonState.Sad)
            {
                her.ChangeSprites(herPhase, faceSad);
            }
            her.SetTalking(true);
        }
        else
        {
            him.ChangeSprites("waiting");
            her.ChangeSprites(herPhase, faceNormal);
            her.SetTalking(false);
        }
    }

    /// <summary>
    /// Finds the last message with this name and returns its score for herPhase. An unknown name
    /// leaves index 0, so the first message's scores are used; a phase with no case gives 0.
    /// </summary>
    private float EvaluateAction(string actionFromHim, bool risky)
    {
        float score = 0;
        int index = 0;

        for(int x = 0; x < messages.Length; x++)
        {
            if(messages[x].name == actionFromHim)
            {
                index = x;
            }
        }

        switch(herPhase)
        {
            case "annoyed": score = messages[index].scoreAnnoyed; break;
            case "uninterested": score = messages[index].scoreUninterested; break;
            case "interested": score = messages[index].scoreInterested; break;
            case "attached": score = messages[index].scoreAttached; break;
            case "inLove": score = messages[index].scoreInLove; break;

        }

        return score;
        
    }

    /// <summary>
    /// Spawns one attention effect at the same point as the score particles.
    /// </summary>
    public void AttentionParticle()
    {
        ParticleSystem particle = Instantiate(attention, particlePos);
        particle.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Posts a friend chat line after wait seconds; callers start several of these with rising
    /// waits to space out a conversation.
    /// </summary>
    public IEnumerator FriendSendsMessage(string mes, float wait)
    {
        yield return new WaitForSeconds(wait);
        GameObject.Find("ChatDisplay").GetComponent<ChatManager_v2>().createMessage(mes, "friend");
        StartCoroutine("JumpToBottom");
    }

    /// <summary>
    /// The short delay places the camera jump after the message just created.
    /// </summary>
    private IEnumerator JumpToBottom()
    {
        yield return new WaitForSeconds(0.05f);
        GameObject.Find("Camera").GetComponent<HandyCameraMovement>().jumpToNewestMessage();
    }

}

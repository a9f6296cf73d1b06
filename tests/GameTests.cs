/*
 * Plays the game headlessly through the same frame loop and phone input that the console runner
 * uses, and asserts on chat messages, sprite names, love values and ending screens. Each test
 * builds a fresh scene in its constructor, then drives time with Run or RunUntil. StartDate and
 * Listening bring the game to a known point before a test types its codes. Helpers read state only
 * by object names and sprite names, so renaming a sprite or scene object breaks these checks.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

//The engine's objects are static: the tests run one after another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//Each test loads the game's scene and plays it through the frame loop and the phone
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so these are looked up again after every scene
    /// load.
    /// </summary>
    private readonly CTRL ctrl;
    private readonly ChatManager_v2 chat;
    private readonly Smartphone phone;

    public GameTests()
    {
        // Clear must come first: Find returns the first matching object in the shared list, so
        // objects and coroutines left by the previous test would otherwise be found and resumed.
        Engine.Clear();
        // A fixed seed makes the game's random choices repeat from run to run, so the exact love
        // values asserted below stay stable.
        UnityEngine.Random.InitState(3);
        ctrl = GameScene.Load();
        chat = GameObject.Find("ChatDisplay").GetComponent<ChatManager_v2>();
        phone = GameObject.Find("Smartphone").GetComponent<Smartphone>();
    }

    //Runs the frames for that many seconds of game time, or until done
    private bool Run(float seconds, Func<bool> done = null)
    {
        // Steps 0.1 s per frame and checks done before each step, so Run(5) is about 50 frames,
        // fewer if done turns true. It returns done's result, or true when none is given, so
        // RunUntil fails only on a timeout.
        for (float time = 0; time < seconds && !(done?.Invoke() ?? false); time += 0.1f)
        {
            Engine.Step(0.1f);
        }
        return done?.Invoke() ?? true;
    }

    /// <summary>
    /// 120 seconds is up to about 1200 frames before the assertion fails.
    /// </summary>
    private void RunUntil(Func<bool> done) => Assert.True(Run(120, done));

    private void Type(string line) => Program.Type(ctrl, line);

    /// <summary>
    /// Falls back to an empty string when there are no messages, so EndsWith and == never meet
    /// null.
    /// </summary>
    private string Newest => chat.messages.LastOrDefault()?.text ?? string.Empty;
    private bool FriendSaid(string text) => chat.messages.Any(message => message.sender == "friend" && message.text == text);
    private string His => ctrl.him.sr.sprite.name;
    private string HerFace => ctrl.her.face.GetComponent<SpriteRenderer>().sprite.name;

    //Plays the intro, answering where the friend asks
    private void StartDate()
    {
        // An emoji reply has empty text, so once "s" is sent Newest no longer ends with "?" and
        // the next answer waits for the friend's next question.
        RunUntil(() =>
        {
            if (Newest.EndsWith("?"))
            {
                Type("s");
            }
            return ctrl.gameState == CTRL.GameState.Game;
        });
    }

    //Starts the date and waits until she listens, then sets her love
    private void Listening(float love, string phase = "uninterested")
    {
        StartDate();
        RunUntil(() => ctrl.herState == CTRL.PersonState.Listening);
        // Love and phase are set only after she listens, overriding whatever the intro left, so
        // scores below start from these numbers.
        ctrl.herLove = love;
        ctrl.herPhase = phase;
    }

    //After his move she talks again, then listens
    private void NextTimeSheListens()
    {
        // Both waits are needed: while she is still listening from before, the second wait alone
        // would return at once.
        RunUntil(() => ctrl.herState != CTRL.PersonState.Listening);
        RunUntil(() => ctrl.herState == CTRL.PersonState.Listening);
    }

    /// <summary>
    /// Instantiate names each copy after its original plus "(Clone)", so this counts the bursts of
    /// one particle kind under particlePos.
    /// </summary>
    private int Bursts(string particle) => Enumerable.Range(0, ctrl.particlePos.childCount).Count(x => ctrl.particlePos.GetChild(x).gameObject.name == particle);
    private string HerBody => ctrl.her.sr.sprite.name;
    private Endings Endings => GameObject.Find("Endings").GetComponent<Endings>();

    [Fact]
    public void IntroTeachesTheCodesWaitsForAnswersThenStartsTheDate()
    {
        RunUntil(() => Newest == "Can u help me?");
        int shown = chat.messages.Count;
        // Five seconds with no new message shows the intro waits for an answer instead of going
        // on.
        Run(5);
        Assert.Equal(shown, chat.messages.Count);
        Assert.Equal(CTRL.GameState.Begin, ctrl.gameState);
        StartDate();
        Assert.Contains(chat.messages, message => message.sender == "friend" && message.emojis.Select(emoji => emoji.name).SequenceEqual(new[] { "cry", "heart" }));
        Assert.Equal("faceConcentrated", HerFace);
        Assert.True(ctrl.her.mouth.gameObject.activeSelf);
        Assert.Equal(0, Sound.play.background.volume);
        // One second past her talk, which lasts herTalking beats.
        Run(ctrl.herTalking * ctrl.beat + 1);
        Assert.Equal(0.5f, Sound.play.background.volume);
        Assert.Equal(0, ctrl.herTalkingCounter);
    }

    [Fact]
    public void PhoneFillsItsSlotsDeletesAndSendsToIntroThenToCTRL()
    {
        RunUntil(() => chat.messages.Count == 1);
        // With every slot empty, Send adds no message.
        phone.Send();
        Assert.Single(chat.messages);
        // Four keys but only three sprites come out: the phone has three slots and the fourth key
        // finds them all filled.
        foreach (char key in "thbw")
        {
            phone.InputEmoji(ctrl.sprites[ctrl.chars.IndexOf(key)]);
        }
        Assert.Equal(new[] { "thumbsUp", "heart", "ball" }, phone.inputArray.Select(slot => slot.sprite.name));
        Assert.All(phone.inputArray, slot => Assert.True(slot.enabled));
        phone.Delete();
        Assert.False(phone.inputArray[2].enabled);
        Assert.False(Sound.play.send.isPlaying);
        phone.Send();
        Assert.Equal("player", chat.messages.Last().sender);
        Assert.Equal(new[] { "thumbsUp", "heart" }, chat.messages.Last().emojis.Select(emoji => emoji.name));
        Assert.True(Sound.play.send.isPlaying);
        Assert.All(phone.inputArray, slot => Assert.False(slot.enabled));
        Run(0.2f);
        // Two frames are enough for the camera to move to the newest message's height.
        Assert.Equal(chat.messages.Last().transform.position.y, GameObject.Find("Camera").transform.position.y);
        StartDate();
        Type("b");
        Assert.Equal("b", ctrl.input);
    }

    [Fact]
    public void WhileSheTalksHeShowsTheFaceOrInterruptsHerAndIsConfusedTheThirdTime()
    {
        // A long talk keeps her talking for the whole test, so every move lands while she talks.
        ctrl.herTalking = 1000;
        ctrl.herLove = 50;
        StartDate();
        Type("c");
        RunUntil(() => His == "sprLookAtPhone");
        RunUntil(() => ctrl.hisState == CTRL.PersonState.Sad);
        Assert.Equal("sprSad", His);
        float love = ctrl.herLove;
        RunUntil(() => ctrl.herLove < love);
        foreach (string excuse in new[] { "Shit!", "Dude ur confusing me!" })
        {
            love = ctrl.herLove;
            Type("w");
            RunUntil(() => His == "sprInterupt");
            Assert.Equal("interupt", HerFace);
            // One interruption may add at most scoreInterupt to her love.
            Assert.True(ctrl.herLove <= love + ctrl.scoreInterupt);
            RunUntil(() => FriendSaid(excuse));
            RunUntil(() => His != "sprInterupt");
        }
        //Going back to talking after each interruption does not pile up her changing mouths
        Assert.Equal(1, Engine.Waiting(ctrl.her, "ChangeMouth"));
        Type("w");
        RunUntil(() => His == "sprConfused");
        RunUntil(() => FriendSaid("wtf dude!!!"));
    }

    [Fact]
    public void WhileSheListensHeTalksAndEachBeatAddsItsScore()
    {
        Listening(10);
        Type("b");
        RunUntil(() => ctrl.himTalkingCounter > 0);
        Assert.Equal("faceConcentrated", HerFace);
        RunUntil(() => ctrl.herState != CTRL.PersonState.Listening);
        // Each of his beats adds 2 and one heart burst, e.g. starting at 10 with himTalking beats.
        Assert.Equal(10 + ctrl.himTalking * 2, ctrl.herLove);
        Assert.Equal(ctrl.himTalking * 2, Bursts("hearts(Clone)"));
    }

    [Fact]
    public void LovePhasesChangeAboveTheirThresholds()
    {
        Listening(18);
        Type("b");
        // Going from 18, her body is still uninterested at 20 and interested at 22, so that
        // phase's threshold lies between them.
        RunUntil(() => ctrl.herLove == 20);
        Assert.Equal("sprUninterested", HerBody);
        RunUntil(() => ctrl.herLove == 22);
        Assert.Equal("sprInterested", HerBody);
        RunUntil(() => ctrl.himTalkingCounter == 0);
        Assert.Equal(23, ctrl.herLove);
    }

    [Fact]
    public void FlirtShowsHisMoveThenHerReactionAndFlowersOnlyOnce()
    {
        Listening(30);
        Type("k");
        RunUntil(() => His == "sprKiss");
        RunUntil(() => HerFace == "faceConfused");
        // A kiss while she is only at 30 halves it to 15 and does not end the game.
        Assert.Equal(15, ctrl.herLove);
        Assert.False(Endings.kissScreen.activeSelf);
        foreach ((string code, string move, string reaction) in new[] { ("l", "sprJoke", "faceLaughing"), ("f", "sprFlowers", "faceFlattered") })
        {
            NextTimeSheListens();
            Type(code);
            RunUntil(() => His == move);
            RunUntil(() => HerFace == reaction);
        }
        NextTimeSheListens();
        Type("f");
        RunUntil(() => His == "sprConfused");
        // Either message is accepted for the third try.
        RunUntil(() => FriendSaid("I already gave \nher the flowers") || FriendSaid("I have no \nmore flowers!"));
    }

    [Fact]
    public void AKissSheTakesWellEndsTheGame()
    {
        Listening(70, "inLove");
        Type("k");
        RunUntil(() => Endings.kissScreen.activeSelf);
        // At 70 and in love, the kiss adds 10 and shows the kiss screen.
        Assert.Equal(80, ctrl.herLove);
        Assert.True(Sound.play.win.isPlaying);
        Assert.Equal(CTRL.GameState.End, ctrl.gameState);
    }

    [Fact]
    public void NonsenseConfusesHimAndTheFriendComplainsMoreEachTime()
    {
        Listening(10);
        Type("ww");
        RunUntil(() => His == "sprConfused");
        RunUntil(() => FriendSaid("What do u mean?"));
        Type("ww");
        RunUntil(() => FriendSaid("Just scroll up the \nchat if you forgot\n our code!"));
    }

    [Fact]
    public void WhenHeSaysNothingSheGetsBoredAndTheFriendPleads()
    {
        Listening(10);
        RunUntil(() => FriendSaid("What should I do???"));
        // Each time she gets bored she loses 6: 10, then 4, then -2.
        Assert.Equal(4, ctrl.herLove);
        RunUntil(() => FriendSaid("Plz help me!"));
        Assert.Equal(-2, ctrl.herLove);
    }

    [Fact]
    public void AboveTresholdWinTheWinEndingShowsAndTheBeatLoopStops()
    {
        Listening(79);
        Type("b");
        RunUntil(() => Endings.winScreen.activeSelf);
        Assert.True(Sound.play.win.isPlaying);
        // Five more beats change neither love nor his counter, showing the beat loop stopped at
        // the win.
        Run(5 * ctrl.beat);
        Assert.Equal(81, ctrl.herLove);
        Assert.Equal(ctrl.himTalking - 1, ctrl.himTalkingCounter);
    }

    [Fact]
    public void AnnoyedTheFriendSaysSoThenAtTresholdAnnoyedTheGameIsOver()
    {
        Listening(1);
        int clouds = Bursts("clouds(Clone)");
        RunUntil(() => FriendSaid("I think she hates \nme :("));
        Assert.Equal("sprAnnoyed", HerBody);
        RunUntil(() => Endings.loseScreen.activeSelf);
        Assert.Equal(ctrl.tresholdAnnoyed, ctrl.herLove);
        Assert.True(Sound.play.lose.isPlaying);
        // Losing adds 21 cloud bursts on top of those already shown.
        Assert.Equal(clouds + 21, Bursts("clouds(Clone)"));
    }

    [Fact]
    public void NowAndThenSheSpotsHimOrHerMoodSwitches()
    {
        ctrl.herTalking = 1000;
        ctrl.herLove = 50;
        StartDate();
        RunUntil(() => HerBody == "sprSpotting");
        RunUntil(() => HerBody != "sprSpotting" && ctrl.her.mouth.gameObject.activeSelf);
        RunUntil(() => ctrl.herState == CTRL.PersonState.Sad);
        Assert.Equal("faceSad", HerFace);
    }

    [Fact]
    public void EventsReachTheirSubscribersAndAttentionBurstsAtParticlePos()
    {
        Engine.Step(0.1f);
        // Raising events before anyone in the test subscribes must not throw; heard only collects
        // the three raised after subscribing.
        EVENTS.LoveAdd(1);
        EVENTS.Reaction("smile");
        EVENTS.MessageHis("joke");
        string heard = string.Empty;
        EVENTS.AddLove love = score => heard += score;
        EVENTS.React react = name => heard += name;
        EVENTS.HisMessage message = name => heard += name;
        EVENTS.OnAddLove += love;
        EVENTS.OnReact += react;
        EVENTS.OnHisMessage += message;
        EVENTS.LoveAdd(3);
        EVENTS.Reaction("smile");
        EVENTS.MessageHis("joke");
        // The events are static and outlive the scene, so the handlers are removed before the next
        // test.
        EVENTS.OnAddLove -= love;
        EVENTS.OnReact -= react;
        EVENTS.OnHisMessage -= message;
        Assert.Equal("3smilejoke", heard);
        ctrl.AttentionParticle();
        Assert.Equal(1, Bursts("attention(Clone)"));
    }
}

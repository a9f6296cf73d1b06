// Plays Unity's part for the game: loads its scene, runs the frames in real time, turns each typed
// line into presses on the phone and prints what the screen shows.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Game seconds per frame and also the real sleep per loop pass, so game time roughly follows
    /// wall time: 0.05 s gives about 20 frames a second.
    /// </summary>
    const float Frame = 0.05f;

    //Each char of the keyboard presses its emoji, '<' presses Delete, the end of the line presses Send
    public static void Type(CTRL ctrl, string line)
    {
        // Looked up on each call, so Type needs the loaded scene's active Smartphone object.
        Smartphone phone = GameObject.Find("Smartphone").GetComponent<Smartphone>();
        foreach (char key in line)
        {
            // '<' is checked before the index, so it deletes even if it is also a keyboard char; a
            // key not in chars gives -1 and is skipped.
            int emoji = ctrl.chars.IndexOf(key);
            if (key == '<')
            {
                phone.Delete();
            }
            else if (emoji >= 0)
            {
                phone.InputEmoji(ctrl.sprites[emoji]);
            }
        }
        // Send follows even an empty line, so Enter alone sends whatever the slots hold.
        phone.Send();
    }

    public static void Main()
    {
        // Load must come before the Find calls, which need the scene's objects.
        CTRL ctrl = GameScene.Load();
        ChatManager_v2 chat = GameObject.Find("ChatDisplay").GetComponent<ChatManager_v2>();
        Endings endings = GameObject.Find("Endings").GetComponent<Endings>();
        // Relies on chars and sprites being aligned index by index.
        Console.WriteLine("Keyboard: " + string.Join(" ", ctrl.chars.Select((key, x) => key + "=" + ctrl.sprites[x].name)) + "   < deletes, Enter sends");

        BlockingCollection<string> lines = new BlockingCollection<string>();
        // ReadLine blocks, so it runs on its own thread and the frames keep going; the background
        // flag lets the process exit while it waits.
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;)
            {
                lines.Add(line);
            }
            // At end of input, IsCompleted turns true once the queue is drained, which ends the
            // frame loop.
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        int shown = 0;
        string her = null, him = null, love = null;
        while (!lines.IsCompleted)
        {
            Engine.Step(Frame);
            // Every line queued since the last frame is typed in this frame, in order.
            while (lines.TryTake(out string line))
            {
                Type(ctrl, line);
            }

            // shown counts the messages already printed, so each one prints once.
            for (; shown < chat.messages.Count; shown++)
            {
                ChatManager_v2.ChatMessage message = chat.messages[shown];
                Console.WriteLine(message.sender + ": " + message.text + string.Concat(message.emojis.Select(emoji => "[" + emoji.name + "]")));
            }
            SpriteRenderer face = ctrl.her.face.GetComponent<SpriteRenderer>();
            // Show returns the new text, which is kept so that the next frame prints only changes.
            her = Show("Her", her, Name(ctrl.her.sr.sprite) + ", face " + (face.enabled ? Name(face.sprite) : "hidden") + (ctrl.her.mouth.gameObject.activeSelf ? ", talking" : ""));
            him = Show("Him", him, Name(ctrl.him.sr.sprite));
            love = Show("Love", love, ctrl.herLove + " (" + ctrl.herPhase + ")");

            // If several screens are active, the first in this order is reported.
            GameObject ending = new[] { endings.winScreen, endings.loseScreen, endings.kissScreen }.FirstOrDefault(screen => screen.activeSelf);
            if (ending != null)
            {
                Console.WriteLine("THE END: " + ending.name);
                return;
            }
            Thread.Sleep(TimeSpan.FromSeconds(Frame));
        }
    }

    static string Show(string what, string before, string now)
    {
        if (now != before)
        {
            Console.WriteLine("  " + what + ": " + now);
        }
        return now;
    }

    static string Name(Sprite sprite) => sprite == null ? "none" : sprite.name;
}

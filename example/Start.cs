// The start: it boots the game stand-in, loads the plug-in the way BepInEx does, then plays the game's part from
// commands read a line at a time (README.md lists them).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using BepInEx.Bootstrap;
using RarityLib.Utils;
using StinkyCards;
using StinkyCards.Effects;
using UnboundLib;
using UnboundLib.GameModes;
using UnityEngine;
using UnityEngine.UI;

public static class Start
{
    private static StinkyCardsPlugin plugin;
    /// <summary>
    /// True only while Track is running a task that Settle started; Settle keeps stepping frames
    /// while it is set.
    /// </summary>
    private static bool running;

    public static void Main(string[] args)
    {
        // The first argument is the number of players, 2 when it is absent; a bad number throws
        // here, outside Play's error handling.
        Boot(args.Length > 0 ? int.Parse(args[0]) : 2);
        // Reads until the end of input, and each command's output is written before the next line
        // is read.
        for (string line; (line = Console.ReadLine()) != null;)
            Console.Write(Play(line));
    }

    /// <summary>A new game of that many players; the plug-in is loaded with the first one and stays.</summary>
    public static void Boot(int players)
    {
        GameWorld.Boot(players);
        if (plugin == null)
            plugin = Chainloader.Load<StinkyCardsPlugin>();
        // One frame, so the new scene's components get Start before the first command.
        FrameLoop.Step();
    }

    /// <summary>Plays one command and returns what it printed.</summary>
    public static string Play(string line)
    {
        var output = new StringWriter();
        // A run of spaces splits as one, and a blank line gives no words, so it prints nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words.Length > 0)
                Run(words, output);
        }
        catch (Exception e)
        {
            // Any failure, such as a bad number or a player index out of range, becomes one error
            // line and the loop goes on. Changes made before the throw stay, and no frame is
            // stepped.
            output.WriteLine($"error: {e.Message}");
        }
        return output.ToString();
    }

    private static void Run(string[] words, TextWriter output)
    {
        // Player arguments index the players list, which GameWorld.Boot fills in playerID order.
        Player P(int word) => PlayerManager.instance.players[int.Parse(words[word])];
        float F(int word) => float.Parse(words[word]);
        switch (words[0])
        {
            case "cards":
                // With an empty amount, "+ {amount} {stat}" gives "+  X" with two spaces, which
                // the Replace turns into "+ X".
                foreach (var card in CardChoice.cards)
                    output.WriteLine($"{card.cardName} | {RarityUtils.GetRarityData(card.rarity).name} | {card.colorTheme} | "
                        + string.Join("; ", card.cardStats.Select(s => $"{(s.positive ? "+" : "-")} {s.amount} {s.stat}".Replace("  ", " ")))
                        + $" | art {Art(card.cardArt)}");
                break;
            case "give":
                // The name is everything after the player index, so "give 0 Ghost Rounds" gives
                // the title "Ghost Rounds".
                string title = string.Join(" ", words.Skip(2));
                var picked = CardChoice.cards.FirstOrDefault(c => c.cardName == title) ?? throw new ArgumentException($"no card '{title}'");
                // A forced pick for that player alone, through the same Pick that the pick screen
                // uses.
                picked.GetComponent<ApplyCardStats>().Pick(P(1).playerID, true, PickerType.Player);
                break;
            case "pickend":
                // This returns rather than breaks: Settle has already stepped the frames, so the
                // extra frame after the switch is skipped.
                Settle(PickEnd());
                return;
            case "choose":
                var choice = CardChoice.instance;
                // Allowed only while a pick is open and its cards are no longer being dealt.
                if (!choice.IsPicking || choice.isPlaying)
                    throw new InvalidOperationException("no pick is waiting");
                choice.Pick(choice.spawnedCards[int.Parse(words[1])]);
                // No new task is started. Any pick task still tracked plays on until the next pick
                // waits or it ends; with none, only one frame is played.
                Settle(null);
                return;
            case "key":
                // Key names parse case-sensitively. The press counts in the frame after this one,
                // which the step after the switch plays.
                Input.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "click":
                Input.Click(new Vector2(F(1), F(2)));
                break;
            case "move":
                P(1).transform.position = new Vector3(F(2), F(3));
                break;
            case "aim":
                P(1).data.aimDirection = new Vector3(F(2), F(3));
                break;
            case "shoot":
                P(1).data.weaponHandler.gun.Shoot(P(2));
                break;
            case "block":
                P(1).data.block.Press();
                break;
            case "reload":
                P(1).GetComponent<GunAmmo>().ReloadAmmo();
                break;
            case "revive":
                foreach (var player in PlayerManager.instance.players)
                    player.data.healthHandler.Revive();
                break;
            case "hook":
                Settle(GameModeManager.TriggerHook(words[1]));
                return;
            case "wait":
                // The step after the switch makes up the last frame. "wait 1" gives 1 / 0.02 = 50,
                // so 49 frames are played here and one more after; zero or less still plays one.
                for (int i = 1; i < F(1) / Time.deltaTime; i++)
                    FrameLoop.Step();
                break;
            case "show":
                // The frame comes first, so the GUI lines come from a fresh OnGUI pass.
                FrameLoop.Step();
                Show(output);
                return;
            default:
                throw new ArgumentException($"unknown command '{words[0]}'");
        }
        // Every other command ends with a frame, so inputs queued for the next frame are seen and
        // their effects settle.
        FrameLoop.Step();
    }

    // The end of the pick phase: the battle is off while the pick-end hooks run.
    private static IEnumerator PickEnd()
    {
        // With the battle off, Block.Press refuses blocks until the hooks end.
        GameManager.instance.battleOngoing = false;
        yield return GameModeManager.TriggerHook(GameModeHooks.HookPlayerPickEnd);
        yield return GameModeManager.TriggerHook(GameModeHooks.HookPickEnd);
        GameManager.instance.battleOngoing = true;
    }

    /// <summary>
    /// Wraps a task so that running is true from its first step until it finishes.
    /// </summary>
    private static IEnumerator Track(IEnumerator task)
    {
        running = true;
        yield return task;
        running = false;
    }

    // Plays frames until the task (or the one before it) is done, or until a pick screen waits for a choice.
    private static void Settle(IEnumerator task)
    {
        // Started on Unbound's object; it runs to its first yield at once.
        if (task != null)
            Unbound.Instance.StartCoroutine(Track(task));
        var choice = CardChoice.instance;
        // Plays at least one frame. After that it goes on while a task runs and no pick screen
        // waits for a choice (picking, done dealing), up to 6000 frames, which is 120 seconds at
        // 0.02 s a frame.
        for (int frame = 0; frame == 0 || running && !(choice.IsPicking && !choice.isPlaying) && frame < 6000; frame++)
            FrameLoop.Step();
    }

    private static string Art(GameObject art) => art == null ? "none"
        : $"{art.GetComponent<Image>().sprite.texture.width}x{art.GetComponent<Image>().sprite.texture.height} in {((RectTransform) art.transform).sizeDelta}";

    private static void Show(TextWriter output)
    {
        foreach (var player in PlayerManager.instance.players)
        {
            var data = player.data;
            var gun = data.weaponHandler.gun;
            output.WriteLine($"player {player.playerID} team {player.teamID} at {player.transform.position} health {data.health:0.##}/{data.maxHealth}"
                + $"{(data.dead ? " dead" : "")} slow {data.stats.slow:0.##} velocity {data.playerVel.velocity}");
            output.WriteLine($"  hand: {string.Join(", ", data.currentCards.Select(c => c.cardName))}");
            // Only components from the StinkyCards namespaces are listed; one with a public field
            // named Stacks shows its value, as "Name x2".
            output.WriteLine("  effects: " + string.Join(", ", player.GetComponents<MonoBehaviour>().Where(c => c.GetType().Namespace?.StartsWith("StinkyCards") == true)
                .Select(c => c.GetType().GetField("Stacks") is { } stacks ? $"{c.GetType().Name} x{stacks.GetValue(c)}" : c.GetType().Name)));
            output.WriteLine($"  block cooldown {data.block.cooldown}, bounces {gun.reflects}, bounce speed x{gun.speedMOnBounce:0.####}, through walls {gun.ignoreWalls}, regen {data.stats.regen}");
        }
        foreach (var fx in UnityEngine.Object.FindObjectsOfType<Explosion>())
            output.WriteLine($"{fx.name} at {fx.transform.position} scale {fx.transform.lossyScale.x:0.##} damage {fx.damage} slow {fx.slow} colour "
                + fx.GetComponentInChildren<ParticleSystem>().main.startColor.colorMin);
        foreach (var sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.GetComponent<TurdNugget>() != null || s.GetComponent<StickySlick>() != null))
            output.WriteLine($"{sprite.name} at {sprite.transform.position} scale {sprite.transform.lossyScale.x:0.##} colour {sprite.color}");
        output.WriteLine("pick screen: " + string.Join(", ", CardChoice.instance.spawnedCards.Select(c => c.GetComponent<CardInfo>().cardName)));
        foreach (var drawn in GUI.Drawn)
            output.WriteLine("gui: " + drawn);
        if (UIHandler.instance.joinGameTextShown)
            output.WriteLine("announced: " + UIHandler.instance.joinGameText);
        output.WriteLine($"cursor {(Cursor.visible ? "shown" : "hidden")}");
    }
}

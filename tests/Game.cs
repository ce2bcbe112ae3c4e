using System.Linq;
using UnityEngine;
using Xunit;

// The world and the plug-in's patches are one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots a new game the way the start does, and plays it with the start's commands.</summary>
public static class Game
{
    public static void Boot(int players = 2) => Start.Boot(players);

    public static string Play(params string[] commands)
    {
        string output = string.Concat(commands.Select(Start.Play));
        Assert.DoesNotContain("error:", output);
        return output;
    }

    public static Player P(int i) => PlayerManager.instance.players[i];
    public static string[] Hand(int i) => P(i).data.currentCards.Select(c => c.cardName).ToArray();
    public static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
    public static void RemoveCards(int i) => ModdingUtils.Utils.Cards.instance.RemoveAllCardsFromPlayer(P(i));
}

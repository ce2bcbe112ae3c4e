// Stand-in for the game itself (Rounds.exe, global namespace): its players, cards, pick screen and effects, each doing
// plainly what the plug-in calls, and GameWorld, which boots the world the way the game's scene would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using InControl;
using Photon.Pun;
using UnboundLib.Cards;
using UnityEngine;

public class Player : MonoBehaviour
{
    public int playerID, teamID;
    public CharacterData data => GetComponent<CharacterData>();
}

public class CharacterData : MonoBehaviour
{
    public float health = 100f, maxHealth = 100f;
    public Vector3 aimDirection = Vector3.right;
    public bool dead, isPlaying = true;
    public List<CardInfo> currentCards = new List<CardInfo>();
    public PlayerActions playerActions = new PlayerActions();
    public PhotonView view => GetComponent<PhotonView>();
    public HealthHandler healthHandler => GetComponent<HealthHandler>();
    public Block block => GetComponent<Block>();
    public WeaponHandler weaponHandler => GetComponent<WeaponHandler>();
    public CharacterStatModifiers stats => GetComponent<CharacterStatModifiers>();
    public PlayerVelocity playerVel => GetComponent<PlayerVelocity>();
}

public class HealthHandler : MonoBehaviour
{
    public Action reviveAction;
    private CharacterData data => GetComponent<CharacterData>();

    // The patched methods are kept from being inlined, so every call goes through the patches.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DoDamage(Vector2 damage, Vector2 position, Color blinkColor, GameObject damagingWeapon = null, Player damagingPlayer = null, bool healthRemoval = false, bool lethal = true, bool ignoreBlock = false)
    {
        if (data.dead || data.block.IsBlocking() && !ignoreBlock)
            return;
        data.health -= damage.magnitude;
        if (data.health <= 0f && lethal)
            RPCA_Die(damage);
    }

    public void Heal(float healAmount) => data.health = Mathf.Min(data.maxHealth, data.health + healAmount);

    public void Revive()
    {
        data.dead = false;
        data.health = data.maxHealth;
        reviveAction?.Invoke();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RPCA_Die(Vector2 deathDirection)
    {
        data.dead = true;
        data.health = 0f;
    }

    // The phoenix death: the player dies and rises again.
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RPCA_Die_Phoenix(Vector2 deathDirection)
    {
        RPCA_Die(deathDirection);
        Revive();
    }

    private void Update()
    {
        if (!data.dead && data.stats.regen > 0f)
            Heal(data.stats.regen * TimeHandler.deltaTime);
    }
}

public class BlockTrigger : MonoBehaviour
{
    public enum BlockTriggerType { Default, Echo }
}

public class Block : MonoBehaviour
{
    public const float BlockTime = 0.3f;
    public Action<BlockTrigger.BlockTriggerType> BlockAction;
    public float cooldown = 4f, cdAdd;
    private float counter = float.MaxValue, sinceBlock = float.MaxValue;

    public bool IsBlocking() => sinceBlock < BlockTime;

    /// <summary>The block button: the player's actions see the press, and the player blocks if the battle is on and the block is ready.</summary>
    public void Press()
    {
        GetComponent<CharacterData>().playerActions.Block.Press();
        if (!GameManager.instance.battleOngoing || counter < cooldown)
            return;
        counter = sinceBlock = 0f;
        BlockAction?.Invoke(BlockTrigger.BlockTriggerType.Default);
    }

    private void Update()
    {
        counter += TimeHandler.deltaTime;
        sinceBlock += TimeHandler.deltaTime;
    }
}

public class WeaponHandler : MonoBehaviour
{
    public Gun gun => GetComponent<Gun>();
}

public class ObjectsToSpawn
{
    public GameObject effect;
}

public class ProjectileHit : MonoBehaviour
{
    public float dealDamageMultiplierr = 1f;
    public bool unblockable;
}

public class Gun : MonoBehaviour
{
    public float damage = 50f, speedMOnBounce = 1f;
    public int numberOfProjectiles = 1, reflects;
    public bool ignoreWalls;
    public ObjectsToSpawn[] objectsToSpawn;
    public Action<GameObject> ShootPojectileAction;

    /// <summary>A shot at the target: the bullets are spawned, then each hits from the shooter towards the target.</summary>
    public void Shoot(Player target)
    {
        // Each bullet hits the target at once, at any range and with no flight, walls or bounces,
        // whereas in the game bullets are projectiles that travel and can miss.
        var bullets = new List<ProjectileHit>();
        for (int i = 0; i < numberOfProjectiles; i++)
        {
            var bullet = new GameObject("Bullet").AddComponent<ProjectileHit>();
            bullet.transform.position = transform.position;
            bullets.Add(bullet);
            ShootPojectileAction?.Invoke(bullet.gameObject);
        }
        var direction = ((Vector2) (target.transform.position - transform.position)).normalized;
        foreach (var bullet in bullets)
        {
            target.data.healthHandler.DoDamage(direction * damage * bullet.dealDamageMultiplierr, target.transform.position, Color.white,
                gameObject, GetComponent<Player>(), false, true, bullet.unblockable);
            Destroy(bullet.gameObject);
        }
    }
}

public class GunAmmo : MonoBehaviour
{
    public int maxAmmo = 3;
    /// <summary>
    /// No ammo is tracked here: this only raises the reload-done action with maxAmmo, whereas the
    /// game's GunAmmo refills the magazine.
    /// </summary>
    public void ReloadAmmo() => GetComponent<CharacterStatModifiers>().OnReloadDoneAction?.Invoke(maxAmmo);
}

public class CharacterStatModifiers : MonoBehaviour
{
    public float regen, slow;
    public Action<int> OnReloadDoneAction;
    private bool fastSlow;

    public void RPCA_AddSlow(float slowAmount, bool isFastSlow = false)
    {
        slow = Mathf.Max(slow, Mathf.Clamp01(slowAmount));
        fastSlow = isFastSlow;
    }

    // A slow wears off over a second, or half that when it is fast.
    private void Update() => slow = Mathf.Max(0f, slow - TimeHandler.deltaTime * (fastSlow ? 2f : 1f));
}

public class Gravity : MonoBehaviour
{
}

public class PlayerVelocity : MonoBehaviour
{
    public Vector2 velocity;
    private void AddForce(Vector2 force) => velocity += force;
}

public class PlayerActions : PlayerActionSet
{
    public PlayerAction Block = new PlayerAction();
}

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance;
    public List<Player> players = new List<Player>();
    private void Awake() => instance = this;

    public PlayerActions[] GetActionsFromPlayer(int playerID)
    {
        var player = players.FirstOrDefault(p => p.playerID == playerID);
        return player != null && player.data.view.IsMine ? new[] { player.data.playerActions } : null;
    }
}

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public bool battleOngoing;
    private void Awake() => instance = this;
}

public class TimeHandler : MonoBehaviour
{
    public static float deltaTime => Time.deltaTime;
}

public class CardCategory
{
}

public class CardInfoStat
{
    public bool positive;
    public string amount, stat;
}

public class CardThemeColor
{
    public enum CardThemeColorType { DestructiveRed, FirepowerYellow, DefensiveBlue, TechWhite, EvilPurple, PoisonGreen, NatureBrown, MagicPink }
}

public class CardInfo : MonoBehaviour
{
    public enum Rarity { Common, Uncommon, Rare }

    public string cardName, cardDestription;
    public Rarity rarity;
    public CardThemeColor.CardThemeColorType colorTheme;
    public CardInfoStat[] cardStats;
    public GameObject cardArt;
    public bool allowMultiple = true;
    public CardCategory[] categories, blacklistedCategories;
    public CardInfo sourceCard;
}

public enum PickerType { Team, Player }

public class ApplyCardStats : MonoBehaviour
{
    /// <summary>The picker (a player, or each player of a team) takes this card.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Pick(int pickerID, bool forcePick, PickerType pickerType)
    {
        var card = GetComponent<CardInfo>();
        foreach (var player in PlayerManager.instance.players.Where(p => (pickerType == PickerType.Team ? p.teamID : p.playerID) == pickerID).ToList())
            Give(player, card.sourceCard ?? card, true);
    }

    /// <summary>A card into the hand: its stats go onto the player, then (when asked) its OnAddCard runs.</summary>
    public static void Give(Player player, CardInfo card, bool addCard)
    {
        player.data.currentCards.Add(card);
        Apply(player, card, 1);
        if (addCard)
            card.GetComponent<CustomCard>()?.OnAddCard(player, player.data.weaponHandler.gun, player.GetComponent<GunAmmo>(), player.data,
                player.data.healthHandler, player.GetComponent<Gravity>(), player.data.block, player.data.stats);
    }

    /// <summary>A card out of the hand: its OnRemoveCard runs and its stats come off the player.</summary>
    public static void Take(Player player, CardInfo card)
    {
        card.GetComponent<CustomCard>()?.OnRemoveCard(player, player.data.weaponHandler.gun, player.GetComponent<GunAmmo>(), player.data,
            player.data.healthHandler, player.GetComponent<Gravity>(), player.data.block, player.data.stats);
        Apply(player, card, -1);
        player.data.currentCards.RemoveAt(player.data.currentCards.LastIndexOf(card));
    }

    // Bounces and regeneration add up, the bounce speed factor multiplies and the block cooldown grows by cdAdd.
    private static void Apply(Player player, CardInfo card, int sign)
    {
        // Only bounces, bounce speed, wall passing, block cooldown and regeneration carry over,
        // whereas the game's ApplyCardStats also applies the card's damage, health, ammo and other
        // stats.
        var gun = card.GetComponent<Gun>();
        var own = player.data.weaponHandler.gun;
        own.reflects += sign * gun.reflects;
        own.speedMOnBounce *= Mathf.Pow(gun.speedMOnBounce, sign);
        own.ignoreWalls = gun.ignoreWalls ? sign > 0 : own.ignoreWalls;
        player.data.block.cooldown += sign * card.GetComponent<Block>().cdAdd;
        player.data.stats.regen += sign * card.GetComponent<CharacterStatModifiers>().regen;
    }
}

public class CardChoice : MonoBehaviour
{
    public static CardChoice instance;

    /// <summary>The cards the pick screen deals from, those that mods build among them.</summary>
    public static readonly List<CardInfo> cards = new List<CardInfo>();

    public int picks, pickrID = -1;
    public bool IsPicking, isPlaying;
    public PickerType pickerType;
    public Transform[] children;
    public List<GameObject> spawnedCards = new List<GameObject>();

    private void Awake() => instance = this;

    /// <summary>The pick screen: deals cards and waits until the picks are done.</summary>
    public IEnumerator DoPick(int picksToSet, int picketIDToSet, PickerType pType)
    {
        picks = picksToSet;
        pickrID = picketIDToSet;
        pickerType = pType;
        IsPicking = true;
        StartCoroutine(ReplaceCards());
        while (IsPicking)
            yield return null;
    }

    /// <summary>The picker takes a dealt card; the rest go and the next cards (or the end of the pick) follow.</summary>
    public void Pick(GameObject pickedCard)
    {
        pickedCard.GetComponent<ApplyCardStats>().Pick(pickrID, false, pickerType);
        foreach (var card in spawnedCards)
            PhotonNetwork.Destroy(card);
        spawnedCards.Clear();
        StartCoroutine(ReplaceCards());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private IEnumerator ReplaceCards()
    {
        isPlaying = true;
        yield return new WaitForSecondsRealtime(0.2f);
        if (picks > 0)
        {
            foreach (var slot in children)
            {
                // Drawn uniformly here, whereas the game weights the draw by card rarity.
                var card = cards[UnityEngine.Random.Range(0, cards.Count)];
                var spawn = PhotonNetwork.Instantiate(card.gameObject.name, slot.position, slot.rotation);
                spawn.GetComponent<CardInfo>().sourceCard = card;
                spawnedCards.Add(spawn);
                yield return new WaitForSecondsRealtime(0.1f);
            }
        }
        else
        {
            GetComponent<PhotonView>().RPC("RPCA_DonePicking", RpcTarget.All);
        }
        picks--;
        isPlaying = false;
    }

    private void RPCA_DonePicking() => IsPicking = false;
}

public class CardChoiceVisuals : MonoBehaviour
{
    public static CardChoiceVisuals instance;
    public int shownFor = -1;
    private void Awake() => instance = this;

    /// <summary>Puts up the pick screen for a picker; nothing is drawn here, the picker is recorded.</summary>
    public void Show(int pickerID, bool animateIn = false) => shownFor = pickerID;
}

public class UIHandler : MonoBehaviour
{
    public static UIHandler instance;
    public string joinGameText;
    public bool joinGameTextShown;
    private void Awake() => instance = this;

    public void ShowJoinGameText(string text, Color color)
    {
        joinGameText = text;
        joinGameTextShown = true;
    }

    public void HideJoinGameText() => joinGameTextShown = false;
}

public class SpawnedAttack : MonoBehaviour
{
    public Player spawner;
}

public class SpawnObjects : MonoBehaviour
{
    public GameObject[] objectToSpawn;
}

public class LineEffect : MonoBehaviour
{
    public bool useColorOverTime = true;
}

public class PublicInt : MonoBehaviour
{
    public int theInt;
}

public class DamagableEvent : MonoBehaviour
{
}

/// <summary>When it wakes, hurts and slows each living player within its range, scaled by the object's scale.</summary>
public class Explosion : MonoBehaviour
{
    public float damage, slow, range = 1f;
    public bool ignoreTeam, scaleDmg, scaleSlow = true, fastSlow;

    private void Awake()
    {
        float scale = transform.lossyScale.x;
        var spawner = GetComponent<SpawnedAttack>()?.spawner;
        foreach (var player in PlayerManager.instance.players)
        {
            Vector2 offset = player.transform.position - transform.position;
            if (player.data.dead || offset.magnitude > range * scale || ignoreTeam && spawner != null && player.teamID == spawner.teamID)
                continue;
            var direction = offset == Vector2.zero ? Vector2.up : offset.normalized;
            if (damage > 0f)
                player.data.healthHandler.DoDamage(direction * damage * (scaleDmg ? scale : 1f), transform.position, Color.white, gameObject, spawner);
            if (slow > 0f)
                player.data.stats.RPCA_AddSlow(slow * (scaleSlow ? scale : 1f), fastSlow);
        }
    }
}

/// <summary>The game's scene: players, managers, the pick screen and the vanilla prefabs that cards spawn.</summary>
public static class GameWorld
{
    public const int Slots = 5;

    /// <summary>Loads a new scene with that many players, player i on team i, ten units apart.</summary>
    public static void Boot(int players)
    {
        FrameLoop.NewScene();
        if (Resources.Load<GameObject>("0 cards/Toxic cloud") == null)
            LoadPrefabs();
        new GameObject("GameManager").AddComponent<GameManager>().battleOngoing = true;
        var manager = new GameObject("PlayerManager").AddComponent<PlayerManager>();
        for (int i = 0; i < players; i++)
        {
            var go = new GameObject("Player " + i, typeof(CharacterData), typeof(PhotonView), typeof(HealthHandler), typeof(Block), typeof(WeaponHandler),
                typeof(Gun), typeof(GunAmmo), typeof(CharacterStatModifiers), typeof(Gravity), typeof(PlayerVelocity));
            go.transform.position = new Vector3(10f * i, 0f);
            var player = go.AddComponent<Player>();
            player.playerID = player.teamID = i;
            manager.players.Add(player);
        }
        var choice = new GameObject("CardChoice", typeof(PhotonView)).AddComponent<CardChoice>();
        choice.children = Enumerable.Range(0, Slots).Select(i =>
        {
            var slot = new GameObject("Slot " + i).transform;
            slot.SetParent(choice.transform);
            slot.position = new Vector3(10f * i - 20f, -5f);
            return slot;
        }).ToArray();
        new GameObject("CardChoiceVisuals").AddComponent<CardChoiceVisuals>();
        new GameObject("UIHandler").AddComponent<UIHandler>();
        // The game hides the cursor while it is played.
        Cursor.visible = false;
    }

    private static void LoadPrefabs()
    {
        var cloud = Effect("E_ToxicCloud", 5f, 3f);
        cloud.GetComponent<Explosion>().scaleDmg = true;
        for (int i = 0; i < 2; i++)
            new GameObject("Puffs", typeof(ParticleSystem)).transform.SetParent(cloud.transform);
        var ring = new GameObject("Ring", typeof(LineRenderer), typeof(LineEffect));
        ring.transform.SetParent(cloud.transform);
        var fade = new Gradient();
        fade.SetKeys(new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) }, new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(0f, 1f) });
        ring.GetComponent<LineRenderer>().colorGradient = fade;
        var spawner = new GameObject("Toxic cloud spawner");
        spawner.AddComponent<SpawnObjects>().objectToSpawn = new[] { cloud };
        Resources.Add(null, spawner);
        Card("0 cards/Toxic cloud", spawner);
        Card("0 cards/Explosive bullet", Effect("A_Explosion", 30f, 1f));
    }

    private static GameObject Effect(string name, float damage, float range)
    {
        var effect = new GameObject(name, typeof(ParticleSystem));
        Resources.Add(null, effect);
        var explosion = effect.AddComponent<Explosion>();
        explosion.damage = damage;
        explosion.range = range;
        return effect;
    }

    private static void Card(string path, GameObject effect)
    {
        var card = new GameObject(path.Split('/')[1]);
        Resources.Add(path, card);
        card.AddComponent<Gun>().objectsToSpawn = new[] { new ObjectsToSpawn { effect = effect } };
    }
}

/*
 * Runs one match on the local side. Start instantiates the stage map chosen in PlayerData and
 * places one black hole at each of the map's markers. It then creates one character per player
 * status: the local one as a CharacterControlClient that the camera follows, and the rest as
 * CharacterControlServer instances. StartGame and EndGame switch local control, the camera and the
 * CoreNetwork tick coroutine on and off. Local move, death and spawn events go out to CoreNetwork
 * as requests, and the callbacks subscribed in OnEnable move, hide or reveal the matching
 * character by seat id, while the game-time callback drives the countdown that ends the match.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.UI;

/// <summary>
/// Per-player tally. GetScore counts an assist as one point and a kill as two, and subtracts one
/// per death, so 3 kills, 1 death and 2 assists give 2 + 6 - 1 = 7; the result can go negative.
/// </summary>
public struct GameplayScore
{
    public int player;
    public int kill;
    public int dead;
    public int assist;
    
    public int GetScore()
    {
        return assist + (kill * 2) - dead;
    }
}

public class GameplayManager : TalteBex.JalnovexBehaviour
{
    /// <summary>
    /// True between StartGame and EndGame; Start resets it to false.
    /// </summary>
    public bool isInGameplay = false;

    [SerializeField] private Transform rootPlayer;
    [SerializeField] private Transform rootMap;
    [SerializeField] private CharacterControlClient prefabPlayerClient;
    [SerializeField] private CharacterControlServer prefabPlayerServer;

    [SerializeField] private ObstacleBlackHole prefabBlackhole;
    [SerializeField] private ObstacleItem prefabItem;
    [SerializeField] private TraceCamera traceCamera;

    /// <summary>
    /// The locally controlled character. If several statuses are marked isClient, the last one
    /// created is kept here. StartGame, EndGame and UpdatePlayerSpawn all dereference it, so the
    /// player list needs a client entry.
    /// </summary>
    private CharacterControlClient playerClient;
    /// <summary>
    /// Holds every spawned character, sorted by player number; the network listeners find
    /// characters here by seat id.
    /// </summary>
    private List<CharacterControl> characterList = new List<CharacterControl>();
    private StageMap map;
    private UserInterfaceManager uiManager;
    private Coroutine serverListenerCoroutine;
    /// <summary>
    /// Seconds left before the dead local player may respawn; OnPlayerDied sets it to 5 and
    /// UpdatePlayerSpawn counts it down.
    /// </summary>
    private float spawnCurrentTime;
    private int countdownTime;

    private void Awake()
    {
        // Registering in Awake lets other components reach this instance from their own Start.
        Singleton<GameplayManager>.Instance = this;
    }

    private void Start()
    {
        uiManager = Singleton<UserInterfaceManager>.Instance;
        isInGameplay = false;
        // SetupMap has to run first, because SetupCharacter reads map.StartPosition to place the
        // characters.
        SetupMap();
        SetupCharacter();
    }

    public void SetupMap()
    {
        // Uses the stage that PlayerData stored when the lobby became ready.
        map = TalteBex.JalnovexTools.InstantiateAsChild<StageMap>
            (
                Singleton<PlayerData>.Instance.stageProperty.GetStageMap(),
                rootMap
            );

        // Each black hole is moved to its marker's world position.
        for (int i = 0; i < map.BlackholePosition.Count; i++)
        {
            ObstacleBlackHole bh = TalteBex.JalnovexTools.InstantiateAsChild
                (
                    prefabBlackhole,
                    rootMap
                );

            bh.transform.position = map.BlackholePosition[i].position;
        }
    }

    public void SetupCharacter()
    {
        // Clearing first makes a second call rebuild the list instead of appending to it.
        characterList.Clear();
        List<PlayerStatus> playerList = Singleton<PlayerData>.Instance.playerStatus;

        for (int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i].isClient)
            {
                playerClient = TalteBex.JalnovexTools.InstantiateAsChild
                    (
                        prefabPlayerClient,
                        rootPlayer
                    );
                traceCamera.target = playerClient.transform;
                playerClient.traceCamera = this.traceCamera;
                playerClient.Setup(playerList[i]);
                characterList.Add(playerClient);
            }
            else
            {
                CharacterControlServer pcs = TalteBex.JalnovexTools.InstantiateAsChild
                    (
                        prefabPlayerServer,
                        rootPlayer
                    );
                pcs.Setup(playerList[i]);
                characterList.Add(pcs);
            }
        }

        // Sorts by ascending player number so index i takes StartPosition[i]; players created in
        // the order 2, 0, 1 end up as 0, 1, 2.
        characterList.Sort(delegate (CharacterControl a, CharacterControl b)
        {
            if (a.playerStatus.player > b.playerStatus.player)
                return 1;
            else if (a.playerStatus.player < b.playerStatus.player)
                return -1;
            else return 0;
        });

        // Characters are placed only when the map has enough start points for all of them;
        // otherwise each keeps the position it got when instantiated.
        if (map.StartPosition.Count >= characterList.Count)
        {
            for (int i = 0; i < characterList.Count; i++)
            {
                characterList[i].transform.position = map.StartPosition[i].position;
            }
        }
    }

    public void StartGame()
    {
        isInGameplay = true;
        traceCamera.isEnable = true;
        playerClient.SetControl(true);
        // Stopping a running tick first keeps a repeated StartGame from running two GameUpdateTick
        // coroutines at once.
        if (serverListenerCoroutine != null) StopCoroutine(serverListenerCoroutine);
        serverListenerCoroutine = StartCoroutine(Singleton<CoreNetwork>.Instance.GameUpdateTick());
    }

    public void EndGame()
    {
        isInGameplay = false;
        traceCamera.isEnable = false;
        playerClient.SetControl(false);
        // GameTime also reaches EndGame once the countdown falls below zero.
        if (serverListenerCoroutine != null) StopCoroutine(serverListenerCoroutine);
        Singleton<UserInterfaceManager>.Instance.EndTheGame();
    }

    private void Update()
    {
        UpdatePlayerSpawn();
    }

    private void UpdatePlayerSpawn()
    {
        // Nothing happens while the local player is alive. Once the player is dead, the timer runs
        // down, and once it is below zero a left click respawns the player at a random start
        // point; with 4 points, Random.Range(0, 4) picks index 0 to 3.
        if (playerClient.isDead)
        {
            if (spawnCurrentTime < 0f)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    playerClient.transform.position = map.StartPosition[Random.Range(0, map.StartPosition.Count)].position;
                    playerClient.Respawn();
                }
            }
            else
            {
                // Unscaled time keeps the wait running even when the time scale is zero.
                spawnCurrentTime -= Time.unscaledDeltaTime;
            }
        }
    }

    public void OnPlayerMove(Vector2 position, Vector2 velocity)
    {
        Debug.Log("OnPlayerMove");
        Singleton<CoreNetwork>.Instance.GGJ_GameInputRequest(position, velocity);
    }

    public void OnPlayerDied(PlayerStatus killer, PlayerStatus assist)
    {
        Debug.Log("OnPlayerDied" + killer.player + "|" + assist.player);
        // Arms the 5-second respawn wait and shows the kill popup locally. The sbyte casts keep
        // PlayerStatus.None's -1 as -1, which ServerPlayerListenerDeath reads as no killer or no
        // assister.
        spawnCurrentTime = 5f;
        uiManager.uiKillPopup.Trigger(killer, playerClient.playerStatus, assist);
        Singleton<CoreNetwork>.Instance.GGJ_GameDeathRequest((sbyte)killer.player, (sbyte)assist.player);
    }

    public void OnPlayerSpawn(Vector2 position)
    {
        Debug.Log("OnPlayerSpawn");
        Singleton<CoreNetwork>.Instance.GGJ_GameSpawnRequest(position);
    }

    public void OnEnable()
    {
        // These subscriptions are paired with the removals in OnDisable, so the callbacks stop
        // while this component is disabled; OnEnable runs before Start, so CoreNetwork's instance
        // must already exist.
        Singleton<CoreNetwork>.Instance.onGameInput += ServerPlayerListenerInput;
        Singleton<CoreNetwork>.Instance.onGameDeath += ServerPlayerListenerDeath;
        Singleton<CoreNetwork>.Instance.onGameSpawn += ServerPlayerListenerSpawn;
        Singleton<CoreNetwork>.Instance.gameTimeCB += GameTime;
    }

    public void OnDisable()
    {
        Singleton<CoreNetwork>.Instance.onGameInput -= ServerPlayerListenerInput;
        Singleton<CoreNetwork>.Instance.onGameDeath -= ServerPlayerListenerDeath;
        Singleton<CoreNetwork>.Instance.onGameSpawn -= ServerPlayerListenerSpawn;
        Singleton<CoreNetwork>.Instance.gameTimeCB -= GameTime;
    }

    private void GameTime(RES_GameTime res)
    {
        // With a maximum of M, a server time of M leaves 0 and play continues; M + 1 gives -1 and
        // calls EndGame.
        countdownTime = DataList.Gameplay_MaxTime - res.time;
        uiManager.uiInGame.UpdateTimer(countdownTime);

        if (countdownTime < 0)
        {
            EndGame();
        }
    }

    public void ServerPlayerListenerInput(X_GameInput server)
    {
        Debug.Log("ServerPlayerListenerInput|" + server.senderSeatId + "|" + server.position.x + "|" + server.position.y);
        // Looks the character up by seat id; the two-argument Vector3 sets z to 0.
        CharacterControl player = characterList.Find(x => x.playerStatus.player == server.senderSeatId);
        player.transform.position = new Vector3(server.position.x, server.position.y);
        player.SetVelocity(server.velocity);
    }

    public void ServerPlayerListenerDeath(X_GameDeath server)
    {
        Debug.Log("ServerPlayerListenerDeath|" + server.killer + "|" + server.senderSeatId + "|" + server.assister);
        // A negative killer or assister id becomes PlayerStatus.None; karma is the status of the
        // player who died, the sender.
        PlayerStatus killer = server.killer < 0 ? PlayerStatus.None : Singleton<PlayerData>.Instance.GetStatus(server.killer);
        PlayerStatus karma = Singleton<PlayerData>.Instance.GetStatus(server.senderSeatId);
        PlayerStatus assist = server.assister < 0 ? PlayerStatus.None : Singleton<PlayerData>.Instance.GetStatus(server.assister);

        uiManager.uiKillPopup.Trigger(killer, karma, assist);
        // Hides and stops the victim, then flashes at its last position.
        CharacterControl player = characterList.Find(x => x.playerStatus.player == server.senderSeatId);
        player.SetShow(false);
        player.SetVelocity(Vector2.zero);
        Singleton<ParticleEffect>.Instance.ShowFlash(new Vector2(player.transform.position.x, player.transform.position.y));
    }

    public void ServerPlayerListenerSpawn(X_GameSpawn server)
    {
        Debug.Log("ServerPlayerListenerSpawn" + server.position.x + "|" + server.position.y);
        // Reveals the character and moves it to the spawn point the server reported.
        CharacterControl player = characterList.Find(x => x.playerStatus.player == server.senderSeatId);
        player.SetShow(true);
        player.transform.position = new Vector3(server.position.x, server.position.y);
    }
}

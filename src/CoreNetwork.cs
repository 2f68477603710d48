/*
 * Client network layer over StarManager. Awake registers the singleton and initialises a TCP
 * client, which connects once its status reports READY. Each received buffer is routed by its
 * leading int header to a callback field. Login immediately requests a room join; JoinRoom builds
 * one PlayerStatus per seat, hands them to PlayerData and starts polling. Both polling coroutines
 * run only while roomId and seatId are set, and LeaveRoom sets them back to -1.
 */
using System.Collections;
using System.Collections.Generic;
using StarClient.StarType;
using UnityEngine;

public partial class CoreNetwork : MonoBehaviour
{
	public static string serverIp = "203.0.113.10";
	
	public static ushort serverPort = 9009;
	
	public delegate void LoginSuccessResponseCallback(RES_Login res);
	public LoginSuccessResponseCallback loginSuccessCB;
	
	public delegate void JoinRoomSuccessResponseCallback(RES_JoinRoom res);
	public JoinRoomSuccessResponseCallback joinRoomSuccessCB;
	
	public delegate void UpdateRoomResponseCallback(RES_RoomUpdate res);
	public UpdateRoomResponseCallback updateRoomCB;
	
	public delegate void LeaveRoomSuccessResponseCallback();
	public LeaveRoomSuccessResponseCallback leaveRoomSuccessCB;
	
	public delegate void UpdateGameResponseCalllback(RES_GameUpdate res);
	public UpdateGameResponseCalllback updateGameCB;
	
	public delegate void GameTimeCallback(RES_GameTime res);
	public GameTimeCallback gameTimeCB;
	
	public delegate void GameScoreCallback(RES_GameScore res);
	public GameScoreCallback gameScoreCB;
	
	public delegate void OnGameInput(X_GameInput res);
	public OnGameInput onGameInput;
	
	public delegate void OnGameDeath(X_GameDeath res);
	public OnGameDeath onGameDeath;
	
	public delegate void OnGameSpawn(X_GameSpawn res);
	public OnGameSpawn onGameSpawn;
	
	/// <summary>
	/// Per-seat snapshot, rebuilt on join and on each changed room update, then pushed to
	/// PlayerData.
	/// </summary>
	private PlayerStatus[] _savedPlayers;
	
	private void Awake()
	{
		Singleton<CoreNetwork>.Instance = this;
		
		InitStar();
	}
	
	/// <summary>
	/// -1 means unassigned; both polling loops stop as soon as roomId or seatId is -1.
	/// </summary>
	private short playerId = -1;
	private short roomId = -1;
	private short seatId = -1;
	
	/// <summary>
	/// The last room update counter applied; UpdateRoom ignores responses that repeat it.
	/// </summary>
	private uint updateCounter = 0;
	private uint gameCounter = 0;

	void Start()
	{
		loginSuccessCB = Login;
		joinRoomSuccessCB = JoinRoom;
		updateRoomCB = UpdateRoom;
		leaveRoomSuccessCB = LeaveRoom;
		updateGameCB = UpdateGame;
		gameScoreCB = GameScore;
	}
	
	public IEnumerator LobbyUpdateTick()
	{
		float interval = 0.2f;
		// Starting one second in the past sends the first request on the first iteration. After
		// that, a request goes out every 0.2 s of real time, checked once per frame.
		float next = Time.realtimeSinceStartup - 1.0f;
		while (roomId != -1 && seatId != -1)
		{
			if (Time.realtimeSinceStartup > next)
			{
				GGJ_RoomUpdateRequest(updateCounter);
				next = Time.realtimeSinceStartup + interval;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Same timing as the lobby loop, but each tick sends a game update request and a game time
	/// request together.
	/// </summary>
	public IEnumerator GameUpdateTick()
	{
		float interval = 0.2f;
		float next = Time.realtimeSinceStartup - 1.0f;
		while (roomId != -1 && seatId != -1)
		{
			if (Time.realtimeSinceStartup > next)
			{
				GGJ_GameUpdateRequest(gameCounter);
				GGJ_GameTimeRequest();
				next = Time.realtimeSinceStartup + interval;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Stores the server-assigned ID, then requests a room without waiting for input.
	/// </summary>
	private void Login(RES_Login res)
	{		
		playerId = res.playerId;
		Debug.Log("PlayerID: " + playerId);
		
		Singleton<Game.UI.UserInterfaceManager>.Instance.ServerModalStatusFindingPlayRoom();
		
		GGJ_JoinRoomRequest();
	}
	
	private void JoinRoom(RES_JoinRoom res)
	{
		roomId = res.room.roomId;
		Debug.Log("RoomID: " + roomId);
		// One entry per seat; fields are written straight into the fresh array's elements.
		_savedPlayers = new PlayerStatus[GGJConst.ROOM_MAX_PLAYER];
		for(int a = 0; a < GGJConst.ROOM_MAX_PLAYER; a++)
		{
			// The seat whose playerId matches ours becomes seatId. characterID is simply the seat
			// index.
			if(res.room.GetPlayer(a).playerId == playerId)
			{
				seatId = res.room.GetPlayer(a).seatId;
			}
			_savedPlayers[a].isClient = res.room.GetPlayer(a).playerId == playerId;
			_savedPlayers[a].characterID = a;
			_savedPlayers[a].player = res.room.GetPlayer(a).seatId;
			_savedPlayers[a].isReady = res.room.GetPlayer(a).ready == 1;
			_savedPlayers[a].isStart = res.room.GetPlayer(a).start == 1;
			Debug.Log(_savedPlayers[a].ToString());
		}
		// The coroutine's first step runs at once, so if no seat matched, seatId is still -1 and
		// the loop ends immediately.
		StartCoroutine(LobbyUpdateTick());
		Debug.Log("SeatID: " + seatId);
		Singleton<PlayerData>.Instance.UpdatePlayerStatus(_savedPlayers);
		Singleton<Game.UI.UserInterfaceManager>.Instance.ShowLobby();
		// Recording the join's counter makes the first room update with that same counter a no-op.
		updateCounter = res.updateCounter;
	}
	
	private void UpdateRoom(RES_RoomUpdate res)
	{
		if(res.updateCounter != updateCounter)
		{
			Debug.Log("update counter: " + res.updateCounter);
			Debug.Log("room Id: " + res.room.roomId);
			_savedPlayers = new PlayerStatus[GGJConst.ROOM_MAX_PLAYER];
			for(int a = 0; a < GGJConst.ROOM_MAX_PLAYER; a++)
			{
				_savedPlayers[a].isClient = res.room.GetPlayer(a).playerId == playerId;
				_savedPlayers[a].characterID = a;
				_savedPlayers[a].player = res.room.GetPlayer(a).seatId;
				_savedPlayers[a].isReady = res.room.GetPlayer(a).ready == 1;
				_savedPlayers[a].isStart = res.room.GetPlayer(a).start == 1;
			}
			Singleton<PlayerData>.Instance.UpdatePlayerStatus(_savedPlayers);
			updateCounter = res.updateCounter;
		}
	}
	
	/// <summary>
	/// Appends one entry per seat without clearing gameScore, so every score response adds four
	/// more entries.
	/// </summary>
	private void GameScore(RES_GameScore res)
	{
		for(int a = 0; a < GGJConst.ROOM_MAX_PLAYER; a++)
		{
			Singleton<PlayerData>.Instance.gameScore.Add(new GameplayScore(){
				player = a,
				kill = res.GetScore(a).killCount,
				dead = res.GetScore(a).deathCount,
				assist = res.GetScore(a).assistCount
			});
		}
	}
	
	private void LeaveRoom()
	{
		Debug.Log("Leave room.");
		roomId = -1;
		seatId = -1;
	}

	/// <summary>
	/// The first 4 bytes are the header; smaller or null buffers are dropped. Each typed case
	/// checks that the buffer covers the whole struct before reinterpreting it. The leave case
	/// reads no payload, and unknown headers are ignored.
	/// </summary>
	private unsafe void OnReceiveData (int idx, void* buffer, uint buffer_size)
    {
		if (buffer == null || buffer_size < (uint)sizeof(int))
			return;

		GGJ_ResHeader head = (GGJ_ResHeader)(*(int*)buffer);

		switch (head)
		{
		case GGJ_ResHeader.LOGIN_SUCCESS_RES:
			{
				if(loginSuccessCB != null && buffer_size >= (uint)sizeof(RES_Login))
					loginSuccessCB ((*(RES_Login*)buffer));
			}
			break;
		case GGJ_ResHeader.ROOM_JOIN_SUCCESS_RES:
			{
				if(joinRoomSuccessCB != null && buffer_size >= (uint)sizeof(RES_JoinRoom))
					joinRoomSuccessCB ((*(RES_JoinRoom*)buffer));
			}
			break;
		case GGJ_ResHeader.ROOM_LEAVE_SUCCESS_RES:
			{
				if(leaveRoomSuccessCB != null)
					leaveRoomSuccessCB ();
			}
			break;
		case GGJ_ResHeader.ROOM_UPDATE_RES:
			{
				if(updateRoomCB != null && buffer_size >= (uint)sizeof(RES_RoomUpdate))
					updateRoomCB ((*(RES_RoomUpdate*)buffer));
			}
			break;
		case GGJ_ResHeader.GAME_UPDATE_RES:
			{
				if(updateGameCB != null && buffer_size >= (uint)sizeof(RES_GameUpdate))
					updateGameCB ((*(RES_GameUpdate*)buffer));
			}
			break;
		case GGJ_ResHeader.GAME_TIME_RES:
			{
				if(gameTimeCB != null && buffer_size >= (uint)sizeof(RES_GameTime))
					gameTimeCB ((*(RES_GameTime*)buffer));
			}
			break;
		case GGJ_ResHeader.GAME_SCORE_RES:
			{
				if(gameScoreCB != null && buffer_size >= (uint)sizeof(RES_GameScore))
					gameScoreCB ((*(RES_GameScore*)buffer));
			}
			break;
		}
    }

	void OnStatusChange (SCStatus status)
    {
		switch (status)
		{
		case SCStatus.READY:
	
			// Connects to the static server address and port.
			StarManager.Connect (serverIp, serverPort);

			break;
		case SCStatus.CHILD:
			
			Debug.Log("CHILD!!!!!!!");
			
			break;
		}
    }
	
	void OnStarError (SCError error, string msg)
    {
		Debug.Log(msg);

        // The five connection failures fall through to one reset with an empty completion
        // callback; any other error is only logged.
        switch (error)
        {
		case SCError.DISCONNECTED_FROM_SERVER:

		case SCError.CONNECTION_TIMEOUT:

		case SCError.CREATE_CONNECTION_FAIL:

		case SCError.SERVER_FAIL:

		case SCError.NO_INTERNET:
			
				StarManager.ResetClientStatus(delegate() { });

			break;
		}
    }
	
	private unsafe void InitStar()
    {
		StarManager.InitStar(StarClient.StarType.ConnectionType.TCP, new StarClient.StarType.StarClientVersion(1, 8, 0));

		// The handlers are attached after InitStar, so they receive events only from then on.
		StarManager.OnReceiveData += OnReceiveData;
		StarManager.OnStatusChange += OnStatusChange;
		StarManager.OnStarError += OnStarError;
    }
}

public class GGJConst
{
	/// <summary>
	/// Sizes every per-seat loop and array in this class.
	/// </summary>
	public const int 	ROOM_MAX_PLAYER 	= 4;
	public const int 	ROOM_MAX_DATA 		= 20;
}
/// <summary>
/// Two-float vector with implicit conversions both ways, so it can be used wherever a Vector2 is
/// expected and vice versa.
/// </summary>
public struct BO_Vec2
{
	public float x;
	public float y;

	#region Conversion
	public static implicit operator Vector2(BO_Vec2 b)
	{
		return new Vector2(b.x, b.y);
	}
	
	public static implicit operator BO_Vec2(Vector2 b)
	{
		return new BO_Vec2()
		{
			x = b.x,
			y = b.y
		};
	}

	#endregion
}

using UnityEngine;

public partial class CoreNetwork
{
	private unsafe void Send<T>(T request) where T : unmanaged
	{
		StarManager.SendData(&request, sizeof(T));
	}

	private void SendHeader(GGJ_ReqHeader header)
	{
		Send(new REQ_Header() { header = header });
	}

	public void GGJ_LoginRequest()
	{
		SendHeader(GGJ_ReqHeader.LOGIN_REQ);
	}

	public void GGJ_JoinRoomRequest()
	{
		SendHeader(GGJ_ReqHeader.ROOM_JOIN_REQ);
	}

	public void GGJ_ReadyRequest(bool isReady)
	{
		Send(new REQ_Ready() { header = GGJ_ReqHeader.ROOM_READY_REQ, ready = (sbyte)(isReady ? 1 : 0) });
	}

	public void GGJ_StartRequest()
	{
		SendHeader(GGJ_ReqHeader.ROOM_START_REQ);
	}

	public void GGJ_LeaveRoomRequest()
	{
		SendHeader(GGJ_ReqHeader.ROOM_LEAVE_REQ);
	}

	public void GGJ_RoomUpdateRequest(uint counter)
	{
		Send(new REQ_Counter() { header = GGJ_ReqHeader.ROOM_UPDATE_REQ, counter = counter });
	}

	public void GGJ_GameUpdateRequest(uint counter)
	{
		Send(new REQ_Counter() { header = GGJ_ReqHeader.GAME_UPDATE_REQ, counter = counter });
	}

	public void GGJ_GameTimeRequest()
	{
		SendHeader(GGJ_ReqHeader.GAME_TIME_REQ);
	}

	public void GGJ_GameScoreRequest()
	{
		SendHeader(GGJ_ReqHeader.GAME_SCORE_REQ);
	}

	public void GGJ_GameInputRequest(Vector2 position, Vector2 velocity)
	{
		Send(new X_GameInput() { header = GGJ_ReqHeader.GAME_INPUT_REQ, senderSeatId = (sbyte)seatId, position = position, velocity = velocity });
	}

	public void GGJ_GameDeathRequest(sbyte killer, sbyte assister)
	{
		Send(new X_GameDeath() { header = GGJ_ReqHeader.GAME_DEATH_REQ, senderSeatId = (sbyte)seatId, killer = killer, assister = assister });
	}

	public void GGJ_GameSpawnRequest(Vector2 position)
	{
		Send(new X_GameSpawn() { header = GGJ_ReqHeader.GAME_SPAWN_REQ, senderSeatId = (sbyte)seatId, position = position });
	}

	/// <summary>
	/// Hands each entry newer than gameCounter to its listener, skipping this seat's own entries,
	/// which were already applied here when they were sent.
	/// </summary>
	private unsafe void UpdateGame(RES_GameUpdate res)
	{
		for (int i = 0; i < res.count && i < GGJConst.ROOM_MAX_DATA; i++)
		{
			BO_GameData data = res.GetData(i);
			if (data.index <= gameCounter) continue;
			gameCounter = data.index;
			if (data.senderSeatId == seatId) continue;

			switch (data.header)
			{
			case GGJ_ReqHeader.GAME_INPUT_REQ:
				if (onGameInput != null) onGameInput(*(X_GameInput*)&data);
				break;
			case GGJ_ReqHeader.GAME_DEATH_REQ:
				if (onGameDeath != null) onGameDeath(*(X_GameDeath*)&data);
				break;
			case GGJ_ReqHeader.GAME_SPAWN_REQ:
				if (onGameSpawn != null) onGameSpawn(*(X_GameSpawn*)&data);
				break;
			}
		}
	}
}

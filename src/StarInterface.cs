/*
 * Binary layouts and message codes for data sent through the Star client. The fixed-size structs
 * pair their fields with a size constant that must match the byte layout. The request and response
 * header enums are grouped by thousands for login, room and game messages.
 */
using DT.CoreDebug;
using StarClient;
using UnityEngine;
using static StarClient.Star;
using StarClient.StarType;

public unsafe partial struct BO_ROOM
{
    public short roomId;
    public short time;
    fixed sbyte _player[96];
}

public struct BO_Player
{
    public const int size = 24;
    public short playerId;
    public short roomId;
    public sbyte seatId;
    public sbyte ready;
    public sbyte start;
    byte skip3;
    public BO_Vec2 position;
    public BO_Vec2 velocity;
}

public unsafe struct BO_GameData
{
    /// <summary>
    /// 4-byte header enum plus 4-byte index plus four sbytes plus the 16-byte buffer gives 28.
    /// </summary>
    public const int size = 28;
    public GGJ_ReqHeader header;
    public uint index;
    public sbyte senderSeatId;
    sbyte skip1;
    sbyte skip2;
    sbyte skip3;
    fixed byte _data[16];
}

public struct BO_Score
{
    /// <summary>
    /// Four shorts of 2 bytes each give 8.
    /// </summary>
    public const int size = 8;
    public short killCount;
    public short deathCount;
    public short assistCount;
    public short skip1;
}

public enum GGJ_ReqHeader
{
    LOGIN_REQ = 1000,
    ROOM_JOIN_REQ = 2000,
    /// <summary>
    /// Members without a value count up from the previous one, so this is 2001 and GAME_SCORE_REQ
    /// is 3005.
    /// </summary>
    ROOM_READY_REQ,
    ROOM_START_REQ,
    ROOM_LEAVE_REQ,
    ROOM_UPDATE_REQ,
    GAME_INPUT_REQ = 3000,
    GAME_DEATH_REQ,
    GAME_SPAWN_REQ,
    GAME_UPDATE_REQ,
    GAME_TIME_REQ,
    GAME_SCORE_REQ
}

public enum GGJ_ResHeader
{
    LOGIN_SUCCESS_RES = 1200,
    LOGIN_ERROR_RES = 1400,

    ROOM_JOIN_SUCCESS_RES = 2200,
    ROOM_JOIN_FULL_RES,
    ROOM_LEAVE_SUCCESS_RES,
    ROOM_UPDATE_RES,
    ROOM_ERROR_RES = 2400,

    /// <summary>
    /// Starts at 3201, so GAME_TIME_RES is 3202 and GAME_SCORE_RES is 3203.
    /// </summary>
    GAME_UPDATE_RES = 3201,
    GAME_TIME_RES,
    GAME_SCORE_RES
}

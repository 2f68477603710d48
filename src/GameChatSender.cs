/*
 * Delegate types for handling server replies and game events: login, room join and leave, score
 * and time results, plus game input, death and spawn messages.
 */
using DT.CoreDebug;
using UnityEngine;

public delegate void LoginSuccessResponseCallback(RES_Login res);

public delegate void JoinRoomSuccessResponseCallback(RES_JoinRoom res);

public delegate void LeaveRoomSuccessResponseCallback();

public delegate void GameScoreCallback(RES_GameScore res);

public delegate void GameTimeCallback(RES_GameTime res);

public delegate void OnGameInput(X_GameInput input);

public delegate void OnGameDeath(X_GameDeath death);

public delegate void OnGameSpawn(X_GameSpawn spawn);

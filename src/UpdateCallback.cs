/// <summary>
/// 响应 ‘Game’ 事件的处理函数 类型
/// </summary>
/// <param name="res">响应[Game...]事件的结构体</param>
public delegate void UpdateGameResponseCalllback(RES_GameUpdate res);

/// <summary>
/// 响应 ‘Room’ 事件的处理函数 类型
/// </summary>
/// <param name="res">响应[Room...]事件的结构体</param>
public delegate void UpdateRoomResponseCallback(RES_RoomUpdate res);

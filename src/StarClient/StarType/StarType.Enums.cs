namespace StarClient.StarType
{
    /// <summary>
    /// Stored as ushort, so raw values must fit 0..65535.
    /// </summary>
    public enum ConnectionType : ushort
    {
        /// <summary>
        /// 블루투스
        /// </summary>
        BLUETOOTH = 1,
        /// <summary>
        /// 무선 (Wi-fi)
        /// </summary>
        WIRELESS = 2,
        /// <summary>
        /// 랜선
        /// </summary>
        LAN = 3,
        /// <summary>
        /// UDP방식으로 현재 모두 이방식으로 통화
        /// </summary>
        UDP = 4,
        /// <summary>
        /// TCP방식 통화
        /// </summary>
        TCP = 5,
        /// <summary>
        /// 어서나 온방식
        /// </summary>
        AWAYS_ON = 6,
        /// <summary>
        /// Follows AWAYS_ON, so it equals 7; new kinds go above it to keep it last.
        /// </summary>
        SECTION
    }

    /// <summary>
    /// 错误类型 
    /// </summary>
    public enum SCError
    {
        /// <summary>
        /// The high byte groups codes: 0x01 connection and login, 0x02 local network, 0x03 server
        /// capacity. Zero means no error.
        /// </summary>
        NONE                        = 0x0000,
        PROXY_FAIL                  = 0x0101,
        SERVER_FAIL                 = 0x0102,
        NOT_ALLOWED_COUNTYR         = 0x0103,
        VERSION_FAIL                = 0x0104,
        BANED_ACCOUNT               = 0x0105,
        ACC_NOT_FOUND               = 0x0106,
        PWD_INCORRECT               = 0x0107,
        SERVER_MAINTENANCE          = 0x0108,
        DISCONNECTED_FROM_SERVER    = 0x0109,
        ALREADY_LOGIN               = 0x010A,
        CONNECTION_TIMEOUT          = 0x010B,
        CREATE_CONNECTION_FAIL      = 0x010C,
        WAITING_DATA                = 0x010D,
        WRONG_SERVER_VERSION        = 0x010E,
        PACKET_LOST                 = 0x010F,
        WRONG_GAME_VERSION          = 0x0110,

        NO_INTERNET                 = 0x0201,

        SERVER_FULL                 = 0x0301,
        WRONG_SERVER_VERSION_ALWAY  = 0x0302
    }

    /// <summary>
    /// Wi-fi 질 (재연결시 재파악됨)
    /// </summary>
    public enum SCLinkLevel
    {
        /// <summary>
        /// Not read yet; below every level.
        /// </summary>
        NONE = -1,
        /// <summary>
        /// 끊김
        /// </summary>
        BAD = 0,
        /// <summary>
        /// 뚝뚝 끊김
        /// </summary>
        POOR,
        /// <summary>
        /// 보통
        /// </summary>
        NORMAL,
        /// <summary>
        /// 좋음
        /// </summary>
        GOOD,
        /// <summary>
        /// 최고
        /// </summary>
        BEST,
        /// <summary>
        /// Levels run from worst to best, so they can be compared with &lt; and &gt;; MAX is the
        /// level count, 5, not a real level.
        /// </summary>
        MAX
    }

    /// 클라이언트의 상태
    public enum SCStatus
    {
        /// <summary>
        /// 준비상태
        /// </summary>
        READY = 0,
        /// <summary>
        /// 에러
        /// </summary>
        ERROR,
        /// <summary>
        /// 서버나 클라이언트가 사용중
        /// </summary>
        BUSY,
        /// <summary>
        /// 클라이언트로서 연결시도중
        /// </summary>
        PARENT,
        /// <summary>
        /// 서버로서 기다리는중
        /// </summary>
        CHILD,
        /// <summary>
        /// 서버 검색중
        /// </summary>
        SCAN,
        /// <summary>
        /// 연결중
        /// </summary>
        CONNECTING,
        /// <summary>
        /// 연결됨
        /// </summary>
        CONNECTED,
        /// <summary>
        /// 클라이언트로서 연결좀 끊는중
        /// </summary>
        NONE,
        /// <summary>
        /// 总数
        /// </summary>
        MAX,
    }
}

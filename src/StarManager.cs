/*
 * Unity singleton that drives the Star client connection. Awake keeps the first instance across
 * scene loads, and Start launches a coroutine. That coroutine waits for the READY status,
 * resetting it a few times, then calls ReceiveProcess every frame until running is cleared.
 * ResetClientStatus stops that loop, runs a callback, disconnects and starts a new loop. Data,
 * status and error handlers are held in static delegates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DT.CoreDebug;
using StarClient;
using UnityEngine;
using static StarClient.Star;
using StarClient.StarType;

public delegate void OnStatusChangeDelegate(SCStatus changed);

public unsafe delegate void OnReceiveDataDelegate(int idx, void* buffer, uint buffer_size);

public delegate void OnStarErrorDelegate(SCError error, string msg);

public partial class StarManager : MonoBehaviour
{
    public const int STAR_FPS = 5;

    private static StarManager instance;
    private static readonly object instanceLock = new object();

    /// <summary>
    /// Double-checked lock: only the first assigned instance is kept and made persistent. Any later
    /// one is logged and its GameObject destroyed, so a second StarManager removes itself.
    /// </summary>
    private static StarManager _INSTANCE
    {
        get { return instance; }
        set
        {
            if (instance == null)
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = value;
                        instance.name = "StarManager Insatnce";
                        DontDestroyOnLoad(value.gameObject);
                    }
                    else
                    {
                        DTDebug.Log("instance already set");
                        Destroy(value.gameObject);
                    }
                }
            }
            else
            {
                DTDebug.Log("instance already set");
                Destroy(value.gameObject);
            }
        }
    }


    private static SCStatus last_status = SCStatus.NONE;
    private static SCStatus client_status = SCStatus.NONE;


    public static SCStatus ClientStatus
    {
        get { return client_status; }
        private set { client_status = value; }
    }

    private static SCLinkLevel client_link = SCLinkLevel.NONE;

    public static SCLinkLevel ClientLinkLevel
    {
        get { return client_link; }
        private set { client_link = value; }
    }


    private static SCError last_error = SCError.NONE;

    /// <summary>
    /// Static 64 KiB receive buffer (65536 bytes) shared across the whole class.
    /// </summary>
    private static byte[] recv_buffer = new byte[64 * 1024];
    private static uint recv_size = 0;
    private static int total_recv_data = 0;

    /// <summary>
    /// running asks the receive loop to keep going; was_run is true only while the post-READY loop
    /// is active, and WaitReceiveProcessStop polls it.
    /// </summary>
    private static bool running = true;
    private static bool was_run = false;
    private static Coroutine receive_process;

    private static OnReceiveDataDelegate onReceiveData;

    public static OnReceiveDataDelegate OnReceiveData
    {
        get { return onReceiveData; }
        set { onReceiveData = value; }
    }

    private static OnStatusChangeDelegate onStatusChangeCallback;

    public static OnStatusChangeDelegate OnStatusChange
    {
        get { return onStatusChangeCallback; }
        set { onStatusChangeCallback = value; }
    }

    private static OnStarErrorDelegate onStarError;

    public static OnStarErrorDelegate OnStarError
    {
        get { return onStarError; }
        set { onStarError = value; }
    }

    private void Awake()
    {
        // Keeps coroutines ticking while the app is unfocused, so receiving continues in the
        // background.
        Application.runInBackground = true;
        _INSTANCE = this;
    }


    private void Start()
    {
        // Runs after Awake, so this overrides the name set by the _INSTANCE setter.
        name = "StarManager instance";

        receive_process = StartCoroutine(StarReceiveProcess());
    }

    private void OnApplicationQuit()
    {
        running = false;
        DTDebug.Log("Application Quit");
    }

    public static void InitStar(ConnectionType type, StarClientVersion version)
    {
        DTDebug.Log("Init Star!");
        // The CRC table and heap are set up before Init, and the client version is applied after.
        Star.InitCRCTable();
        Star.InitHeap();
        Star.Init(type);

        Star.SetClientVersion(version.major, version.minor, version.revision);
        DTDebug.Log("Inited Star!");
    }


    public static void Connect(string ip, ushort port)
    {
        Star.Connect(Star.IPTON(ip), port);
    }


    /// <summary>
    /// waiting while receive process
    /// </summary>
    /// <param name="finish_stop"></param>
    public static void ResetClientStatus(Action finish_stop)
    {
        // Relies on instance being set by Awake; a null instance throws NullReferenceException
        // here.
        instance.StartCoroutine(WaitReceiveProcessStop(finish_stop));
    }

    static IEnumerator WaitReceiveProcessStop(Action finish_stop)
    {
        // Clearing running ends the loop on its next frame; waiting on was_run ensures the last
        // ReceiveProcess call has returned before Disconnect.
        running = false;
        while (was_run)
            yield return null;
        // A process still waiting for READY never set was_run, so it is stopped here.
        instance.StopCoroutine(receive_process);
        if (finish_stop != null)
            finish_stop();
        Star.Disconnect();
        // The new coroutine resets status and waits for READY again.
        receive_process = instance.StartCoroutine(StarReceiveProcess());
    }


    /// <summary>
    /// start receive process 
    /// </summary>
    static IEnumerator StarReceiveProcess()
    {
        // Every run resets status, error and flags, so a restart begins from NONE.
        client_status = SCStatus.NONE;
        last_error = SCError.NONE;
        last_status = SCStatus.NONE;

        running = true;
        was_run = false;


        float interval = 3f;
        // next starts one interval in the past, so ResetStatus fires on the first frame. Resets
        // happen at about 0, 3, 6 and 9 seconds (count 0 to 3). At about 12 seconds count is 4, so
        // the coroutine ends without reaching READY and was_run stays false.
        float next = Time.realtimeSinceStartup - interval;

        print("WAITTING FOR STATUS 'READY'");
        int count = 0;
        ClientStatus = Star.GetStatus;
        while (ClientStatus != SCStatus.READY)
        {
            if (Time.realtimeSinceStartup > next)
            {
                if (count > 3)
                {
                    DTDebug.Log("RESET STATUS ERROR" );
                    yield break;
                }

                Star.ResetStatus();
                next = Time.realtimeSinceStartup + interval;
                count++;
            }

            yield return null;
            ClientStatus = Star.GetStatus;
        }

        print("OK STATUS IS 'READY'");

        // An interval of 0 calls ReceiveProcess every frame; next is set 1 second back so the
        // first call happens immediately.
        interval = 0f;
        next = Time.realtimeSinceStartup - 1f;
        was_run = true;
        while (running)
        {
            if (Time.realtimeSinceStartup > next)
            {
                ReceiveProcess();
                next = Time.realtimeSinceStartup + interval;
            }

            yield return null;
        }

        print("End Star Receive Process");
        // Clearing this releases WaitReceiveProcessStop.
        was_run = false;
    }

    public static bool IsStatus(SCStatus status)
    {
        return ClientStatus == status;
    }

    public static unsafe bool SendData(void* buffer, int size)
    {
        // Forwards to the Star client and returns its result unchanged.
        return Star.SendData(buffer, size);
    }
}

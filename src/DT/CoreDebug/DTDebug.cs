using UnityEngine;

namespace DT.CoreDebug
{
    public static class DTDebug
    {
        public static void Log(object message)
        {
            Debug.Log(message);
        }
    }
}

using StarClient;
using StarClient.StarType;

public partial class StarManager
{
    /// <summary>
    /// One poll of the library: a status change, a new error, then every received message.
    /// </summary>
    static unsafe void ReceiveProcess()
    {
        ClientStatus = Star.GetStatus;
        if (ClientStatus != last_status)
        {
            last_status = ClientStatus;
            if (onStatusChangeCallback != null)
                onStatusChangeCallback(ClientStatus);
        }

        SCError error = Star.HaveError ? Star.GetError : SCError.NONE;
        if (error != last_error)
        {
            last_error = error;
            if (error != SCError.NONE && onStarError != null)
                onStarError(error, Star.GetErrorString);
        }

        if (!Star.HaveData)
            return;

        Star.StartGetData();
        int count = Star.GetDataCount;
        fixed (byte* buffer = recv_buffer)
        {
            for (int i = 0; i < count; i++)
            {
                recv_size = (uint)recv_buffer.Length;
                Star.GetData(i, buffer, ref recv_size);
                total_recv_data++;
                if (onReceiveData != null)
                    onReceiveData(i, buffer, recv_size);
            }
        }
        Star.EndGetData();
    }
}

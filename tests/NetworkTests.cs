/*
 * Stops the GameServer under a connected client, checks that StarManager.OnStarError reports both
 * the dropped connection and the refused reconnection, then starts a new server on the same port
 * and expects the client to reconnect and log in through it.
 */
using System.Collections.Generic;
using StarClient.StarType;
using Xunit;

public class NetworkTests
{
    [Fact]
    public void ADroppedThenRefusedConnectionIsReportedAndConnectedAgain()
    {
        using (World world = new World())
        {
            List<string> errors = new List<string>();
            world.Step();
            world.Until(() => StarManager.IsStatus(SCStatus.CONNECTED), "connected");
            StarManager.OnStarError += (error, message) => errors.Add(error + ": " + message);
            int port = world.Server.Port;
            world.Server.Stop();
            // The prefix is 26 characters, so a longer entry carries a non-empty message; the
            // refusal comes next, when connecting to the stopped port fails.
            world.Until(() => errors.Exists(e => e.StartsWith("DISCONNECTED_FROM_SERVER: ") && e.Length > 26), "the drop reported");
            world.Until(() => errors.Exists(e => e.StartsWith("CREATE_CONNECTION_FAIL: ")), "the refusal reported");
            Assert.False(StarManager.IsStatus(SCStatus.CONNECTED));

            GameServer again = new GameServer(port);
            again.Start();
            try
            {
                world.Until(() => StarManager.IsStatus(SCStatus.CONNECTED), "connected again");
                world.Press("Start");
                world.Until(() => world.Shows("\"Finding play room...\""), "a login over the new connection");
            }
            finally
            {
                again.Stop();
            }
        }
    }
}

using System;
using Game.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each job run from the example's scenes as a player would run it; the other seats are peers.
/// </summary>
public class JobTests
{
    [Fact]
    public void IntroShowsLogoAndTextThenStartMenuWithTitleMusic()
    {
        using (World world = new World())
        {
            world.Until(() => world.Shows("LogoImage: logoImage alpha 1.00"), "the logo shown");
            world.Until(() => world.Shows("LogoText: logoText alpha 1.00"), "the text shown");
            world.Until(() => world.Shows("StartMenu/Root/Start:"), "the start menu");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Contains("playing Title", Program.Screen());
        }
    }

    [Fact]
    public void StartConnectsFindsARoomAndShowsTheFourSeats()
    {
        using (World world = new World())
        {
            world.Until(() => Program.Press("Start"), "the Start button");
            world.Step();
            Assert.False(world.Shows("ServerModal"), "a press while the menu animates is ignored");

            world.Press("Start");
            Assert.True(world.Shows("ServerModal/Root/Status: \"Connecting to server...\""));
            world.Until(() => world.Shows("\"Finding play room...\""), "finding a room");
            world.FillRoom();
            world.Until(() => !UserInterfaceManager.IsAnimating, "the lobby settled");
            string screen = Program.Screen();
            string[] colours = { "#FF5050", "#3366FF", "#33CC33", "#FFCC00" };
            string[] characters = { "Warrior", "Archer", "Magician", "Rogue" };
            for (int i = 0; i < 4; i++)
            {
                string seat = "Lobby/Center/Seat" + (i + 1);
                Assert.Contains(seat + "/Background: sprite  " + colours[i], screen);
                Assert.Contains(seat + "/Name: \"Player" + (i + 1) + "\"", screen);
                Assert.Contains(seat + "/Portrait: sprite " + characters[i], screen);
                Assert.Contains(seat + "/Panel: sprite " + (i == 0 ? "panel_beigeLight" : "panel_blue"), screen);
            }
            Assert.DoesNotContain("ReadyMarker", screen);
            Assert.DoesNotContain("ServerModal", screen);
        }
    }

    [Fact]
    public void ReadyShowsOnEveryClientAndCloseEmptiesTheSeat()
    {
        using (World world = new World())
        {
            world.ToLobby();
            Peer other = world.Peers[0];
            world.Press("Ready");
            world.Until(() => world.Shows("Seat1/ReadyMarker") && world.Shows("Confirm/Cancel"), "own seat ready");
            other.Send(new REQ_Counter() { header = GGJ_ReqHeader.ROOM_UPDATE_REQ });
            world.Until(() => other.Last(GGJ_ResHeader.ROOM_UPDATE_RES, out RES_RoomUpdate room) && room.room.GetPlayer(0).ready == 1, "the others see it");

            world.Press("Cancel");
            world.Until(() => !world.Shows("Seat1/ReadyMarker") && world.Shows("Confirm/Ready"), "own seat not ready");

            world.Press("Close");
            world.Until(() => world.Shows("StartMenu/Root/Start:") && !world.Shows("Lobby/Center"), "back at the start menu");
            other.Send(new REQ_Counter() { header = GGJ_ReqHeader.ROOM_UPDATE_REQ });
            world.Until(() => other.Last(GGJ_ResHeader.ROOM_UPDATE_RES, out RES_RoomUpdate room) && room.room.GetPlayer(0).playerId == -1, "the seat empty for the others");
        }
    }
}

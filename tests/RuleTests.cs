/*
 * Checks rules that need no match: the fixed-size string types, the nesting count of UI
 * animations, and which entries of a GAME_UPDATE_RES CoreNetwork hands on, fed here straight into
 * StarManager.OnReceiveData.
 */
using System.Collections.Generic;
using System.Reflection;
using Game.UI;
using StarClient.StarType;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void FixedSizeTextIsZeroPaddedAndCutAtTheSizeWithoutSplittingACharacter()
    {
        SCString32 name = "Player1";
        Assert.Equal("Player1", name.str);
        // Each 'é' takes two bytes in UTF-8, so 32 bytes hold exactly 16 of the 20, and the cut
        // falls between characters.
        SCString32 accented = new string('é', 20);
        Assert.Equal(new string('é', 16), accented.str);
        SCString64 shorter = "abcdef";
        // After a shorter text is assigned nothing of "cdef" remains, because the rest is
        // zero-padded.
        shorter.str = "ab";
        Assert.Equal("ab", (string)shorter);
    }

    [Fact]
    public void OverlappingAnimationsBlockInputUntilTheLastOneStops()
    {
        using (World world = new World())
        {
            // Two starts need two stops before IsAnimating turns false.
            UserInterfaceManager.StartAnimate();
            UserInterfaceManager.StartAnimate();
            UserInterfaceManager.StopAnimate();
            Assert.True(UserInterfaceManager.IsAnimating);
            UserInterfaceManager.StopAnimate();
            Assert.False(UserInterfaceManager.IsAnimating);
        }
    }

    [Fact]
    public unsafe void GameUpdatesHandOnEachNewEntryOfTheOtherSeatsOnce()
    {
        using (World world = new World())
        {
            world.Until(() => Singleton<CoreNetwork>.Instance.updateGameCB != null, "the network started");
            CoreNetwork core = Singleton<CoreNetwork>.Instance;
            // Own seat is forced to 1, so entry index 8, sent from seat 1, is own and is never
            // handed on.
            typeof(CoreNetwork).GetField("seatId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(core, (short)1);
            List<string> seen = new List<string>();
            core.onGameInput += e => seen.Add("input " + e.senderSeatId);
            core.onGameDeath += e => seen.Add("death " + e.senderSeatId + " by " + e.killer);
            core.onGameSpawn += e => seen.Add("spawn " + e.senderSeatId);

            RES_GameUpdate update = new RES_GameUpdate() { header = GGJ_ResHeader.GAME_UPDATE_RES, count = 4 };
            X_GameInput* entries = (X_GameInput*)(&update.count + 1);
            entries[0] = new X_GameInput() { header = GGJ_ReqHeader.GAME_INPUT_REQ, index = 7, senderSeatId = 0 };
            entries[1] = new X_GameInput() { header = GGJ_ReqHeader.GAME_INPUT_REQ, index = 8, senderSeatId = 1 };
            X_GameDeath death = new X_GameDeath() { header = GGJ_ReqHeader.GAME_DEATH_REQ, index = 9, senderSeatId = 2, killer = 0 };
            // The death is copied into a slot the size of X_GameInput, because the entries are
            // read with that stride.
            entries[2] = *(X_GameInput*)&death;
            entries[3] = new X_GameInput() { header = GGJ_ReqHeader.GAME_SPAWN_REQ, index = 10, senderSeatId = 2 };
            // The first update hands on indexes 7, 9 and 10 by kind; the second resends 7 and 8
            // and adds nothing, since both were already seen.
            StarManager.OnReceiveData(0, &update, (uint)sizeof(RES_GameUpdate));
            update.count = 2;
            StarManager.OnReceiveData(0, &update, (uint)sizeof(RES_GameUpdate));
            Assert.Equal(new[] { "input 0", "death 2 by 0", "spawn 2" }, seen);
        }
    }
}

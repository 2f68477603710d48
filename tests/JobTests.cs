/*
 * Drives the example the way a player would: each test builds a World, disposes it at the end, and
 * moves it on with Press, Step, Until and the mouse. Checks read lines of the Program.Screen()
 * text dump, or private fields read through World.Get. The other three seats are Peer objects that
 * send raw requests to the GameServer stub and read the entries it relays, so every seat number
 * below follows the stub's join order. ToLobby and ToMatch bring a test to the lobby or into a
 * running match first.
 */
using System;
using Game.UI;
using UnityEngine;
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
            // The logo and then its text must each reach full alpha before the start menu appears
            // with the title music.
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
            // Until retries the press until the Start button exists; the single Step after it
            // still falls inside the menu animation, so that first press must open no ServerModal.
            world.Until(() => Program.Press("Start"), "the Start button");
            world.Step();
            Assert.False(world.Shows("ServerModal"), "a press while the menu animates is ignored");

            // A press once the menu has settled opens the modal at once with the connecting text,
            // and the login then moves it on to finding a room.
            world.Press("Start");
            Assert.True(world.Shows("ServerModal/Root/Status: \"Connecting to server...\""));
            world.Until(() => world.Shows("\"Finding play room...\""), "finding a room");
            // Own seat is Seat1, the only one with the beige panel; the three peers fill the rest
            // in join order with the blue panel, each seat keeping its fixed colour and character.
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
            // Nobody is ready yet, so no marker shows, and the modal is gone once the room is
            // found.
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
            // The peer asks for a room update; the stub copies the seats into its reply, and seat
            // 0's ready byte reads 1 because a non-zero ready was stored as 1.
            other.Send(new REQ_Counter() { header = GGJ_ReqHeader.ROOM_UPDATE_REQ });
            world.Until(() => other.Last(GGJ_ResHeader.ROOM_UPDATE_RES, out RES_RoomUpdate room) && room.room.GetPlayer(0).ready == 1, "the others see it");

            world.Press("Cancel");
            world.Until(() => !world.Shows("Seat1/ReadyMarker") && world.Shows("Confirm/Ready"), "own seat not ready");

            // Close leaves the room: the stub writes Room.Empty, whose playerId is -1, into seat
            // 0, and the room is not reset because the peers still sit in it.
            world.Press("Close");
            world.Until(() => world.Shows("StartMenu/Root/Start:") && !world.Shows("Lobby/Center"), "back at the start menu");
            other.Send(new REQ_Counter() { header = GGJ_ReqHeader.ROOM_UPDATE_REQ });
            world.Until(() => other.Last(GGJ_ResHeader.ROOM_UPDATE_RES, out RES_RoomUpdate room) && room.room.GetPlayer(0).playerId == -1, "the seat empty for the others");
        }
    }

    [Fact]
    public void AllReadyLoadsTheMatchWithMapCharactersMusicAndBanners()
    {
        using (World world = new World())
        {
            world.ToLobby();
            // The three peers are ready first, so own Ready completes the four and the battle
            // scene, build index 2, loads with each seat at its start corner.
            foreach (Peer peer in world.Peers)
                peer.Send(new REQ_Ready() { header = GGJ_ReqHeader.ROOM_READY_REQ, ready = 1 });
            world.Press("Ready");
            world.Until(() => world.Shows("PhaseTrigger/Root/Ready:"), "the Ready banner");
            string screen = Program.Screen();
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            Assert.Contains("playing Battle", screen);
            Assert.Contains("Map/Stage1: sprite map", screen);
            Assert.Contains("Map/Stage1/Wall: sprite wall", screen);
            Assert.Contains("Map/Blackhole/Sprite: sprite blackhole", screen);
            string[] starts = { "(-5.00, -3.00, 0.00)", "(5.00, -3.00, 0.00)", "(-5.00, 3.00, 0.00)", "(5.00, 3.00, 0.00)" };
            for (int seat = 0; seat < 4; seat++)
                Assert.Contains("seat " + seat + " at " + starts[seat] + " shown", screen);

            world.Until(() => world.Shows("PhaseTrigger/Root/Fight:"), "the Fight banner");
            world.Until(() => !world.Shows("PhaseTrigger/Root"), "the banner over");
            // Thirty steps after the Fight banner control is still off; the stub starts the room
            // clock only when all four seats have sent ROOM_START_REQ, and the peers have not yet.
            world.Step(30);
            Assert.False(world.Own.control.isEnable, "no control before every seat has started");
            foreach (Peer peer in world.Peers)
                peer.Send(GGJ_ReqHeader.ROOM_START_REQ);
            world.Until(() => world.Own.control.isEnable, "control");
            // The clock has only just started, so the timer shows the full 01:35, that is 95
            // seconds.
            Assert.Contains("InGame/Root/Timer: \"01:35\"", Program.Screen());
        }
    }

    [Fact]
    public void ADragAimsFlingsAndCoolsDownAndAnotherSeatMovesByItsInput()
    {
        using (World world = new World())
        {
            world.ToMatch();
            CharacterControlClient own = world.Own;
            Transform camera = World.Find<TraceCamera>().transform;
            Vector3 start = own.transform.position;
            // A press at (640, 360) dragged 200 pixels left shows a green arrow; the release
            // flings the character right, opposite the drag, with a velocity x from 1 to 20, and
            // empties the cooldown fill.
            Input.SetMouse(true, new Vector3(640, 360, 0));
            world.Step(2);
            Input.SetMouse(true, new Vector3(440, 360, 0));
            world.Step(2);
            Assert.Contains("PlayerClient/Arrow: sprite  #00FF00", Program.Screen());
            Input.SetMouse(false, new Vector3(440, 360, 0));
            world.Step(2);
            Assert.DoesNotContain("PlayerClient/Arrow", Program.Screen());
            Assert.InRange(own.rigid.velocity.x, 1f, 20f);
            Assert.Contains("PlayerClient/Cooldown: fill 0.0", Program.Screen());

            // A press with no drag right after the fling shows a red arrow; 60 steps later the
            // cooldown is full again, the character is more than 1 unit right of where it began
            // and the camera has moved after it.
            Input.SetMouse(true, new Vector3(640, 360, 0));
            world.Step(2);
            Assert.Contains("PlayerClient/Arrow: sprite  #FF0000", Program.Screen());
            Input.SetMouse(false, new Vector3(640, 360, 0));
            float cameraBefore = camera.position.x;
            world.Step(60);
            Assert.Contains("PlayerClient/Cooldown: fill 1.00", Program.Screen());
            Assert.True(own.transform.position.x > start.x + 1, "the character flung");
            Assert.True(camera.position.x > cameraBefore, "the camera follows");

            // The stub stamps each entry with the sender's seat, so the peer sees own fling as
            // seat 0; Peers[0] sits in seat 1, so its input moves Seat(1) here to y 2 and carries
            // it past x 2.1 with its velocity of 3.
            world.Until(() => world.Sees<X_GameInput>(world.Peers[0], GGJ_ReqHeader.GAME_INPUT_REQ, e => e.senderSeatId == 0 && e.velocity.x > 1), "the others get the fling");
            world.Peers[0].Send(new X_GameInput() { header = GGJ_ReqHeader.GAME_INPUT_REQ, position = new Vector2(2, 2), velocity = new Vector2(3, 0) });
            world.Until(() => world.Seat(1).transform.position.y == 2f && world.Seat(1).transform.position.x > 2.1f, "seat 2 moves here");
        }
    }

    [Fact]
    public void TouchingOtherSeatsShakesHitsAndCreditsKillerThenAssistAndAWallSounds()
    {
        using (World world = new World())
        {
            world.ToMatch();
            CharacterControlClient own = world.Own;
            Vector2 at = own.transform.position;
            // Seats 1 and 2 stand 1.2 units either side of own character; the leftward drag flings
            // it right into seat 1, which is credited as killer, and seat 2 is credited as assist
            // afterwards without replacing the killer.
            world.Place(1, at + new Vector2(1.2f, 0));
            world.Place(2, at - new Vector2(1.2f, 0));
            world.Drag(640, 360, 440, 360);
            world.Until(() => world.Shows("Hit: sprite hit"), "the hit effect");
            Assert.True((float)World.Get(World.Find<TraceCamera>(), "shake") > 0, "the camera shakes");
            Assert.Contains("playing PlayerHit", Program.Screen());
            Assert.Equal(1, ((PlayerStatus)World.Get(own, "playerKiller")).player);
            world.Until(() => ((PlayerStatus)World.Get(own, "playerAssist")).player == 2, "the assist credited");
            Assert.Equal(1, ((PlayerStatus)World.Get(own, "playerKiller")).player);

            // After the cooldown own character stands still at y -4.2, and the drag 200 pixels up
            // flings it down, opposite the drag as before, so the contact is with the wall rather
            // than with a seat.
            world.Step(60);
            own.rigid.velocity = Vector2.zero;
            own.transform.position = new Vector3(0, -4.2f, 0);
            world.Drag(640, 360, 640, 560);
            world.Until(() => world.Shows("playing WallHit"), "the wall sound");
        }
    }

    [Fact]
    public void AHitBeforeTheFirstFlingCreditsThatSeatAsKiller()
    {
        using (World world = new World())
        {
            world.ToMatch();
            CharacterControlClient own = world.Own;
            // Peers[2] is seat 3; it arrives 1.2 units above own character moving down before own
            // has flung at all, and that contact alone credits it as killer with no assist.
            world.Peers[2].Send(new X_GameInput() { header = GGJ_ReqHeader.GAME_INPUT_REQ, position = (Vector2)own.transform.position + new Vector2(0, 1.2f), velocity = new Vector2(0, -3) });
            world.Until(() => world.Shows("Hit: sprite hit"), "a hit before the first fling");
            Assert.Equal(3, ((PlayerStatus)World.Get(own, "playerKiller")).player);
            Assert.Equal(-1, ((PlayerStatus)World.Get(own, "playerAssist")).player);
        }
    }

    [Fact]
    public void TheBlackHoleKillsShowsThePopupEverywhereAndAClickRespawnsAfterFiveSeconds()
    {
        using (World world = new World())
        {
            world.ToMatch();
            CharacterControlClient own = world.Own;
            // Own character stands at x -2.2 with seat 1 at -3.4 to its left; the rightward drag
            // flings it left into seat 1, and it then dies in the black hole.
            own.transform.position = new Vector3(-2.2f, 0, 0);
            world.Place(1, new Vector2(-3.4f, 0));
            world.Drag(640, 360, 840, 360);
            world.Until(() => own.isDead, "dead in the black hole");
            float died = Time.time;
            world.Until(() => world.Shows("Popup1/Root/Karma"), "the kill pop-up");
            string screen = Program.Screen();
            // The pop-up shows seat 1 as killer (Archer on blue) and seat 0 as the one who died
            // (Warrior), with no assist row because no assist was credited.
            Assert.Contains("Popup1/Root/Killer/Character: sprite Archer", screen);
            Assert.Contains("Popup1/Root/Killer/Background: sprite  #3366FF", screen);
            Assert.Contains("Popup1/Root/Karma/Character: sprite Warrior", screen);
            Assert.DoesNotContain("Popup1/Root/Assist", screen);
            Assert.Contains("Flash: sprite flash", screen);
            Assert.Contains("playing Dead", screen);
            Assert.Contains("seat 0 at (", screen);
            Assert.False(own.characterGroup.activeSelf);
            world.Until(() => world.Sees<X_GameDeath>(world.Peers[1], GGJ_ReqHeader.GAME_DEATH_REQ, e => e.senderSeatId == 0 && e.killer == 1 && e.assister == -1), "the others get the death");

            // Peers[1] is seat 2, so its death entry hides seat 2 here and puts the Magician in
            // the pop-up.
            world.Peers[1].Send(new X_GameDeath() { header = GGJ_ReqHeader.GAME_DEATH_REQ, killer = 0, assister = -1 });
            world.Until(() => world.Shows("Karma/Character: sprite Magician"), "another seat's death here");
            Assert.False(world.Seat(2).characterGroup.activeSelf);

            // A click 4.9 seconds after the death still leaves own character dead; from 5.1
            // seconds a press respawns it at one of the StageMap start positions and sends a spawn
            // entry.
            world.Until(() => Time.time > died + 4.9f, "almost 5 s");
            world.Click();
            Assert.True(own.isDead, "no respawn before 5 s");
            world.Until(() => Time.time > died + 5.1f, "5 s");
            // The button stays held, so no release clears the credits of the life before.
            Input.SetMouse(true, Vector3.zero);
            world.Step(2);
            Assert.False(own.isDead);
            Assert.True(own.characterGroup.activeSelf);
            Transform[] starts = World.Find<StageMap>().StartPosition.ToArray();
            Assert.Contains(own.transform.position, Array.ConvertAll(starts, t => t.position));
            Assert.Contains("playing Spawn", Program.Screen());
            world.Until(() => world.Sees<X_GameSpawn>(world.Peers[1], GGJ_ReqHeader.GAME_SPAWN_REQ, e => e.senderSeatId == 0), "the others get the spawn");
            // Dying again at the origin before any release must send killer and assister -1, so
            // the respawn itself dropped the earlier credits.
            own.transform.position = Vector3.zero;
            world.Until(() => own.isDead, "dead again before a release");
            world.Until(() => world.Sees<X_GameDeath>(world.Peers[1], GGJ_ReqHeader.GAME_DEATH_REQ, e => e.senderSeatId == 0 && e.killer == -1 && e.assister == -1), "no credit from the life before");
            Input.SetMouse(false, Vector3.zero);

            // A spawn entry from seat 2 shows its character again at exactly (5, 3).
            world.Peers[1].Send(new X_GameSpawn() { header = GGJ_ReqHeader.GAME_SPAWN_REQ, position = new Vector2(5, 3) });
            world.Until(() => world.Seat(2).characterGroup.activeSelf, "another seat's spawn here");
            Assert.Equal(new Vector3(5, 3, 0), world.Seat(2).transform.position);
        }
    }

    [Fact]
    public void TheServerClockEndsTheMatchWithThisMatchsScores()
    {
        using (World world = new World())
        {
            world.ToMatch();
            // Peers[0] is seat 1, so the stub counts a death for seat 1, a kill for seat 0 and an
            // assist for seat 2; each row's Score below is twice Kill plus Assist minus Dead,
            // giving 2, -1, 1 and 0.
            world.Peers[0].Send(new X_GameDeath() { header = GGJ_ReqHeader.GAME_DEATH_REQ, killer = 0, assister = 2 });
            // MoveClock(90) moves the start 90 s back and leaves 5 of the 95 s, so the timer reads
            // 00:0x; 5 more reach 00:00, and one more passes the end, which brings Time Up.
            world.Server.MoveClock(90);
            world.Until(() => world.Shows("Timer: \"00:0"), "a few seconds left");
            world.Server.MoveClock(5);
            world.Until(() => world.Shows("Timer: \"00:00\""), "no time left");
            world.Server.MoveClock(1);
            world.Until(() => world.Shows("PhaseTrigger/Root/TimeUp: \"Time Up\""), "Time Up");
            Assert.False(world.Own.control.isEnable);
            string[][] rows = { new[] { "1", "0", "0", "2" }, new[] { "0", "1", "0", "-1" }, new[] { "0", "0", "1", "1" }, new[] { "0", "0", "0", "0" } };
            Results(world, rows);

            // Own Continue and the peers' leave requests empty the room, and the last Leave resets
            // it, clearing scores and clock; the next match reuses that room with new peers, and
            // 96 s at once end it with every row zero.
            foreach (Peer peer in world.Peers)
                peer.Send(GGJ_ReqHeader.ROOM_LEAVE_REQ);
            world.Until(() => world.Shows("StartMenu/Root/Start:"), "back at the start menu");
            world.Peers.Clear();
            world.ToMatch();
            world.Server.MoveClock(96);
            Results(world, new[] { rows[3], rows[3], rows[3], rows[3] });
        }
    }

    /// <summary>
    /// The result screen once its rows are revealed; Continue then leads back to the start menu.
    /// </summary>
    static void Results(World world, string[][] rows)
    {
        // The wait ends only on Row4's Score and only once no animation is running, so every row
        // is already revealed.
        world.Until(() => world.Shows("Result/Root/Row4/Score:") && !UserInterfaceManager.IsAnimating, "the result");
        string screen = Program.Screen();
        string[] stats = { "Kill", "Dead", "Assist", "Score" };
        for (int i = 0; i < 4; i++)
            for (int s = 0; s < 4; s++)
                Assert.Contains("Result/Root/Row" + (i + 1) + "/" + stats[s] + ": \"" + rows[i][s] + "\"", screen);
        world.Press("Continue");
    }

    [Fact]
    public void MenuSoundsAndTheMusicFadesPausesAndPlaysAgain()
    {
        using (World world = new World())
        {
            world.ToMatch();
            // Pressing Menu must play the button sound.
            world.Press("Menu");
            Assert.Contains("playing Button", Program.Screen());
            SoundManager sound = Singleton<SoundManager>.Instance;
            // After 30 steps a 1 s pause fade stands at half volume, and after 65 steps the music
            // has stopped; UnpauseBGM restores full volume at once, and a 0 s fade pauses
            // immediately.
            sound.PauseBGM(1f);
            world.Step(30);
            Assert.Contains("BGM: playing Battle volume 0.5", Program.Screen());
            world.Step(35);
            Assert.DoesNotContain("playing Battle", Program.Screen());
            sound.UnpauseBGM();
            Assert.Contains("BGM: playing Battle volume 1.00", Program.Screen());
            sound.PauseBGM(0f);
            Assert.DoesNotContain("playing Battle", Program.Screen());
        }
    }
}

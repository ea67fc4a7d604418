/*
 * Tests multiplayer races in which the test plays the second device itself over a loopback TCP
 * port, trading semicolon-separated text lines with the game. Each test launches the game and
 * moves Room.port to the next value of a shared counter. The game then either hosts and the test's
 * Peer connects to it, or the test listens and the game joins. Peer's reader thread queues
 * incoming lines, and Until runs game frames while it drains that queue, so the game's replies
 * appear only as frames advance. Tests check GameController state, PlayerPrefs, UI text and the
 * console output that Play captures.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PlayPhone.MultiNet;
using UnityEngine;
using Xunit;
using static Play;
using Status = GameController.GameStatus;

// The other device, played by the test over the loopback port with the stand-in's line protocol.
class Peer : IDisposable
{
	readonly TcpClient client;
	readonly StreamWriter writer;
	/// <summary>
	/// Filled by the reader thread and drained by Until on the test thread; BlockingCollection is
	/// thread-safe, so neither side needs a lock.
	/// </summary>
	readonly BlockingCollection<string> lines = new BlockingCollection<string>();

	public Peer(TcpClient client, string name)
	{
		this.client = client;
		var stream = client.GetStream();
		// AutoFlush puts each WriteLine on the socket at once; without it, lines would sit in the
		// buffer while the test waits for the game's answer.
		writer = new StreamWriter(stream) { AutoFlush = true };
		// The opening line carries a number and a display name. The results screen later shows the
		// name's first word, "Tess".
		writer.WriteLine("424242;" + name);
		var reader = new StreamReader(stream);
		new Thread(() =>
		{
			// Reads until the stream ends; an exception from a closed socket simply ends the
			// thread, which is a background thread so it does not keep the test process alive.
			try { for (string l; (l = reader.ReadLine()) != null;) lines.Add(l); }
			catch (Exception) { }
		}) { IsBackground = true }.Start();
	}

	public static Peer Join(int port) { var c = new TcpClient(); c.Connect(IPAddress.Loopback, port); return new Peer(c, "Tess Tester"); }

	public void Send(params string[] messages) { foreach (string m in messages) writer.WriteLine(m); }

	// Runs frames until the host has sent a line starting with `prefix`; returns the lines up to it.
	public List<string> Until(string prefix)
	{
		var seen = new List<string>();
		// Up to 3000 rounds of one frame plus a 1 ms sleep, then throws with every line seen, so a
		// missing message fails with context instead of hanging.
		for (int i = 0; i < 3000; i++)
		{
			// All lines already queued are taken before the next frame runs; lines after the
			// matching one stay queued for the next call.
			while (lines.TryTake(out string l))
			{
				seen.Add(l);
				if (l.StartsWith(prefix)) return seen;
			}
			Game.Frame();
			Thread.Sleep(1);
		}
		throw new Exception("no " + prefix + " in " + string.Join(" | ", seen));
	}

	public void Dispose() { client.Close(); }
}

public class MultiplayerTests
{
	/// <summary>
	/// A random base between 41000 and 45999 makes a clash with a port held by an earlier run less
	/// likely; each launch takes the next number.
	/// </summary>
	static int port = 41000 + new System.Random().Next(5000);

	// The host asks for a room first and waits in it; the test's peer joins it.
	static Peer HostWaitsAndPeerJoins()
	{
		Launch();
		// Set before the Multiplayer tap so the room the game opens listens on this port.
		Room.port = ++port;
		Do("tap PlayButton", "tap MultiplayerButton");
		Peer peer = Peer.Join(port);
		// Every string starts with the empty prefix, so this returns at the first line the host
		// sends, proving the connection is up.
		peer.Until("");
		return peer;
	}

	static void WaitFor(Func<bool> done)
	{
		// At most 30 * 120 = 3600 frames; Sleep(0) gives the reader thread a chance to run, and
		// the final assert turns a timeout into a failure.
		for (int i = 0; i < 30 * 120 && !done(); i++) { Game.Frame(); Thread.Sleep(0); }
		Assert.True(done());
	}

	static void PeerRaces(Peer peer)
	{
		List<string> sent = peer.Until("groundSent");
		// The host sends one ground line per ground of difficulty 1 before groundSent.
		Assert.Equal(PetDashDifficulty.getDifficulty(1).numGrounds, sent.FindAll(l => l.StartsWith("ground;")).Count);
		// The peer's pet is skin nyan with speed multiplier 1.1; the race starts only after
		// groundReceived acknowledges the track.
		peer.Send("newRabbit;nyan;1.1;0;0", "groundReceived");
		WaitFor(() => GameController.Status == Status.RACING);
	}

	[Fact]
	public void PlayNowRacesTheOtherDevice()
	{
		using Peer peer = HostWaitsAndPeerJoins();
		// German culture writes decimals with a comma. Parsing "1.1" must therefore still yield
		// 1.1f, and the game's own gameFinished time must keep a dot.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		// [^1] is the last line collected, which is the newRabbit line that ended the wait.
		Assert.StartsWith("newRabbit;jelly;", peer.Until("newRabbit")[^1]);
		Assert.True(GameController.isServer);
		PeerRaces(peer);
		SimplePet remote = GameObject.Find("RemotePlayer").GetComponent<SimplePet>();
		Assert.Equal("nyan", remote.SkinId);
		Assert.Equal(1.1f, remote.speedMultiplier);
		// From step 0, up, up and down leave the remote pet at 1 + 1 - 1 = 1.
		peer.Send("up", "up", "dw");
		Game.Wait(0.2f);
		Assert.Equal(1, Field<int>(remote, "speedStepIndex"));
		Ground ground = null;
		// The assignment inside the lambda keeps the ground that met the condition.
		WaitFor(() => (ground = GameController.RaceTrack.CurrentGround).MoveGestures.Count > 0);
		Do(Gesture(ground.MoveGestures[0]));
		peer.Until("up");
		// A time of 9999 is far slower than the local finish, so the local player places first.
		peer.Send("gameFinished;9999");
		WaitFor(() => GameController.Status == Status.GAME_OVER);
		Assert.Matches(@"^gameFinished;\d+\.\d+$", peer.Until("gameFinished")[^1]);
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.LastRacePlacing));
		Assert.Equal("Tess", Text("Competitor2"));
		Assert.Equal("+80", Text("Competitor1Prize"));
		// The 72 coins a fresh launch has, plus the 80 first-place prize; the posted score of 40
		// is half that prize.
		Assert.Equal(72 + 80, PlayerPrefs.GetInt(Constants.Coins));
		Do("tap LeaderboardButton");
		Assert.Contains("score 40 posted to game set 1", Output.ToString());
		Assert.Matches("dashboard leaderboard 1: .*Player", Output.ToString());
	}

	[Fact]
	public void JoiningAWaitingDeviceBuildsItsTrack()
	{
		Launch();
		Room.port = ++port;
		// The test listens before the tap so the joining game finds someone waiting.
		// AcceptTcpClient blocks, so it runs on its own thread while Do drives the game.
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Peer waiting = null;
		var accept = new Thread(() => waiting = new Peer(listener.AcceptTcpClient(), "Wendy Waiter"));
		accept.Start();
		Do("tap PlayButton", "tap MultiplayerButton");
		accept.Join();
		using Peer peer = waiting;
		// Only one connection is needed, so the listener stops after the accept.
		listener.Stop();
		peer.Until("newRabbit");
		Assert.False(GameController.isServer);
		// Here the test is the host: it sends its pet, three ground lines (the last with no type
		// or gestures) and groundSent, and the game must answer groundReceived.
		peer.Send("newRabbit;jelly", "ground;WATER;UP;LEFT;DOWN;", "ground;GRASS;TOUCH;", "ground", "groundSent");
		peer.Until("groundReceived");
		Assert.Null(GameObject.Find("RemotePlayer"));
		List<Ground> grounds = Field<List<Ground>>(GameController.RaceTrack, "groundList");
		// Index 0 of groundList is not a sent ground, so the first sent ground is at index 1.
		Assert.Equal(new[] { GameController.MoveGesture.UP, GameController.MoveGesture.LEFT, GameController.MoveGesture.LEFT, GameController.MoveGesture.DOWN }, grounds[1].MoveGestures);
		Assert.Equal(Ground.GroundType.GRASS, grounds[2].type);
		// Neither a non-numeric time nor a missing one may count as the remote pet finishing.
		peer.Send("gameFinished;soon", "gameFinished");
		Game.Wait(0.2f);
		Assert.False(GameController.hasRemotePetFinished);
		// A private static method, reached by reflection; neither a path with a folder nor ".." is
		// accepted as a pet resource name.
		var isPetResourceName = typeof(PlayphoneManager).GetMethod("IsPetResourceName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		foreach (string name in new[] { "Pets/jelly", ".." })
			Assert.False((bool) isPetResourceName.Invoke(null, new object[] { name }));
	}

	[Fact]
	public void RaceAgainNeedsBothSidesInEitherOrder()
	{
		using Peer peer = HostWaitsAndPeerJoins();
		PeerRaces(peer);
		// A remote time of 0.5 beats the local pet, so the local placing is 2.
		peer.Send("gameFinished;0.5");
		WaitFor(() => GameController.Status == Status.GAME_OVER);
		Assert.Equal(2, PlayerPrefs.GetInt(Constants.LastRacePlacing));
		Game.Wait(4.5f);
		Do("tap RaceAgainButton");
		// Retrying alone only shows the waiting popup and sends retryRace; the race restarts once
		// the peer's retryRace arrives.
		Assert.Equal("Waiting for opponent to retry...", Popup());
		peer.Until("retryRace");
		peer.Send("retryRace");
		PeerRaces(peer);
		peer.Send("gameFinished;0.5");
		WaitFor(() => GameController.Status == Status.GAME_OVER);
		// This time the peer retries first: the game must stay in GAME_OVER until the local tap,
		// after which the race starts at once.
		peer.Send("retryRace");
		Game.Wait(0.2f);
		Assert.Equal(Status.GAME_OVER, GameController.Status);
		Do("tap RaceAgainButton");
		PeerRaces(peer);
	}

	[Fact]
	public void OtherSideLeavingShowsPopupAndNoLeavesTheRoom()
	{
		// Not a using declaration, because the test disposes the peer halfway through to simulate
		// the other player leaving.
		Peer peer = HostWaitsAndPeerJoins();
		PeerRaces(peer);
		peer.Send("gameFinished;0.5");
		WaitFor(() => GameController.Status == Status.GAME_OVER);
		Game.Wait(4.5f);
		peer.Dispose();
		// The popup text fills in only after the game notices the closed connection, so the test
		// waits for it.
		WaitFor(() => GameObject.Find("TwoOptionsPopupText").GetComponent<SpriteText>().Text.Length > 0);
		Assert.Equal("The other player has left the game", Popup());
		Do("tap noButton");
		Assert.False(MNDirect.GetSession().IsInGameRoom());
	}

	[Fact]
	public void PlayWithAFriendLeavesTheRoomForFriendSelection()
	{
		Launch();
		Room.port = ++port;
		Do("tap PlayButton", "tap MultiplayerButton");
		// The Multiplayer tap alone puts the session in a game room; choosing a friend must leave
		// that room and open the dashboard.
		Assert.True(MNDirect.GetSession().IsInGameRoom());
		Do("tap FriendButton");
		Assert.False(MNDirect.GetSession().IsInGameRoom());
		Assert.Contains("dashboard friend selection", Output.ToString());
		Assert.True(MNDirectUIHelper.dashboardVisible);
	}
}

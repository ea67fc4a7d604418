// Stand-in for the PlayPhone MultiNet rooms: two hosts on this machine meet over loopback on the
// port from host/'s setting. The first to ask waits in the room (and is first in its user list),
// the second joins; both then get the start. Each game message reaches the other side; leaving,
// or the other host going away, tells the other side.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PlayPhone.MultiNet.Core;

namespace PlayPhone.MultiNet
{
	internal static class Room
	{
		internal static int port = 47800;
		static TcpListener listener;
		static TcpClient peer;
		static StreamWriter writer;

		internal static void Join(MNSession session)
		{
			MNUserInfo me = session.GetMyUserInfo();
			session.room = new[] { me };
			session.SetStatus(MNSession.IN_ROOM);
			// Two hosts asking at once: the one that cannot open the port joins the other.
			for (int attempt = 0; listener == null; attempt++)
			{
				var client = new TcpClient();
				try
				{
					client.Connect(IPAddress.Loopback, port);
					MNDirect.Print("room: joined the waiting player");
					Start(session, client, false);
					return;
				}
				catch (SocketException) { client.Dispose(); }
				try
				{
					listener = new TcpListener(IPAddress.Loopback, port);
					listener.Start();
				}
				catch (SocketException) when (attempt < 3) { listener = null; }
			}
			MNDirect.Print("room: waiting for an opponent on port " + port);
			TcpListener waiting = listener;
			new Thread(() =>
			{
				try { Start(session, waiting.AcceptTcpClient(), true); }
				catch (Exception) { }
				finally { waiting.Stop(); }
			}) { IsBackground = true }.Start();
		}

		// Both sides say who they are, then the game starts; the one who waited is first in the list.
		static void Start(MNSession session, TcpClient client, bool waited)
		{
			MNUserInfo me = session.GetMyUserInfo();
			var stream = client.GetStream();
			var w = new StreamWriter(stream) { AutoFlush = true };
			var reader = new StreamReader(stream);
			w.WriteLine(me.UserId + ";" + me.UserName);
			string[] hello = reader.ReadLine().Split(';', 2);
			var other = new MNUserInfo { UserId = long.Parse(hello[0]), UserName = hello[1] };
			MNDirect.Post(() =>
			{
				peer = client;
				writer = w;
				session.room = waited ? new[] { me, other } : new[] { other, me };
				MNDirect.GetPlayerListProvider().Joined(other);
				session.SetStatus(MNSession.STARTING);
				MNDirect.RaiseStart(new MNGameParams { GameSetId = MNDirect.gameSetId });
			});
			new Thread(() =>
			{
				string line;
				try { while ((line = reader.ReadLine()) != null) MNDirect.RaiseMessage(line, other); }
				catch (Exception) { }
				MNDirect.Post(() => { if (peer == client) Gone(session, other); });
			}) { IsBackground = true }.Start();
		}

		static void Gone(MNSession session, MNUserInfo other)
		{
			Close();
			session.room = new[] { session.GetMyUserInfo() };
			MNDirect.GetPlayerListProvider().Left(other);
		}

		static void Close()
		{
			peer?.Close();
			peer = null;
			writer = null;
			listener?.Stop();
			listener = null;
		}

		internal static void Leave(MNSession session)
		{
			if (!session.IsInGameRoom()) return;
			Close();
			MNDirect.Print("room: left");
			session.room = new MNUserInfo[0];
			session.SetStatus(MNSession.SIGNED_IN);
		}

		internal static void Send(string message)
		{
			try { writer?.WriteLine(message); }
			catch (Exception) { }
		}
	}
}

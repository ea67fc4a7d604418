// Stand-in for the PlayPhone MultiNet rooms: a room for two hosts on this machine.
using PlayPhone.MultiNet.Core;

namespace PlayPhone.MultiNet
{
	internal static class Room
	{
		internal static int port = 47800;

		internal static void Join(MNSession session)
		{
			session.room = new[] { session.GetMyUserInfo() };
			session.SetStatus(MNSession.IN_ROOM);
		}

		internal static void Leave(MNSession session)
		{
			if (!session.IsInGameRoom()) return;
			session.room = new MNUserInfo[0];
			session.SetStatus(MNSession.SIGNED_IN);
		}

		internal static void Send(string message) { }
	}
}

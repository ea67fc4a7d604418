// Stand-in for the PlayPhone MultiNet session: the signed-in player (name from host/'s setting)
// and the statuses the scripts name (0 offline, 50 signed in, 100 in a room waiting, 110 starting).
using System;
using PlayPhone.MultiNet;

namespace PlayPhone.MultiNet.Core
{
	public class MNUserInfo
	{
		public long UserId;
		public string UserName;
	}

	public class MNErrorInfo { }

	public class MNGameParams
	{
		public int GameSetId;
		public override string ToString() { return "GameSetId=" + GameSetId; }
	}

	public static class MNTools
	{
		public static void DLog(string message) { Console.WriteLine(message); }
	}

	public class MNSession
	{
		internal const int SIGNED_IN = 50, IN_ROOM = 100, STARTING = 110;
		internal static string playerName = "Player";
		internal int status;
		internal MNUserInfo[] room = new MNUserInfo[0];

		public delegate void UserChangedEventHandler(long userId);
		public event UserChangedEventHandler UserChanged;

		/// <summary>
		/// In this stub the id is a hash of the name, from 0 to 999,999,999, so the same name
		/// always gets the same id.
		/// </summary>
		internal static long IdOf(string name)
		{
			long id = 17;
			foreach (char c in name) id = id * 31 + c;
			return Math.Abs(id % 1000000000);
		}

		internal void SetStatus(int newStatus)
		{
			status = newStatus;
			MNDirect.RaiseStatus(newStatus);
		}

		internal void SignIn()
		{
			MNDirect.Print("signed in as " + playerName);
			SetStatus(SIGNED_IN);
			MNDirect.Post(() => UserChanged?.Invoke(IdOf(playerName)));
		}

		public MNUserInfo GetMyUserInfo()
		{
			return status < SIGNED_IN ? null : new MNUserInfo { UserId = IdOf(playerName), UserName = playerName };
		}

		public string GetMyUserName() { return status < SIGNED_IN ? "" : playerName; }
		public bool IsInGameRoom() { return status >= IN_ROOM; }
		public MNUserInfo[] GetRoomUserList() { return room; }

		public void ReqJoinRandomRoom(string gameSetId) { Room.Join(this); }
		public void LeaveRoom() { Room.Leave(this); }
		internal void CancelGame() { if (status == STARTING) status = IN_ROOM; }
		internal void Send(string message) { Room.Send(message); }
	}
}

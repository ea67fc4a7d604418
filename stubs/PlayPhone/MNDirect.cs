// Stand-in for the PlayPhone MultiNet service (sign-in, dashboard, achievements, leaderboards, a
// virtual shop that always answers unpaid, and rooms). Its events come on later frames, in order,
// on the main thread, as the service's would.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayPhone.MultiNet.Core;
using PlayPhone.MultiNet.Providers;

namespace PlayPhone.MultiNet
{
	public static class MNDirect
	{
		public delegate void ViewDoGoBackEventHandler();
		public delegate void ErrorOccurredEventHandler(MNErrorInfo error);
		public delegate void SessionReadyEventHandler(MNSession session);
		public delegate void DoStartGameWithParamsEventHandler(MNGameParams gameParams);
		public delegate void DidReceiveGameMessageEventHandler(string message, MNUserInfo sender);
		public delegate void SessionStatusChangedEventHandler(int newStatus);
		public delegate void DoFinishGameEventHandler();

		public static event ViewDoGoBackEventHandler ViewDoGoBack;
		public static event ErrorOccurredEventHandler ErrorOccurred;
		public static event SessionReadyEventHandler SessionReady;
		public static event DoStartGameWithParamsEventHandler DoStartGameWithParams;
		public static event DidReceiveGameMessageEventHandler DidReceiveGameMessage;
		public static event SessionStatusChangedEventHandler SessionStatusChanged;
		public static event DoFinishGameEventHandler DoFinishGame;

		static readonly MNSession session = new MNSession();
		static readonly MNAchievementsProvider achievements = new MNAchievementsProvider();
		static readonly MNVShopProvider vShop = new MNVShopProvider();
		static readonly MNPlayerListProvider playerList = new MNPlayerListProvider();
		static readonly MNMyHiScoresProvider hiScores = new MNMyHiScoresProvider();
		static readonly MNVItemsProvider vItems = new MNVItemsProvider();
		static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
		static int frame;
		internal static int gameSetId;

		static MNDirect() { UnityEngine.Engine.OnFrame += Pump; }

		// Queues an event of the service; it reaches the game on a later frame.
		internal static void Post(Action raise) { lock (queue) queue.Add(new KeyValuePair<int, Action>(frame, raise)); }

		static void Pump()
		{
			List<KeyValuePair<int, Action>> due;
			lock (queue)
			{
				due = queue.Where(e => e.Key < frame).ToList();
				queue.RemoveAll(due.Contains);
			}
			frame++;
			// Events after one that loads a level wait for the new scene to be in place.
			for (int i = 0; i < due.Count; i++)
			{
				if (UnityEngine.Engine.pendingLevel != null)
				{
					lock (queue) queue.InsertRange(0, due.Skip(i));
					return;
				}
				due[i].Value();
			}
		}

		internal static void Print(string line) { Console.WriteLine("PlayPhone: " + line); }

		// The device's back key goes to the dashboard while it is in front.
		internal static void GoBack() { Post(() => ViewDoGoBack?.Invoke()); }

		internal static void RaiseStatus(int status) { Post(() => SessionStatusChanged?.Invoke(status)); }
		internal static void RaiseStart(MNGameParams p) { Post(() => DoStartGameWithParams?.Invoke(p)); }
		internal static void RaiseMessage(string message, MNUserInfo sender) { Post(() => DidReceiveGameMessage?.Invoke(message, sender)); }

		/// <summary>
		/// Both arguments are ignored in this stub; SessionReady is only queued for a later frame.
		/// </summary>
		public static void Init(int gameId, string gameSecret) { Post(() => SessionReady?.Invoke(session)); }

		public static string MakeGameSecretByComponents(uint a, uint b, uint c, uint d)
		{
			return string.Join("-", new[] { a, b, c, d }.Select(x => x.ToString("x8")));
		}

		public static bool IsOnline() { return session.status >= MNSession.SIGNED_IN; }
		public static MNSession GetSession() { return session; }
		public static MNAchievementsProvider GetAchievementsProvider() { return achievements; }
		public static MNVShopProvider GetVShopProvider() { return vShop; }
		public static MNPlayerListProvider GetPlayerListProvider() { return playerList; }
		public static MNMyHiScoresProvider GetMyHiScoresProvider() { return hiScores; }
		public static MNVItemsProvider GetVItemsProvider() { return vItems; }

		public static void CancelGame() { session.CancelGame(); }
		public static void SendGameMessage(string message) { session.Send(message); }
		public static void SetDefaultGameSetId(int id) { gameSetId = id; }
		public static void PostGameScore(long score) { hiScores.Post(session.GetMyUserName(), gameSetId, score); }

		// Prints what the dashboard would show for the command.
		public static void ExecAppCommand(string command, string param)
		{
			string me = session.GetMyUserName();
			switch (command)
			{
				case "jumpToAchievements":
					Print("dashboard achievements of " + me + ": " + string.Join(", ", achievements.Unlocked(me)));
					break;
				case "jumpToLeaderboard":
					Print("dashboard leaderboard " + param + ": " + hiScores.Board(int.Parse(param)));
					break;
				case "jumpToPlayWithFriendPlayerSelect":
					Print("dashboard friend selection: choose a friend to play with");
					break;
				default:
					Print("dashboard " + command + " " + param);
					break;
			}
		}
	}

	public static class MNDirectButton
	{
		/// <summary>
		/// MNDirectButton and MNDirectPopup do nothing in this stub, so no button or popup ever
		/// appears.
		/// </summary>
		public static void InitWithLocation(int location) { }
		public static void Show() { }
		public static void Hide() { }
	}

	public static class MNDirectPopup
	{
		public static void Init(int actionsBitMask) { }
	}

	public static class MNDirectUIHelper
	{
		internal static bool dashboardVisible;

		/// <summary>
		/// Binding does nothing in this stub.
		/// </summary>
		public static void BindHostActivity() { }

		// Opening the dashboard signs the local player in when offline.
		public static void ShowDashboard()
		{
			dashboardVisible = true;
			MNDirect.Print("dashboard shown");
			if (!MNDirect.IsOnline()) MNDirect.GetSession().SignIn();
		}

		public static void HideDashboard()
		{
			if (dashboardVisible) MNDirect.Print("dashboard hidden");
			dashboardVisible = false;
		}
	}
}

// Stand-in for the PlayPhone MultiNet providers: achievements and hi-scores kept per player (and
// game set) for this run, and a virtual shop whose checkout always ends unpaid.
using System.Collections.Generic;
using System.Linq;
using PlayPhone.MultiNet;
using PlayPhone.MultiNet.Core;

namespace PlayPhone.MultiNet.Providers
{
	public class MNAchievementsProvider
	{
		public delegate void GameAchievementListUpdatedEventHandler();
		public delegate void PlayerAchievementUnlockedEventHandler(int achievementId);
		public event GameAchievementListUpdatedEventHandler GameAchievementListUpdated;
		public event PlayerAchievementUnlockedEventHandler PlayerAchievementUnlocked;

		readonly Dictionary<string, SortedSet<int>> unlocked = new Dictionary<string, SortedSet<int>>();

		internal SortedSet<int> Unlocked(string player)
		{
			if (!unlocked.ContainsKey(player)) unlocked[player] = new SortedSet<int>();
			return unlocked[player];
		}

		public bool IsPlayerAchievementUnlocked(int id) { return Unlocked(MNDirect.GetSession().GetMyUserName()).Contains(id); }

		public void UnlockPlayerAchievement(int id)
		{
			if (!Unlocked(MNDirect.GetSession().GetMyUserName()).Add(id)) return;
			MNDirect.Print("achievement " + id + " unlocked");
			MNDirect.Post(() => PlayerAchievementUnlocked?.Invoke(id));
		}
	}

	public class MNMyHiScoresProvider
	{
		public delegate void NewHiScoreEventHandler(long newScore, int gameSetId, int periodMask);
		public event NewHiScoreEventHandler NewHiScore;

		readonly Dictionary<int, Dictionary<string, long>> boards = new Dictionary<int, Dictionary<string, long>>();

		internal void Post(string player, int gameSetId, long score)
		{
			if (!boards.ContainsKey(gameSetId)) boards[gameSetId] = new Dictionary<string, long>();
			Dictionary<string, long> board = boards[gameSetId];
			MNDirect.Print("score " + score + " posted to game set " + gameSetId);
			if (board.TryGetValue(player, out long best) && best >= score) return;
			board[player] = score;
			MNDirect.Post(() => NewHiScore?.Invoke(score, gameSetId, 7));
		}

		internal string Board(int gameSetId)
		{
			return boards.TryGetValue(gameSetId, out var board)
				? string.Join(", ", board.OrderByDescending(e => e.Value).Select(e => e.Key + " " + e.Value))
				: "";
		}
	}

	public class MNVShopProvider
	{
		public class VItemInfo
		{
			public int Id;
			public long Delta;
		}

		public class TransactionInfo
		{
			public VItemInfo[] VItems;
		}

		public class CheckoutVShopPackSuccessInfo
		{
			public TransactionInfo Transaction;
		}

		public class CheckoutVShopPackFailInfo
		{
			public string ErrorMessage;
		}

		public delegate void VShopInfoUpdatedEventHandler();
		public delegate void CheckoutVShopPackSuccessEventHandler(CheckoutVShopPackSuccessInfo result);
		public delegate void CheckoutVShopPackFailEventHandler(CheckoutVShopPackFailInfo result);
		public delegate void ShowDashboardEventHandler();
		public delegate void HideDashboardEventHandler();
		public event VShopInfoUpdatedEventHandler VShopInfoUpdated;
		public event CheckoutVShopPackSuccessEventHandler CheckoutVShopPackSuccess;
		public event CheckoutVShopPackFailEventHandler CheckoutVShopPackFail;
		public event ShowDashboardEventHandler ShowDashboard;
		public event HideDashboardEventHandler HideDashboard;

		// No payment can be made here: every checkout ends unpaid.
		public void ExecCheckoutVShopPacks(int[] packIds, int[] packCounts, long clientTransactionId)
		{
			MNDirect.Print("checkout of pack " + string.Join(",", packIds) + ": not paid");
			var info = new CheckoutVShopPackFailInfo { ErrorMessage = "payment not completed (transaction " + clientTransactionId + ")" };
			MNDirect.Post(() => CheckoutVShopPackFail?.Invoke(info));
		}
	}

	public class MNPlayerListProvider
	{
		public delegate void PlayerJoinEventHandler(MNUserInfo player);
		public delegate void PlayerLeftEventHandler(MNUserInfo player);
		public event PlayerJoinEventHandler PlayerJoin;
		public event PlayerLeftEventHandler PlayerLeft;

		internal void Joined(MNUserInfo player) { MNDirect.Post(() => PlayerJoin?.Invoke(player)); }
		internal void Left(MNUserInfo player) { MNDirect.Post(() => PlayerLeft?.Invoke(player)); }
	}

	public class MNVItemsProvider
	{
		long lastTransactionId;
		public long GetNewClientTransactionId() { return ++lastTransactionId; }
	}
}

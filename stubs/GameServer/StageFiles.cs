// Stand-in for the game's server (not the real server): the stages and star-tier rewards the
// stand-in rates a clear with, read from the same files the client plays, through the project's
// own classes: the main stages under Resources, the bonus, event and weekend stages in the
// stagedata bundle (StageSpec, ProtoBufClientData_Compiler), and the bonus and weekend rewards
// from the client's tables (BonusStageData, WeekendMapData under Resources/LogicData).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BPCore.Data;
using BPCore.Logic;
using BPProtocol;

namespace PelbeLor.GameServer
{
	public class StageFiles
	{
		readonly Dictionary<PlayType, List<StageSpec>> m_stages = new Dictionary<PlayType, List<StageSpec>>();
		/// <summary>Bonus number -> its bonus stage; weekend season id -> the season.</summary>
		readonly Dictionary<int, BonusStageData> m_bonusStages = new Dictionary<int, BonusStageData>();
		readonly Dictionary<int, WeekendMapData> m_weekendSeasons = new Dictionary<int, WeekendMapData>();

		/// <summary>Reads the files of the game folder (the one that holds StreamingAssets).</summary>
		public StageFiles(string gameFolder)
		{
			string bundle = Path.Combine(gameFolder, "BundleFiles", "Android", "stagedata");
			m_stages[PlayType.Normal] = readStages(Path.Combine(gameFolder, "Resources", "StageData", "Editor", "StageData.bytes"), typeof(ProtoBufClientData.StageSpecInfo));
			m_stages[PlayType.Hard] = readStages(Path.Combine(bundle, "BonusStageData.bytes"), typeof(List<ProtoBufClientData.StageSpec>));
			m_stages[PlayType.GrandOpen] = m_stages[PlayType.Ranking] = readStages(Path.Combine(bundle, "EventStageData.bytes"), typeof(List<ProtoBufClientData.StageSpec>));
			m_stages[PlayType.Weekend] = readStages(Path.Combine(bundle, "WeekendStageData.bytes"), typeof(List<ProtoBufClientData.StageSpec>));

			string tables = Path.Combine(gameFolder, "Resources", "LogicData");
			foreach (KeyValuePair<string, object> keyValue in readTable(Path.Combine(tables, "BonusStageData.plist")))
			{
				m_bonusStages.Add(int.Parse(keyValue.Key), BonusStageData.LoadFromPlist((PList)keyValue.Value));
			}
			foreach (KeyValuePair<string, object> keyValue in readTable(Path.Combine(tables, "WeekendMapData.plist")))
			{
				m_weekendSeasons.Add(int.Parse(keyValue.Key), WeekendMapData.LoadFromPlist((PList)keyValue.Value));
			}
		}

		static List<StageSpec> readStages(string path, Type fileType)
		{
			object data;
			using (FileStream stream = File.OpenRead(path))
			{
				data = new ProtoBufClientData_Compiler().Deserialize(stream, null, fileType);
			}
			ProtoBufClientData.StageSpecInfo info = data as ProtoBufClientData.StageSpecInfo;
			return (info != null ? info.Specs : (List<ProtoBufClientData.StageSpec>)data).ConvertAll(x => new StageSpec(x));
		}

		static PList readTable(string path)
		{
			XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
			using (XmlReader reader = XmlReader.Create(path, settings))
			{
				return new PList(reader);
			}
		}

		/// <summary>
		/// Stars (0-3) of a score on a stage, against its star scores as the client's GetStarTier
		/// rates it; 0 for a stage the files do not hold.
		/// </summary>
		public int Stars(PlayType playType, int stage, int score)
		{
			List<StageSpec> stages;
			StageSpec spec = m_stages.TryGetValue(playType, out stages) ? stages.Find(x => x.Number == stage) : null;
			if (spec == null)
			{
				return 0;
			}
			return score >= spec.Star3Score ? 3 : score >= spec.Star2Score ? 2 : score >= spec.Star1Score ? 1 : 0;
		}

		/// <summary>
		/// The reward of a star tier (1-3) of a bonus stage (its number is the bonus number) or of
		/// the weekend season eventID; null where the tables hold none.
		/// </summary>
		public RewardInfo TierReward(PlayType playType, int stage, int eventID, int tier)
		{
			Dictionary<int, RewardData> rewards = null;
			BonusStageData bonus;
			WeekendMapData season;
			if (playType == PlayType.Hard && m_bonusStages.TryGetValue(stage, out bonus))
			{
				rewards = bonus.rewardDatas;
			}
			else if (playType == PlayType.Weekend && m_weekendSeasons.TryGetValue(eventID, out season))
			{
				rewards = season.rewardDatas;
			}
			RewardData reward;
			if (rewards == null || !rewards.TryGetValue(tier, out reward))
			{
				return null;
			}
			return ServerTables.Reward(reward.RewardType, reward.RewardAmount, reward.RewardId);
		}
	}
}

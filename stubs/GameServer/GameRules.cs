// Stand-in for the game's server (not the real server): decodes a posted RequestPacket, checks its
// session and answers its message from the request and the user's state, with plain rules (the
// numbers are in ServerTables). Sessions live in memory only, so after a restart an old session key
// is answered with kInvalidAuthKey and the client logs in again (UserReloginRequestMessage).
// Friends: a Facebook friend id the client asks about that no user has linked gets a seeded user
// with a few main stages cleared (seedFriend), so that a run has friends with scores.
using System;
using System.Collections.Generic;
using System.IO;
using BPProtocol;
using BPProtocol.Utility;

namespace PelbeLor.GameServer
{
	public class GameRules
	{
		/// <summary>A business rule refused the request; the client is answered with Error.</summary>
		class RuleException : Exception
		{
			public readonly RequestErrorType Error;

			public RuleException(RequestErrorType error) : base(error.ToString())
			{
				Error = error;
			}
		}

		static readonly PrecompiledSerializer s_model = new PrecompiledSerializer();

		readonly GameState m_state;
		readonly StageFiles m_stageFiles = new StageFiles(NetworkConfigFile.GameFolder());
		/// <summary>UID -> the session key of its last login or relogin.</summary>
		readonly Dictionary<string, string> m_sessions = new Dictionary<string, string>();
		readonly Random m_random = new Random();

		DateTime m_now;
		UserState m_user;
		UserUpdateInfo m_update;

		public GameRules(GameState state)
		{
			m_state = state;
			ProtobufUtility.SetSerializer(s_model);
		}

		public static RequestPacket DecodePacket(byte[] data)
		{
			ProtobufUtility.SetSerializer(s_model);
			return ProtobufUtility.Deserialize<RequestPacket>(data);
		}

		public static byte[] EncodePacket(ResultPacket packet)
		{
			return ProtobufUtility.Serialize(packet);
		}

		/// <summary>
		/// The answer to one request. Join, login and relogin ignore AuthInfo; every other request
		/// needs the session of a login. A message type the stand-in does not know throws
		/// NotSupportedException.
		/// </summary>
		public ResultPacket Answer(RequestPacket packet, DateTime now)
		{
			m_now = now;
			m_user = null;
			m_update = new UserUpdateInfo();

			MessagePacket message = packet.RequestMessage;
			if (message == null)
			{
				throw new NotSupportedException("The packet has no RequestMessage");
			}
			object request = decode(message);

			ResultPacket result = new ResultPacket();
			// Requests and results are numbered in pairs, so a refused request still names its result.
			result.ResultMessage = new MessagePacket { MessageType = message.MessageType + 1, Payload = new byte[0] };
			try
			{
				if (!(request is UserJoinRequestMessage || request is UserLoginRequestMessage || request is UserReloginRequestMessage))
				{
					m_user = authenticate(packet.AuthInfo);
				}
				IMessage answer = dispatch(request);
				result.ResultMessage = new MessagePacket { MessageType = answer.MessageType, Payload = ((IEncodable)answer).Encode() };
				if (m_update.MissionList != null || m_update.AchivementList != null)
				{
					result.UpdateInfo = m_update;
				}
			}
			catch (RuleException e)
			{
				result.ErrorType = e.Error;
			}
			return result;
		}

		static object decode(MessagePacket message)
		{
			string name = message.MessageType.ToString();
			Type type = typeof(MessagePacket).Assembly.GetType("BPProtocol." + name.Substring(1));
			if (!name.StartsWith("k") || type == null || !name.Contains("Request"))
			{
				throw new NotSupportedException("Not a request: " + name);
			}
			using (MemoryStream stream = new MemoryStream(message.Payload ?? new byte[0]))
			{
				return s_model.Deserialize(stream, null, type);
			}
		}

		UserState authenticate(AuthenticationInfo auth)
		{
			if (auth == null || auth.AuthType != AuthenticaionType.SessionAuth || auth.Payload == null)
			{
				throw new RuleException(RequestErrorType.kInvalidAuthKey);
			}
			AuthenticationSessionInfo session = ProtobufUtility.Deserialize<AuthenticationSessionInfo>(auth.Payload);
			string key;
			if (session.UID != null && m_sessions.TryGetValue(session.UID, out key) && key == session.SessionKey)
			{
				return m_state.FindByUid(session.UID);
			}
			foreach (KeyValuePair<string, string> pair in m_sessions)
			{
				if (pair.Value == session.SessionKey)
				{
					throw new RuleException(RequestErrorType.kKeyUserIDNotMatched);
				}
			}
			throw new RuleException(RequestErrorType.kInvalidAuthKey);
		}

		IMessage dispatch(object request)
		{
			switch (request)
			{
				case UserJoinRequestMessage m: return join(m);
				case UserLoginRequestMessage m: return login(m);
				case UserReloginRequestMessage m: return relogin(m);
				case StageEnterRequestMessage m: return stageEnter(m);
				case StageClearRequestMessage m: return stageClear(m);
				case StageContinueRequestMessage m: return stageContinue(m);
				case PostDataRequestMessage m: return new PostDataResultMessage { PostList = new List<PostInfo>(m_user.Posts) };
				case PostReceiveRequestMessage m: return postReceive(m);
				case DailyRewardRefreshRequest m: return dailyRewardRefresh();
				case DailyRewardClaimRequest m: return dailyRewardClaim(m);
				case MissionInfoRequest m: return missionInfo();
				case MissionRewardRequest m: return missionReward(m);
				case AchievementRewardRequest m: return achievementReward(m);
				case AttendanceRewardRequest m: return attendanceReward(m);
				case ADRequest m: return ad(m);
				case ShareRewardRequest m: return shareReward();
				case PlatformJoinRequestMessage m: return platformJoin(m);
				case PlatformLoadAccountRequestMessage m: return platformLoadAccount(m);
				case PlatformFriendInfoRequestMessage m: return platformFriendInfo(m);
				case PlatformSendLifeRequestMessage m: return platformSendLife(m);
				case RankingFriendsRequestMessage m: return rankingFriends(m);
				case RankingGlobalRequestMessage m: return rankingGlobal(m);
				case RankingMapRequestMessage m: return rankingMap();
				case CharacterGachaBuyRequest m: return characterGacha(m);
				case CharacterCombineRequest m: return characterCombine(m);
				case CharacterChangeRequest m: return characterChange(m);
				case StoreStockBuyRequestMessage m: return storeStockBuy(m);
				case DecoBuyRequest m: return decoBuy(m);
				case DecoEquipRequest m: return decoEquip(m);
				case UserSetProfileRequestMessage m: return setProfile(m);
				// The store stand-in answers unpaid, and this request carries no receipt to check.
				case IAPValidationRequest m: throw new RuleException(RequestErrorType.iap_key_is_not_present);
			}
			throw new NotSupportedException("The stand-in does not answer " + request.GetType().Name);
		}

		#region Account

		IMessage join(UserJoinRequestMessage m)
		{
			if (string.IsNullOrEmpty(m.Id) || string.IsNullOrEmpty(m.Password) || m_state.FindById(m.Id) != null)
			{
				throw new RuleException(RequestErrorType.NotInApplicableTime);
			}
			UserState user = new UserState
			{
				UID = Guid.NewGuid().ToString("N"),
				Id = m.Id,
				Password = m.Password,
				DeviceID = m.DeviceID,
				Region = m.Region,
				TrackingLink = m.TrackingLink,
				JoinDate = m_now,
				Gold = ServerTables.StartGold,
				Cash = ServerTables.StartCash,
				LifeInfo = new RefreshableInfo { Value = ServerTables.MaxLife, LastRefreshTime = m_now },
				CashChest = ServerTables.CashChestStartCash,
				GiftBox = nextGiftBox(ServerTables.GiftBoxFirstStage - ServerTables.GiftBoxInterval)
			};
			CharacterInfo character = newCharacter(ServerTables.StartCharacterDataID);
			user.Characters.Add(character);
			user.CurrentCharacter = character.UID;
			user.Posts.Add(newPost(0, ServerTables.WelcomePost));
			user.Achievements.Add(new AchievementInfo { AchievementID = ServerTables.FirstAchievement });
			m_state.Users.Add(user);
			return new UserJoinResultMessage();
		}

		UserState checkAccount(string id, string password)
		{
			UserState user = m_state.FindById(id);
			if (user == null || user.Password != password)
			{
				throw new RuleException(RequestErrorType.NotInApplicableTime);
			}
			return user;
		}

		string newSession(UserState user)
		{
			string key = Guid.NewGuid().ToString("N");
			m_sessions[user.UID] = key;
			return key;
		}

		IMessage login(UserLoginRequestMessage m)
		{
			UserState user = checkAccount(m.ID, m.Password);
			// A Facebook identity linked to another account cannot log in to this one.
			UserState linked = m_state.FindByFacebookId(facebookId(m.PlatformInfo));
			if (linked != null && linked != user)
			{
				throw new RuleException(RequestErrorType.NotInApplicableTime);
			}
			m_user = user;
			useItems(m.ItemUse, true);
			refreshLife();
			resetLifeSend();

			return new UserLoginResultMessage
			{
				Platform = user.FacebookId != null ? PlatformType.Facebook : PlatformType.Guest,
				UID = user.UID,
				SessionKey = newSession(user),
				StageClearInfos = user.StageClears,
				LastClearStage = user.LastClearStage,
				LifeSendInfo = user.LifeSendInfo,
				DecoList = user.Decos,
				UnlimitedLife = user.UnlimitedLife,
				ShareLastCheck = user.ShareLastCheck,
				ShareCount = user.ShareCount,
				JoinDate = user.JoinDate,
				ServerTime = m_now,
				LifeInfo = user.LifeInfo,
				FriendsCacheInfo = new FriendsCacheInfo(),
				StarScore = new VersionCacheInfo { Value = stars(user) },
				ItemInfos = user.Items,
				LastDailyRewardClaimTime = user.LastDailyRewardClaimTime,
				Cash = user.Cash,
				Gold = user.Gold,
				IAPCountInfo = new List<IAPCountInfo>(),
				CharacterInfos = user.Characters,
				CurrentCharacter = user.CurrentCharacter,
				CharacterCollectionInfo = new CharacterCollectionInfo { CharacterList = characterIds(user), CompletedCollectionList = new List<int>() },
				Nickname = user.Nickname,
				NicknameChnageCount = user.NicknameChangeCount,
				ProfilePrivate = user.ProfilePrivate,
				DailyRewardExpireTime = user.DailyRewardExpireTime,
				DailyRewardList = user.DailyRewardList,
				MissionExpireTime = user.MissionExpireTime,
				AttendanceList = user.Attendance,
				MissionList = user.Missions,
				AchievementList = user.Achievements,
				ADRequestInfoList = user.Ads,
				CashChest = user.CashChest,
				GiftBox = user.GiftBox
			};
		}

		IMessage relogin(UserReloginRequestMessage m)
		{
			UserState user = checkAccount(m.ID, m.Password);
			return new UserReloginResultMessage { SessionKey = newSession(user) };
		}

		IMessage setProfile(UserSetProfileRequestMessage m)
		{
			m_user.Nickname = m.Nickname;
			m_user.ProfileImage = m.ProfileImage;
			m_user.ProfilePrivate = m.IsPrivate;
			m_user.NicknameChangeCount++;
			return new UserSetProfileResultMessage();
		}

		#endregion

		#region Stages

		IMessage stageEnter(StageEnterRequestMessage m)
		{
			refreshLife();
			bool unlimited = m_user.UnlimitedLife > m_now;
			if (!unlimited && m_user.LifeInfo.Value < 1)
			{
				throw new RuleException(RequestErrorType.NotInApplicableTime);
			}
			if (!unlimited)
			{
				m_user.LifeInfo.Value--;
			}
			useItems(m.ItemUse, false);
			if (m.IsAD)
			{
				countAd(ADType.POP_AD);
			}
			m_user.PendingEnter = new StageClearInfo { PlayType = m.PlayType, Stage = m.Stage, EventID = m.EventID };
			progress(ServerTables.Goal.PlayStage, 1);
			return new StageEnterResultMessage();
		}

		/// <summary>
		/// Reports the stage last entered. A success keeps the best score; rewards: first clear of
		/// main stage 1, first clear of an event stage, each new star tier of a bonus or weekend
		/// stage; a new main stage fills the cash chest and moves the gift box on.
		/// </summary>
		IMessage stageClear(StageClearRequestMessage m)
		{
			StageClearInfo entered = m_user.PendingEnter;
			if (entered == null || entered.Stage != m.Stage || entered.PlayType != m.PlayType)
			{
				throw new RuleException(RequestErrorType.InvalidStageClearSet);
			}
			m_user.PendingEnter = null;
			useItems(m.ItemUse, true);
			if (m.PlayLog != null)
			{
				progress(ServerTables.Goal.UseSkill, m.PlayLog.SkillUseCount);
			}

			StageClearResultMessage result = new StageClearResultMessage { CashChest = m_user.CashChest };
			if (!m.IsSuccess)
			{
				return result;
			}
			progress(ServerTables.Goal.ClearStage, 1);

			StageClearInfo info = m_user.StageClears.Find(x => x.PlayType == m.PlayType && x.Stage == m.Stage && x.EventID == m.EventID);
			bool firstClear = info == null;
			if (firstClear)
			{
				info = new StageClearInfo { PlayType = m.PlayType, Stage = m.Stage, Score = m.Score, EventID = m.EventID };
				m_user.StageClears.Add(info);
			}
			else if (m.Score > info.Score)
			{
				info.Score = m.Score;
			}
			result.Ranking = rank(info);

			List<RewardInfo> rewards = new List<RewardInfo>();
			switch (m.PlayType)
			{
				case PlayType.Normal:
					if (firstClear && m.Stage == 1)
					{
						rewards.Add(ServerTables.FirstStageReward);
					}
					if (m.Stage > m_user.LastClearStage)
					{
						m_user.LastClearStage = m.Stage;
						newMainStage(m.Stage, result);
					}
					result.CashChest = m_user.CashChest;
					break;
				case PlayType.Hard:
				case PlayType.Weekend:
					int tier = starsOf(info);
					for (int t = info.ReceivedRewardTier + 1; t <= tier; t++)
					{
						rewards.Add(m_stageFiles.TierReward(m.PlayType, m.Stage, m.EventID, t));
					}
					info.ReceivedRewardTier = Math.Max(info.ReceivedRewardTier, tier);
					result.ReceivedRewardTier = info.ReceivedRewardTier;
					break;
				case PlayType.GrandOpen:
					RewardInfo eventReward;
					if (firstClear && ServerTables.EventStageRewards.TryGetValue(m.Stage, out eventReward))
					{
						rewards.Add(eventReward);
					}
					break;
			}
			result.RewardInfos = rewards.ConvertAll(x => new StageClearRewardInfo { RewardResult = grant(x) });
			return result;
		}

		void newMainStage(int stage, StageClearResultMessage result)
		{
			if (stage >= ServerTables.CashChestMinStage)
			{
				m_user.CashChest = Math.Min(ServerTables.CashChestMaxCash, m_user.CashChest + ServerTables.CashChestPerStage);
			}

			GiftBoxInfo box = m_user.GiftBox;
			if (box.ExpiredTime == DateTime.MinValue)
			{
				// Waiting: it appears on the stage just cleared.
				if (stage >= box.GiftBoxStage)
				{
					box.GiftBoxStage = stage;
					box.KeyStage = stage + ServerTables.GiftBoxKeyDistance;
					box.ExpiredTime = m_now.AddHours(ServerTables.GiftBoxHours);
					result.GiftBox = box;
				}
			}
			else if (m_now < box.ExpiredTime)
			{
				if (stage >= box.KeyStage)
				{
					RewardResultInfo reward = new RewardResultInfo { Gold = ServerTables.GiftBoxReward.Gold, Cash = ServerTables.GiftBoxReward.Cash, Life = ServerTables.GiftBoxReward.Life };
					apply(reward);
					result.GiftBoxReward = reward;
					m_user.GiftBox = result.GiftBox = nextGiftBox(stage);
				}
			}
			else
			{
				m_user.GiftBox = result.GiftBox = nextGiftBox(stage);
			}
		}

		static GiftBoxInfo nextGiftBox(int stage)
		{
			int boxStage = stage + ServerTables.GiftBoxInterval;
			return new GiftBoxInfo { GiftBoxStage = boxStage, KeyStage = boxStage + ServerTables.GiftBoxKeyDistance, ExpiredTime = DateTime.MinValue };
		}

		IMessage stageContinue(StageContinueRequestMessage m)
		{
			pay(ServerTables.StageContinuePrice, 0);
			return new StageContinueResultMessage();
		}

		int starsOf(StageClearInfo info)
		{
			return m_stageFiles.Stars(info.PlayType, info.Stage, info.Score);
		}

		/// <summary>Stars of the main and bonus stages cleared.</summary>
		int stars(UserState user)
		{
			int sum = 0;
			foreach (StageClearInfo info in user.StageClears)
			{
				if (info.PlayType == PlayType.Normal || info.PlayType == PlayType.Hard)
				{
					sum += starsOf(info);
				}
			}
			return sum;
		}

		/// <summary>1 + the number of users with a better score on the same stage.</summary>
		long rank(StageClearInfo mine)
		{
			long better = 0;
			foreach (UserState user in m_state.Users)
			{
				StageClearInfo info = clearOf(user, mine.PlayType, mine.Stage, mine.EventID);
				if (info != null && info.Score > mine.Score)
				{
					better++;
				}
			}
			return better + 1;
		}

		static StageClearInfo clearOf(UserState user, PlayType playType, int stage, int eventId = 0)
		{
			return user.StageClears.Find(x => x.PlayType == playType && x.Stage == stage && x.EventID == eventId);
		}

		#endregion

		#region Mail, daily reward, missions, achievements, attendance, ads, share

		IMessage postReceive(PostReceiveRequestMessage m)
		{
			RewardResultInfo total = new RewardResultInfo();
			foreach (string uid in m.PostList ?? new List<string>())
			{
				PostInfo post = m_user.Posts.Find(x => x.UID == uid);
				if (post != null)
				{
					m_user.Posts.Remove(post);
					addReward(total, post.Reward);
				}
			}
			apply(total);
			return new PostReceiveResultMessage { RewardResult = total };
		}

		void ensureWheel()
		{
			if (m_user.DailyRewardList.Count == 0 || m_now > m_user.DailyRewardExpireTime)
			{
				List<RewardInfo> slots = new List<RewardInfo>(ServerTables.DailyRewardSlots);
				m_user.DailyRewardList.Clear();
				while (slots.Count > 0)
				{
					int at = m_random.Next(slots.Count);
					m_user.DailyRewardList.Add(slots[at]);
					slots.RemoveAt(at);
				}
				m_user.DailyRewardExpireTime = lastReset().AddDays(1);
			}
		}

		IMessage dailyRewardRefresh()
		{
			ensureWheel();
			return new DailyRewardRefreshResult { RoulletteList = m_user.DailyRewardList, ExpireTime = m_user.DailyRewardExpireTime };
		}

		/// <summary>
		/// One slot of the wheel: free once a day, paid with cash after that; an ad spin is free and
		/// does not use up the free spin.
		/// </summary>
		IMessage dailyRewardClaim(DailyRewardClaimRequest m)
		{
			ensureWheel();
			if (m.isAD)
			{
				countAd(ADType.kDailyReward);
			}
			else
			{
				if (!m.isCash && m_user.LastDailyRewardClaimTime >= lastReset())
				{
					throw new RuleException(RequestErrorType.NotInApplicableTime);
				}
				if (m.isCash)
				{
					pay(ServerTables.DailyRewardPrice, 0);
				}
				m_user.LastDailyRewardClaimTime = m_now;
			}
			RewardInfo slot = m_user.DailyRewardList[m_random.Next(m_user.DailyRewardList.Count)];
			return new DailyRewardClaimResult { ResultRewardInfo = slot, RewardResult = grant(slot) };
		}

		IMessage missionInfo()
		{
			if (m_now > m_user.MissionExpireTime)
			{
				m_user.Missions = new List<MissionInfo>(Array.ConvertAll(ServerTables.DailyMissions, x => new MissionInfo { MissionID = x.ID }));
				m_user.MissionExpireTime = lastReset().AddDays(1);
			}
			return new MissionInfoResult { MissionInfoList = m_user.Missions, MissionExpireTime = m_user.MissionExpireTime };
		}

		IMessage missionReward(MissionRewardRequest m)
		{
			MissionInfo mission = m_user.Missions.Find(x => x.MissionID == m.MissionID);
			ServerTables.Quest quest = ServerTables.FindQuest(ServerTables.DailyMissions, m.MissionID);
			// IsClear: the reward is taken (the client's UIMissionItemData.IsAlreadyCleared).
			if (mission == null || quest == null || mission.IsClear || mission.Count < quest.Target)
			{
				throw new RuleException(RequestErrorType.NotInApplicableTime);
			}
			mission.IsClear = true;
			return new MissionRewardResult { RewardResult = grant(quest.Reward) };
		}

		IMessage achievementReward(AchievementRewardRequest m)
		{
			AchievementInfo achievement = m_user.Achievements.Find(x => x.AchievementID == m.AchievementID);
			ServerTables.Quest quest = ServerTables.FindQuest(ServerTables.Achievements, m.AchievementID);
			if (achievement == null || quest == null || achievement.Count < quest.Target)
			{
				throw new RuleException(RequestErrorType.NotInApplicableTime);
			}
			m_user.Achievements.Remove(achievement);
			AchievementRewardResult result = new AchievementRewardResult { RewardResult = grant(quest.Reward) };
			ServerTables.Quest next = ServerTables.FindQuest(ServerTables.Achievements, quest.NextID);
			if (next != null)
			{
				// The count goes on: the next tier counts the same thing further.
				result.NextAchievement = new AchievementInfo { AchievementID = next.ID, Count = achievement.Count };
				m_user.Achievements.Add(result.NextAchievement);
			}
			return result;
		}

		/// <summary>Once a day; days go 1 to 7 and then start at 1 again.</summary>
		IMessage attendanceReward(AttendanceRewardRequest m)
		{
			AttendanceInfo info = m_user.Attendance.Find(x => x.AttendanceID == m.AttendanceID);
			if (info == null)
			{
				info = new AttendanceInfo { AttendanceID = m.AttendanceID, Day = 1 };
				m_user.Attendance.Add(info);
			}
			if (info.RewardLastcheck >= lastReset())
			{
				throw new RuleException(RequestErrorType.NotInApplicableTime);
			}
			RewardInfo reward = ServerTables.AttendanceRewards[(Math.Max(info.Day, 1) - 1) % ServerTables.AttendanceRewards.Length];
			info.Day = info.Day >= 7 ? 1 : info.Day + 1;
			info.RewardLastcheck = m_now;
			return new AttendanceRewardResult { RewardResult = grant(reward) };
		}

		IMessage ad(ADRequest m)
		{
			countAd(m.adType);
			RewardInfo reward;
			return new ADResult { RewardResult = ServerTables.AdRewards.TryGetValue(m.adType, out reward) ? grant(reward) : new RewardResultInfo() };
		}

		void countAd(ADType type)
		{
			ADRequestInfo info = m_user.Ads.Find(x => x.ADType == type);
			if (info == null)
			{
				info = new ADRequestInfo { ADType = type, LastCheck = m_now };
				m_user.Ads.Add(info);
			}
			if (info.LastCheck < lastReset())
			{
				info.Count = 0;
			}
			info.Count++;
			info.LastCheck = m_now;
			progress(ServerTables.Goal.WatchAd, 1);
		}

		IMessage shareReward()
		{
			if (m_user.ShareLastCheck < lastReset())
			{
				m_user.ShareCount = 0;
			}
			if (m_user.ShareCount >= ServerTables.ShareDailyLimit)
			{
				throw new RuleException(RequestErrorType.NotInApplicableTime);
			}
			m_user.ShareCount++;
			m_user.ShareLastCheck = m_now;
			return new ShareRewardResult { RewardResult = grant(ServerTables.Reward(RewardType.kGold, ServerTables.ShareRewardGold)) };
		}

		/// <summary>
		/// Adds count to each of the user's open missions and achievements that count goal, and
		/// reports the changed ones in the result's UpdateInfo.
		/// </summary>
		void progress(ServerTables.Goal goal, int count)
		{
			if (count <= 0)
			{
				return;
			}
			if (m_now <= m_user.MissionExpireTime)
			{
				foreach (MissionInfo mission in m_user.Missions)
				{
					ServerTables.Quest quest = ServerTables.FindQuest(ServerTables.DailyMissions, mission.MissionID);
					if (quest != null && quest.Goal == goal && !mission.IsClear)
					{
						mission.Count = Math.Min(quest.Target, mission.Count + count);
						(m_update.MissionList ?? (m_update.MissionList = new List<MissionInfo>())).Add(mission);
					}
				}
			}
			foreach (AchievementInfo achievement in m_user.Achievements)
			{
				ServerTables.Quest quest = ServerTables.FindQuest(ServerTables.Achievements, achievement.AchievementID);
				if (quest != null && quest.Goal == goal)
				{
					achievement.Count += count;
					(m_update.AchivementList ?? (m_update.AchivementList = new List<AchievementInfo>())).Add(achievement);
				}
			}
		}

		#endregion

		#region Platform (Facebook), friends, rankings

		static string facebookId(PlatformInfo platform)
		{
			if (platform == null || platform.PlatformType != PlatformType.Facebook || platform.Payload == null)
			{
				return null;
			}
			return ProtobufUtility.Deserialize<FacebookInfo>(platform.Payload).FBID;
		}

		/// <summary>
		/// Links the Facebook id to the account. An id linked to another account is taken over only
		/// with IsOverwrite; otherwise the answer is SameUIDPlatformInfo.
		/// </summary>
		IMessage platformJoin(PlatformJoinRequestMessage m)
		{
			string fbId = facebookId(m.PlatformInfo);
			if (fbId == null)
			{
				throw new RuleException(RequestErrorType.NotInApplicableTime);
			}
			UserState linked = m_state.FindByFacebookId(fbId);
			if (linked != null && linked != m_user)
			{
				if (!m.IsOverwrite)
				{
					throw new RuleException(RequestErrorType.SameUIDPlatformInfo);
				}
				linked.FacebookId = null;
			}
			m_user.FacebookId = fbId;
			return new PlatformJoinResultMessage();
		}

		IMessage platformLoadAccount(PlatformLoadAccountRequestMessage m)
		{
			UserState linked = m_state.FindByFacebookId(facebookId(m.PlatformInfo));
			if (linked == null)
			{
				throw new RuleException(RequestErrorType.NotInApplicableTime);
			}
			return new PlatformLoadAccountResultMessage { ID = linked.Id, Password = linked.Password };
		}

		/// <summary>
		/// The users linked to the given Facebook ids. A friend id that no user has linked yet gets
		/// a seeded user (see seedFriend), so that a run has friends with progress to pass.
		/// </summary>
		IMessage platformFriendInfo(PlatformFriendInfoRequestMessage m)
		{
			List<FriendInfo> friends = new List<FriendInfo>();
			List<string> friendList = m.FriendList ?? new List<string>();
			for (int i = 0; i < friendList.Count; i++)
			{
				string fbId = friendList[i];
				UserState friend = m_state.FindByFacebookId(fbId) ?? seedFriend(fbId, i + 1);
				if (friend != null && friend != m_user)
				{
					friends.Add(new FriendInfo
					{
						UID = friend.UID,
						PlatformUID = friend.FacebookId,
						LastClearStage = friend.LastClearStage,
						CurrentCharacter = friend.CurrentCharacter,
						CharacterInfos = friend.Characters,
						StarScore = stars(friend)
					});
				}
			}
			return new PlatformFriendInfoResultMessage { FriendInfos = friends };
		}

		/// <summary>
		/// Stand-in only (the real server knows friends from their own sign-ins): a user linked to
		/// fbId, as a join makes it, who has cleared main stages 1 to n with n * 1000 points each;
		/// n is the friend's place in the request's list, so the first friend is the easiest to pass.
		/// </summary>
		UserState seedFriend(string fbId, int n)
		{
			join(new UserJoinRequestMessage { Id = "friend-" + fbId, Password = Guid.NewGuid().ToString("N") });
			UserState friend = m_state.FindById("friend-" + fbId);
			friend.FacebookId = fbId;
			friend.LastClearStage = n;
			for (int stage = 1; stage <= n; stage++)
			{
				friend.StageClears.Add(new StageClearInfo { PlayType = PlayType.Normal, Stage = stage, Score = n * 1000 });
			}
			return friend;
		}

		void resetLifeSend()
		{
			if (m_user.LifeSendInfo.LastSendTime < lastReset())
			{
				m_user.LifeSendInfo.SendCount = 0;
				m_user.LifeSendInfo.LifeSendFriendInfos.Clear();
			}
		}

		/// <summary>
		/// Puts a one-life post in each friend's mail, at most once a day per friend.
		/// </summary>
		IMessage platformSendLife(PlatformSendLifeRequestMessage m)
		{
			resetLifeSend();
			LifeSendInfo sent = m_user.LifeSendInfo;
			foreach (string uid in m.FriendList ?? new List<string>())
			{
				UserState friend = m_state.FindByUid(uid);
				if (friend == null || friend == m_user || sent.LifeSendFriendInfos.Exists(x => x.UID == uid))
				{
					continue;
				}
				friend.Posts.Add(newPost(PostType.kUserBox, ServerTables.Reward(RewardType.kLife, 1)));
				sent.LifeSendFriendInfos.Add(new LifeSendFriendInfo { UID = uid, SendCount = 1 });
				sent.SendCount++;
				sent.LastSendTime = m_now;
			}
			return new PlatformSendLifeResultMessage();
		}

		IMessage rankingFriends(RankingFriendsRequestMessage m)
		{
			List<ScoreInfo> scores = new List<ScoreInfo>();
			foreach (string uid in m.FriendList ?? new List<string>())
			{
				UserState friend = m_state.FindByUid(uid);
				StageClearInfo info = friend == null ? null : clearOf(friend, PlayType.Normal, m.Stage);
				if (info != null)
				{
					scores.Add(new ScoreInfo { UID = friend.UID, Score = info.Score });
				}
			}
			return new RankingFriendsResultMessage { ScoreInfos = scores };
		}

		/// <summary>The best 100 scores of a main stage, and the user's place (0 when not cleared).</summary>
		IMessage rankingGlobal(RankingGlobalRequestMessage m)
		{
			List<ScoreInfo> scores = new List<ScoreInfo>();
			foreach (UserState user in m_state.Users)
			{
				StageClearInfo info = clearOf(user, PlayType.Normal, m.Stage);
				if (info != null)
				{
					scores.Add(new ScoreInfo { UID = user.UID, Score = info.Score });
				}
			}
			scores.Sort((a, b) => b.Score.CompareTo(a.Score));
			long place = scores.FindIndex(x => x.UID == m_user.UID) + 1;
			return new RankingGlobalResultMessage { ScoreInfos = scores.GetRange(0, Math.Min(100, scores.Count)), userRanking = place };
		}

		/// <summary>One entry for each user who has cleared a weekly ranking stage.</summary>
		IMessage rankingMap()
		{
			List<RankingUserInfo> users = new List<RankingUserInfo>();
			foreach (UserState user in m_state.Users)
			{
				if (user.StageClears.Exists(x => x.PlayType == PlayType.Ranking))
				{
					users.Add(new RankingUserInfo());
				}
			}
			return new RankingMapResultMessage { RankingUserInfoList = users };
		}

		#endregion

		#region Characters, shop, decorations

		IMessage characterGacha(CharacterGachaBuyRequest m)
		{
			if (m.IsAD)
			{
				countAd(ADType.CharGacha);
			}
			else if (m.IsCoupon)
			{
				ItemInfo coupon = m_user.Items.Find(x => x.ItemID == ServerTables.GachaCouponItemID);
				if (coupon == null || coupon.Count < 1)
				{
					throw new RuleException(RequestErrorType.GachaFailed);
				}
				coupon.Count--;
			}
			else
			{
				pay(m.isDiscount ? ServerTables.GachaDiscountPrice : ServerTables.GachaPrice, 0);
			}
			CharacterInfo character = newCharacter(ServerTables.GachaCharacters[m_random.Next(ServerTables.GachaCharacters.Length)]);
			m_user.Characters.Add(character);
			return new CharacterGachaBuyResult { result = character };
		}

		/// <summary>Owned materials (at least CombineMaterialCount) and gold make one new character.</summary>
		IMessage characterCombine(CharacterCombineRequest m)
		{
			List<string> materials = m.MaterialCharacters ?? new List<string>();
			if (materials.Count < ServerTables.CombineMaterialCount)
			{
				throw new RuleException(RequestErrorType.NotEnoughPlayableChar);
			}
			if (!materials.TrueForAll(uid => m_user.Characters.Exists(x => x.UID == uid)))
			{
				throw new RuleException(RequestErrorType.InvalidMaterialMasterID);
			}
			pay(0, ServerTables.CombinePriceGold);
			m_user.Characters.RemoveAll(x => materials.Contains(x.UID));
			CharacterInfo character = newCharacter(ServerTables.GachaCharacters[m_random.Next(ServerTables.GachaCharacters.Length)]);
			m_user.Characters.Add(character);
			if (materials.Contains(m_user.CurrentCharacter))
			{
				m_user.CurrentCharacter = character.UID;
			}
			return new CharacterCombineResult { result = character };
		}

		IMessage characterChange(CharacterChangeRequest m)
		{
			if (!m_user.Characters.Exists(x => x.UID == m.UID))
			{
				throw new RuleException(RequestErrorType.InvalidMaterialMasterID);
			}
			m_user.CurrentCharacter = m.UID;
			return new CharacterChangeResult();
		}

		IMessage storeStockBuy(StoreStockBuyRequestMessage m)
		{
			KeyValuePair<int, RewardInfo> stock;
			if (!ServerTables.StoreStocks.TryGetValue(m.StockId, out stock))
			{
				throw new RuleException(RequestErrorType.GachaStockInvalid);
			}
			pay(stock.Key, 0);
			return new StoreStockBuyResultMessage { RewardResult = grant(stock.Value) };
		}

		IMessage decoBuy(DecoBuyRequest m)
		{
			if (m_user.Decos.Exists(x => x.DecoID == m.DecoID))
			{
				throw new RuleException(RequestErrorType.NotInApplicableTime);
			}
			pay(0, ServerTables.DecoPriceGold);
			m_user.Decos.Add(new DecoInfo { DecoID = m.DecoID, Index = -1 });
			return new DecoBuyResult();
		}

		/// <summary>Places the owned decorations at the given indexes; others are skipped.</summary>
		IMessage decoEquip(DecoEquipRequest m)
		{
			foreach (DecoInfo placed in m.decoList ?? new List<DecoInfo>())
			{
				DecoInfo owned = m_user.Decos.Find(x => x.DecoID == placed.DecoID);
				if (owned != null)
				{
					owned.Index = placed.Index;
				}
			}
			return new DecoEquipResult();
		}

		#endregion

		#region Rewards, currencies, lives, items

		/// <summary>Takes cash and gold; not enough of either is GachaFailed (not enough currency).</summary>
		void pay(int cash, int gold)
		{
			if (m_user.Cash < cash || m_user.Gold < gold)
			{
				throw new RuleException(RequestErrorType.GachaFailed);
			}
			m_user.Cash -= cash;
			m_user.Gold -= gold;
		}

		void refreshLife()
		{
			m_user.LifeInfo.Refresh(ServerTables.LifeRefreshAmount, ServerTables.LifeRefreshMinute * 60, ServerTables.MaxLife, m_now);
		}

		/// <summary>Items used: one of each listed item, or its Count when byCount.</summary>
		void useItems(List<ItemInfo> used, bool byCount)
		{
			foreach (ItemInfo item in used ?? new List<ItemInfo>())
			{
				ItemInfo owned = m_user.Items.Find(x => x.ItemID == item.ItemID);
				if (owned != null)
				{
					owned.Count = Math.Max(0, owned.Count - (byCount ? item.Count : 1));
				}
			}
		}

		RewardResultInfo grant(RewardInfo reward)
		{
			RewardResultInfo result = new RewardResultInfo();
			addReward(result, reward);
			apply(result);
			return result;
		}

		/// <summary>Adds what one RewardInfo gives to a RewardResultInfo (a new character gets its UID here).</summary>
		static void addReward(RewardResultInfo result, RewardInfo reward)
		{
			if (reward == null)
			{
				return;
			}
			switch (reward.RewardType)
			{
				case RewardType.kGold: result.Gold += reward.Amount; break;
				case RewardType.kCash: result.Cash += reward.Amount; break;
				case RewardType.kLife: result.Life += reward.Amount; break;
				case RewardType.UnlimitedLife: result.UnlimitedLife += reward.Amount; break;
				case RewardType.kItem:
					ItemInfo item = result.ItemInfos.Find(x => x.ItemID == reward.TypeID);
					if (item == null)
					{
						result.ItemInfos.Add(new ItemInfo { ItemID = reward.TypeID, Count = reward.Amount });
					}
					else
					{
						item.Count += reward.Amount;
					}
					break;
				case RewardType.kCharacterFull:
					for (int i = 0; i < Math.Max(1, reward.Amount); i++)
					{
						result.CharacterInfos.Add(newCharacter(reward.TypeID));
					}
					break;
			}
		}

		/// <summary>Gives a RewardResultInfo to the user, as the client's GiveReward does.</summary>
		void apply(RewardResultInfo reward)
		{
			m_user.Gold += reward.Gold;
			m_user.Cash += reward.Cash;
			refreshLife();
			m_user.LifeInfo.Value += reward.Life;
			refreshLife();
			m_user.Characters.AddRange(reward.CharacterInfos);
			foreach (ItemInfo item in reward.ItemInfos)
			{
				ItemInfo owned = m_user.Items.Find(x => x.ItemID == item.ItemID);
				if (owned == null)
				{
					m_user.Items.Add(new ItemInfo { ItemID = item.ItemID, Count = item.Count });
				}
				else
				{
					owned.Count += item.Count;
				}
			}
			if (reward.UnlimitedLife > 0)
			{
				m_user.UnlimitedLife = (m_user.UnlimitedLife > m_now ? m_user.UnlimitedLife : m_now).AddHours(reward.UnlimitedLife);
			}
			foreach (DecoInfo deco in reward.DecoInfos ?? new List<DecoInfo>())
			{
				if (!m_user.Decos.Exists(x => x.DecoID == deco.DecoID))
				{
					m_user.Decos.Add(deco);
				}
			}
		}

		static CharacterInfo newCharacter(int dataId)
		{
			return new CharacterInfo { DataID = dataId, UID = Guid.NewGuid().ToString("N") };
		}

		static PostInfo newPost(PostType type, RewardInfo reward)
		{
			return new PostInfo { UID = Guid.NewGuid().ToString("N"), PostType = type, Reward = reward };
		}

		static List<int> characterIds(UserState user)
		{
			List<int> ids = new List<int>();
			foreach (CharacterInfo character in user.Characters)
			{
				if (!ids.Contains(character.DataID))
				{
					ids.Add(character.DataID);
				}
			}
			return ids;
		}

		/// <summary>The latest daily refresh (DailyRefreshHour UTC) at or before now.</summary>
		DateTime lastReset()
		{
			DateTime reset = new DateTime(m_now.Year, m_now.Month, m_now.Day, ServerTables.DailyRefreshHour, 0, 0, DateTimeKind.Utc);
			return reset > m_now ? reset.AddDays(-1) : reset;
		}

		#endregion
	}
}

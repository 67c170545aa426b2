/*
 * Declares the answer codes as an int-backed enum with explicit values: zero for kSucceed, the
 * rest grouped into numeric blocks.
 */
namespace BPProtocol
{
	/// <summary>
	/// The server's answer code. kSucceed is success; the numbered errors carry the codes the
	/// client's comments give, the others numbers of their own.
	/// </summary>
	public enum RequestErrorType
	{
		/// <summary>
		/// WriteRequestErrorType and ReadRequestErrorType match on these members and hard-code
		/// their numbers, so a member added here needs a case in both or writing it throws, and
		/// changing a value here alone leaves its wire number unchanged.
		/// </summary>
		kSucceed = 0,
		kInvalidAuthKey = 1,
		kKeyAuthenticationFailed = 2,
		kKeyUserIDNotMatched = 3,
		kFailedRequestBattleStage = 4,
		/// <summary>
		/// The jump from 4 to 1002 leaves 5 through 1001 without members; a code such as 1001 has
		/// no case in the reader and throws there.
		/// </summary>
		NotInApplicableTime = 1002,
		SessionKeyInvalid = 1006,
		InvalidStageClearSet = 100001,
		SameUIDPlatformInfo = 101001,
		FreeGachaAlreadyCompleted = 200001,
		FreeGachaLimitCountExceeded = 200002,
		FreeGachaNotCompleted = 200003,
		FreeGachaStockInvalid = 200004,
		GachaStockInvalid = 200005,
		GachaFailed = 200006,
		GachaNotInEventTime = 200009,
		NotInCombineTime = 300001,
		CombinePeriodExpired = 300002,
		NotEnoughPlayableChar = 300003,
		InvalidCombineResult = 300004,
		InvalidMaterialMasterID = 300005,
		InvalidCombineID = 300006,
		CharacterChangeFail = 400003,
		NotJoinScrum = 500001,
		iap_key_is_not_present = 600001,
		iap_key_is_in_state_consumed = 600002,
		iap_key_is_not_unclean_state = 600003,
		iap_key_is_in_state_invalidated = 600004,
		iap_key_is_in_state_validated = 600005,
		iap_key_is_not_user_uid = 600006,
		iap_key_is_not_match = 600007,
		BetaAlreadySalesStateError = 700001,
		BetaAlreadySalesRefundError = 700002,
		BetaIAPConfirmError = 700003,
		BetaIAPAddRewardError = 700004,
		BetaIAPSaveReceiptError = 700005,
		BetaUpdateSalesStateError = 700006,
		BetaIAPDataNotFoundError = 700007,
		server_maintenance = 900001,
		RESPONSE_TIMEOUT = 900002
	}
}

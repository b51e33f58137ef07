/*
 * Wraps game server calls in coroutines that build a query string, send it through ExtWWW with the
 * server prefix, and turn the JSON reply into an APIResult passed to a callback. Most endpoint
 * methods pick one path: plain request, requestCached (keeps OK results in CacheExp for some
 * seconds), requestWithRetry (loops behind a retry dialog) or RequestWithRetryNoDialog (loops
 * silently). request also measures the server clock offset and reacts to special statuses by
 * opening a CommonDialog, loading scenes and latching the first interruption status, which the
 * retry loops then return instead of their own result. Calls that change data remove the matching
 * cache entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class APIManager : SingletonMonoBehaviour<APIManager>
{
	/// <summary>
	/// Server UTC minus client UTC, refreshed by request from each reply whose access time parses;
	/// it stays zero until the first such reply.
	/// </summary>
	private System.TimeSpan timeSpanBetweenServerAndClient = System.TimeSpan.Zero;


	private System.DateTime utcNowDateTimeOnClient {
		get {
			return System.DateTime.UtcNow;
		}
	}


	/// <summary>
	/// Estimates the server's current UTC from the client clock plus the last measured offset; with
	/// a measured +5s offset, a client time of 11:00:00 gives 11:00:05.
	/// </summary>
	public System.DateTime UtcNowDateTimeOnServer {
		get {
			return System.DateTime.UtcNow + timeSpanBetweenServerAndClient;
		}
	}


	/// <summary>
	/// Fixed nine-hour offset that the server's local timestamps are assumed to carry;
	/// GetUtcDateTimeOnServer subtracts it.
	/// </summary>
	private static System.TimeSpan utcOffsetOnServer = new System.TimeSpan (9, 0, 0);

	/// <summary>
	/// Returns null when the string does not parse (including null input); otherwise shifts the
	/// parsed local time back by nine hours, so a parsed 12:00 becomes 03:00 the same day.
	/// </summary>
	public System.DateTime? GetUtcDateTimeOnServer(string localTimeStrOnServer) {

		System.DateTime? utcTime = null;
		System.DateTime localTime;

		if (System.DateTime.TryParse (localTimeStrOnServer, out localTime)) {
			utcTime = localTime - utcOffsetOnServer;
		}

		return utcTime;
	}

	/// <summary>
	/// A null server time leaves the previous offset in place, so one reply without a usable access
	/// time does not reset the clock estimate.
	/// </summary>
	private void updateTimeSpanBetweenServerAndClient(System.DateTime? utcNowTimeOnServer, System.DateTime utcNowTimeOnClient) {

		if (utcNowTimeOnServer != null) {
			this.timeSpanBetweenServerAndClient = (System.DateTime)utcNowTimeOnServer - utcNowTimeOnClient;
		}
	}

	/// <summary>
	/// Gates the version-up, fatal, warn and date-change dialogs: the first of them sets it and no
	/// code in this class clears it, so later calls to those openers return at once.
	/// </summary>
	bool isOpenDialog = false;

	/// <summary>
	/// Latches the first special status that request records through SetInterruptionStatus; while
	/// it is not OK the retry loops stop and report it, and OpenRetryDialog does nothing.
	/// </summary>
	private APIResult.STATUS InterruptionStatus = APIResult.STATUS.OK;
	
	private string InterruptionMessage = string.Empty;

	CacheExp cache = CacheExp.getInstance (); 
	
	/// <summary>
	/// Objects registered through RetryObject; SendRetry messages each one once and then empties
	/// the list.
	/// </summary>
	List<GameObject> RetryObjectList = new List<GameObject> ();

	public override void Awake ()
	{
		base.Awake ();
		// Drops any leftover RETRY_API entry in Cache when the singleton starts.
		Cache.getInstance ().remove (Defs.CACHE_KEY.RETRY_API);
	}
	
	/// <summary>
	/// Serializes the Dictionary, List and long values produced by MiniJSON back to JSON text for
	/// logging, recursing into containers. Only long counts as a number; anything else, including
	/// int and double, is converted with Convert.ToString and wrapped in quotes. For example a
	/// dictionary {"a": 1L, "b": ["x"]} becomes {"a":1,"b":["x"]}.
	/// </summary>
	public static string dumpJson(System.Object target)
	{
		var json = string.Empty;
		var jsonDict = target as Dictionary<string, System.Object>;
		var jsonList = target as List<System.Object>;
		var jsonNum = target as long?;
		if (jsonDict != null) {
			json += "{";
			foreach (var tu in jsonDict)
			{
				json += "\"" + tu.Key +"\":";
				json += dumpJson(tu.Value) + ",";
			}
			// Each entry appended a trailing comma, so the last one is removed before closing; an
			// empty dictionary never adds one and gives "{}".
			if (json.EndsWith(",", System.StringComparison.CurrentCulture)) {
				json = json.Remove(json.Length-1);
			}
			json += "}";
		} else if (jsonList != null) {
			json += "[";
			foreach (var tu in jsonList)
			{
				json += dumpJson(tu) + ",";
			}
			if (json.EndsWith(",", System.StringComparison.CurrentCulture)) {
				json = json.Remove(json.Length-1);
			}
			json += "]";
		} else if (jsonNum != null) {
			json = System.Convert.ToString(target);
		} else {
			json = "\""+System.Convert.ToString(target)+"\"";
		}
		
		return json;
	}

	private void ClearCacheExp (string url) {
				// Builds the same key as clearCacheExp and requestCached, since concatenating the
				// enum with a string also uses its ToString name.
				var CACHE_KEY = Defs.CACHE_EXP_KEY.API.ToString () + url;
				cache.remove (CACHE_KEY);
	}

	public IEnumerator EvolutionComp(string evoid, string uuid_base, string[] uuid_list, System.Action<APIResult> callback)
	{
		yield return StartCoroutine(this.requestWithRetry(Api.Url.EXE_UNIT_EVO + "&id=" + evoid + "&base=" + uuid_base + "&mtrl=" + string.Join(",", uuid_list), callback));
	}
	
	public IEnumerator PowerupComp(string uuid_base, string[] uuid_list, System.Action<APIResult> callback)
	{
		yield return StartCoroutine(this.requestWithRetry(Api.Url.EXE_UNIT_COMP + "&base=" + uuid_base + "&mtrl=" + string.Join(",", uuid_list), callback));
	}

	public IEnumerator PublishDeviceCode(System.Action<APIResult> callback) {
		yield return StartCoroutine(this.request(Api.Url.EXE_PUBLISH_DEVICE_CODE, callback));
	}

	public IEnumerator GetMyUserInfo(System.Action<APIResult> callback) {
		yield return StartCoroutine(this.requestCached(Api.Url.GET_USER_INFO, Defs.CACHE_EXPIRE_TIME_API_USER_INFO, callback));
	}

	public void ClearUserInfoCache() {
		ClearCacheExp (Api.Url.GET_USER_INFO);
	}

	public void ClearUnitBookListCache() {
		ClearCacheExp (Api.Url.GET_UNIT_BOOK_LIST);
	}

	public IEnumerator GetUserDetail(string screen_id, System.Action<APIResult> callback) {
		yield return StartCoroutine(this.request(Api.Url.GET_USER_DETAIL + "&screen_id=" + screen_id, callback));
	}

	public void ClearQuestList() {
		ClearCacheExp (Api.Url.GET_QUEST_LIST);
	}

	public IEnumerator GetQuestList(System.Action<APIResult> callback) {
		yield return StartCoroutine(this.requestCached(Api.Url.GET_QUEST_LIST, Defs.CACHE_EXPIRE_TIME_API_QUEST, callback));
	}

	public IEnumerator GetUserSupporterList(System.Action<APIResult> callback) {
		// Supporter list is cached for 30 seconds only.
		yield return StartCoroutine(this.requestCached(Api.Url.GET_USER_SUPPORTER_LIST, 30, callback));
	}

	public void ClearUserSupporterListCache() {
		clearCacheExp (Api.Url.GET_USER_SUPPORTER_LIST);
	}

	public IEnumerator GetUserSupporter(int mid, System.Action<APIResult> callback) {
		yield return StartCoroutine(this.request(Api.Url.GET_USER_SUPPORTER + "&mid=" + mid, callback));
	}

	public IEnumerator GetUserTeamDetailList(System.Action<APIResult> callback)
	{
		// Cached for an hour; the wrapper logs the dumped data before passing the result on, on
		// cache hits as well as misses.
		yield return StartCoroutine(this.requestCached(Api.Url.GET_USER_TEAM_DETAIL_LIST, (60 * 60), delegate(APIResult temp) {
			Lg.d(APIManager.dumpJson(temp.data));
			callback(temp);
		}));
	}

	public IEnumerator GetUserTeamList(System.Action<APIResult> callback) {
		yield return StartCoroutine(this.request(Api.Url.GET_USER_TEAM_LIST, callback));
	}
	public IEnumerator GetUserTeam(int mid, System.Action<APIResult> callback) {
		yield return StartCoroutine(this.request(Api.Url.GET_USER_TEAM + "&mid=" + mid, callback));
	}

	public IEnumerator GetUserUnitList(System.Action<APIResult> callback) {
		yield return StartCoroutine(this.request(Api.Url.GET_USER_UNIT_LIST, callback));
	}

	public IEnumerator GetUserUnit(int u_unit_id, System.Action<APIResult> callback) {
		yield return StartCoroutine(this.request(Api.Url.GET_USER_UNIT + "&u_unit_id=" + u_unit_id, callback));
	}

	public IEnumerator GetUnitBookList(System.Action<APIResult> callback) {
		// 30 * 60 keeps the unit book list for 1800 seconds.
		yield return StartCoroutine(this.requestCached(Api.Url.GET_UNIT_BOOK_LIST, 30 * 60, callback));
	}

	public IEnumerator GetUnitEvolveList(System.Action<APIResult> callback) {
		yield return StartCoroutine(this.request(Api.Url.GET_UNIT_EVOLVE_LIST, callback));
	}

	public IEnumerator GetUserFriendList(System.Action<APIResult> callback) {
		yield return StartCoroutine(this.requestCached(Api.Url.GET_USER_FRIEND_LIST, Defs.CACHE_EXPIRE_TIME_API_FRIEND_LIST, callback));
	}

	public IEnumerator GetUserFriendListOnce(System.Action<APIResult> callback) {
		// Shares the cache key with GetUserFriendList, so a result stored by either serves both;
		// this one passes false as the retry argument on a miss.
		yield return StartCoroutine(this.requestCachedNoRetry(Api.Url.GET_USER_FRIEND_LIST, Defs.CACHE_EXPIRE_TIME_API_FRIEND_LIST, callback));
	}

	public IEnumerator ApplyUserFriend(int mid, System.Action<APIResult> callback) {
		yield return StartCoroutine(this.request(Api.Url.APPLY_USER_FRIEND + "&mid=" + mid, callback));
	}

	public IEnumerator UnitRemoveNew(string uuid, System.Action<APIResult> callback) {
		yield return StartCoroutine(this.request(Api.Url.SET_UNIT_NEW_FLAG + "&id=" + uuid + "&flg=0", callback));
	}

	public IEnumerator UnitLockOnce(string uuid, bool isLock, System.Action<APIResult> callback) {
		// The third argument, false, is handed to AddAuthcodeWWW as its retry flag instead of the
		// default true.
		yield return StartCoroutine(this.request(Api.Url.EXE_UNIT_LOCK + "&id=" + uuid + "&lock=" + (isLock ? "1" : "0"), callback, false));
	}

	public IEnumerator SendSerialPresent(string mid, string key, string serid, System.Action<APIResult> callback){
		yield return StartCoroutine (request (Api.Url.EXE_SEND_SERIAL_PRESENT + "&mid=" + mid + "&key=" + key + "&serid=" + serid, callback));
	}

	public IEnumerator InvitePresent(string screen_id, System.Action<APIResult> callback){
		yield return StartCoroutine (request (Api.Url.EXE_INVITE_PRESENT + "&id=" + screen_id, callback));
	}

	#region Tutorial API(返却値低レベル)
	public IEnumerator TutorialSetInitData(System.Action<APIResult> callback)
	{
		yield return StartCoroutine (request (Api.Url.TUTORIAL_SET_INIT_DATA, callback));
	}

    public IEnumerator TutorialSetInitCardDeck(string element_id, System.Action<APIResult> callback)
    {
        yield return StartCoroutine(request(Api.Url.TUTORIAL_SET_INIT_CARD_DECK + "&element=" + element_id, callback));
    }
	
	public IEnumerator TutorialGetSupporterData(string tuto_quest_id, System.Action<APIResult> callback)
    {
		// The tutorial quest id is part of the URL and therefore of the cache key, so each id is
		// cached separately for 30 seconds.
		yield return StartCoroutine (requestCached (Api.Url.TUTORIAL_GET_SUPPORTER_LIST + "&id=" + tuto_quest_id, 30, callback));
    }
	
	public IEnumerator TutorialGetGachaInfo(System.Action<APIResult> callback)
	{
		yield return StartCoroutine(this.request(Api.Url.TUTORIAL_GET_GACHA_INFO, callback));
	}
	
	public IEnumerator TutorialGachaEXE(System.Action<APIResult> callback)
	{
		yield return StartCoroutine(this.request(Api.Url.TUTORIAL_EXE_GACHA, callback));
	}
	
    public IEnumerator TutorialGetQuestGame(int tutorial_id, System.Action<APIResult> callback)
    {
		yield return StartCoroutine(this.requestWithRetry(Api.Url.TUTORIAL_GET_GAME_DATA + "&id=" + tutorial_id, callback));
    }
   
	public IEnumerator TutorialGetQuestGameResult(int tutorial_id, System.Action<APIResult> callback)
    {
		yield return StartCoroutine(this.requestWithRetry(Api.Url.TUTORIAL_EXE_GAME_RESULT + "&id=" + tutorial_id, callback));
    }
	#endregion
	
	
	/// <summary>
	/// A mid of zero or less sends an empty mid value, so mid 0 with accept 1 gives
	/// "&amp;mid=&amp;accept=1". The friend list cache is removed only after the request coroutine
	/// completes, so the next GetUserFriendList fetches fresh data.
	/// </summary>
	public IEnumerator RegUserFriend(int mid, int accept, System.Action<APIResult> callback) {
		var url = Api.Url.REG_USER_FRIEND;
		var param1 = string.Empty;
		
		if (mid <= 0) {			
			param1 = "&mid=";
		} else {		
			param1 = "&mid=" + mid;
		}
		var param2 = "&accept=" + accept;
		
		url = url + param1 + param2;
		Lg.d (url);
		yield return StartCoroutine (request (url, callback));

		clearCacheExp (Api.Url.GET_USER_FRIEND_LIST);
	}

	public IEnumerator DelUserFriend(int mid, System.Action<APIResult> callback) {
		var url = Api.Url.DEL_USER_FRIEND;
		var param1 = "&mid=" + mid;
		url = url + param1;
		// Waits for the server reply before removing the cached friend list, as RegUserFriend and
		// FavUserFriend also do.
		yield return StartCoroutine (request (url, callback));
		clearCacheExp (Api.Url.GET_USER_FRIEND_LIST);
	}
	
	public IEnumerator FavUserFriend(int mid, int fav, System.Action<APIResult> callback) {
		var url = Api.Url.FAV_USER_FRIEND;
		var param1 = "&mid=" + mid;
		param1 = param1 + "&fav=" + fav;
		url = url + param1;
		yield return StartCoroutine (request (url, callback));
		clearCacheExp (Api.Url.GET_USER_FRIEND_LIST);
	}

	public IEnumerator SetUserName(string userName, System.Action<APIResult> callback) 
	{
		var url = Api.Url.SET_USER_NAME;
		var param1 = "&name=" + userName;
		url = url + param1;
		yield return StartCoroutine (request (url, callback));
	}
	
	public IEnumerator GetPresentList(System.Action<APIResult> callback) 
	{
		var url = Api.Url.GET_PRESENT_LIST;
		yield return StartCoroutine (request (url, callback));
	}
	
	public IEnumerator GetPresentListOnce(System.Action<APIResult> callback) 
	{
		var url = Api.Url.GET_PRESENT_LIST;
		yield return StartCoroutine (request (url, callback, false));
	}
	
	public IEnumerator SendPresent(string type, string present_id, System.Action<APIResult> callback) 
	{
		var url = Api.Url.SEND_PRESENT;
		var param1 = "&type=" + type;
		var param2 = "&pid=" + present_id;
		url = url + param1 + param2;
		// Goes through requestWithRetry, so the callback runs only after a non-RETRY reply or an
		// interruption.
		yield return StartCoroutine (requestWithRetry (url, callback));
	}
	
	public IEnumerator SetPushStatus(string flg, System.Action<APIResult> callback) 
	{
		var url = Api.Url.SET_PUSH_STATUS;
		var param1 = "&flg=" + flg;
		url = url + param1;
		yield return StartCoroutine (request (url, callback));
	}

	public IEnumerator GetBootInfo(System.Action<APIResult> callback) {
		yield return StartCoroutine(this.requestWithRetry(Api.Url.GET_BOOT_INFO, callback));
	}

	public IEnumerator GetCampaignInfo(System.Action<APIResult> callback) {
		yield return StartCoroutine(this.requestWithRetry(Api.Url.GET_CAMPAIGN_INFO, callback));
	}

	public IEnumerator GetString(string key, System.Action<APIResult> callback) {
		yield return StartCoroutine(this.request(Api.Url.GET_STRING + "&key=" + key, callback));
	}

	public IEnumerator GetQuestGame(int stage_id,string supporter,string s_unit_id ,System.Action<APIResult> callback)
    {
		yield return StartCoroutine(this.requestWithRetry(Api.Url.GET_QUEST_GAME_DATA + "&id=" + stage_id + "&supporter=" + supporter + "&s_unit_id=" + s_unit_id , callback));
    }

	public IEnumerator ExeQuestGameResult(string resultStrEnc, System.Action<APIResult> callback)
	{
		yield return StartCoroutine(this.requestWithRetry(Api.Url.EXE_QUEST_GAME_RESULT + "&param=" + resultStrEnc, callback));
	}

	public IEnumerator ExeQuestGameContinue(string id, System.Action<APIResult> callback)
	{
		// Uses the silent loop: a RETRY reply is re-sent every 0.125 seconds with no dialog and no
		// limit on attempts.
		yield return StartCoroutine(RequestWithRetryNoDialog(Api.Url.EXE_QUEST_GAME_CONTINUE + "&id=" + id, callback));
	}

	public IEnumerator SetBeforeGameData(System.Action<APIResult> callback, string team_number, string mid)
	{
		var url = Api.Url.SET_BEFORE_GAME_DATA;
		var param1 = "&team=" + team_number;
		var param2 = "&supporter=" + mid;
		
		url = url + param1 + param2;	
		yield return StartCoroutine(this.request(url, callback));
	}
	
	public IEnumerator SellUnit(string[] unitids, System.Action<APIResult> callback) 
	{
		// The unit list cache is removed after the retry loop has produced a final result.
		yield return StartCoroutine(requestWithRetry(Api.Url.EXE_UNIT_SELL + "&id=" + string.Join(",", unitids), callback));
		clearCacheExp (Api.Url.GET_USER_UNIT_LIST);
	}

	#region Debug
	public IEnumerator AddUnit(string uid, System.Action<string> callback) {
		ExtWWW ext = new ExtWWW ();
		// Calls ExtWWW directly with no APIResult parsing, so the callback receives the raw
		// response text and no status handling or dialogs apply.
		yield return StartCoroutine (ext.AddAuthcodeWWW (Api.Url.SERVER + Api.Url.ADD_UNIT_DEBUG +"&cid="+uid, null, true));
		clearCacheExp (Api.Url.GET_USER_UNIT_LIST);
		callback (ext.GetWwwStr ());
	}

	public IEnumerator AddUnit(System.Action<string> callback) {
		ExtWWW ext = new ExtWWW ();
		yield return StartCoroutine (ext.AddAuthcodeWWW (Api.Url.SERVER + Api.Url.ADD_UNIT_DEBUG, null, true));
		clearCacheExp (Api.Url.GET_USER_UNIT_LIST);

		//refreshUserUnit
		SingletonMonoBehaviour<UnitDataManager>.Instance.refreshUserUnit();

		callback (ext.GetWwwStr ());
	}
	#endregion

	//レベルアップマスター取得
	public IEnumerator GetUnitLvUpMaster(System.Action<APIResult> callback){
		yield return StartCoroutine (request (Api.Url.GET_UNIT_LV_UP_TABLE, callback));
	}

	/// <summary>
	/// teamlist needs at least Defs.DECK_MAX entries or indexing throws; with two decks the query
	/// reads "&amp;active=1&amp;team1=a,b&amp;team2=c". The request is started without waiting, so
	/// the team detail cache is removed as soon as the request starts, before its reply arrives.
	/// </summary>
	public void SetUnitTeamList(int active, List<string[]> teamlist, System.Action<APIResult> callback)
	{	
		var work = "&active=" + active;
		for (var i = 0; i < Defs.DECK_MAX; i++) {
			work = work + "&team" + (i + 1) + "=" + string.Join(",", teamlist[i]);			
		}
		StartCoroutine(this.request(Api.Url.SET_UNIT_TEAM_LIST + work, callback));
		cache.remove (Defs.CACHE_EXP_KEY.API + Api.Url.GET_USER_TEAM_DETAIL_LIST);
	}

	public IEnumerator GetMaintenanceStatus(System.Action<APIResult> callback)
	{
		yield return StartCoroutine(this.request(Api.Url.GET_MAINTENANCE_STATUS, callback));
	}

	public IEnumerator ChkDateChangeOnce(System.Action<APIResult> callback)
	{
		yield return StartCoroutine(this.request(Api.Url.CHK_DATE_CHANGE, callback, false));
	}

	public void OpenContact() {
		ExtWWW ext = new ExtWWW ();
		// The contact page is opened in the external browser with a key taken from ExtWWW appended
		// as a parameter.
		string key = ext.OpenContactKey ();
		string param2 = "&key=" + key;
		Application.OpenURL(Api.Url.SERVER + Api.Url.OPEN_CONTACT + param2);
	}


	#region request
	private void clearCacheExp (string url) {
		cache.remove (Defs.CACHE_EXP_KEY.API + url);
	}
	
	/// <summary>
	/// Looks up the APIResult stored under the API prefix plus the URL; on a miss it runs request
	/// and stores the result for expire_time_sec seconds only when its status is OK, so failures
	/// are fetched again on the next call. A hit returns the stored object, with the server and
	/// client times from the original fetch.
	/// </summary>
	private IEnumerator requestCached(string url, int expire_time_sec, System.Action<APIResult> resultCallback) {
		var result = (APIResult)null;
		var CACHE_KEY = Defs.CACHE_EXP_KEY.API + url;
		object temp = null;
		if ((temp = cache.get(CACHE_KEY)) == null){
			Lg.d("cache miss:" + url);
			yield return StartCoroutine(this.request(url, delegate(APIResult value) { result = value; }));
			if (result != null && result.apiStatus == APIResult.STATUS.OK)
			{
				cache.set(CACHE_KEY, result, expire_time_sec);
			}
		} else {
			Lg.d ("cache hit:" + url);
			result = (APIResult)temp;
		}
		if (resultCallback != null) {
			resultCallback(result);
		}
	}

	/// <summary>
	/// Same cache flow as requestCached, but a miss sends the request with a false retry flag.
	/// </summary>
	private IEnumerator requestCachedNoRetry(string url, int expire_time_sec, System.Action<APIResult> resultCallback) {
		var result = (APIResult)null;
		var CACHE_KEY = Defs.CACHE_EXP_KEY.API + url;
		object temp = null;
		if ((temp = cache.get(CACHE_KEY)) == null){
			Lg.d("cache miss:" + url);
			yield return StartCoroutine(this.request(url, delegate(APIResult value) { result = value; }, false));
			if (result != null && result.apiStatus == APIResult.STATUS.OK)
			{
				cache.set(CACHE_KEY, result, expire_time_sec);
			}
		} else {
			Lg.d ("cache hit:" + url);
			result = (APIResult)temp;
		}
		if (resultCallback != null) {
			resultCallback(result);
		}
	}

	
	/// <summary>
	/// Request the specified url and resultCallback.
	/// </summary>
	/// <param name='url'>
	/// URL.
	/// </param>
	/// <param name='resultCallback'>
	/// Result callback.
	/// </param>
	private IEnumerator request(string url, System.Action<APIResult> resultCallback) {
		// Default overload: passes true as the retry flag to AddAuthcodeWWW.
		return request (url, resultCallback, true);
	}

	/// <summary>
	/// Sends one request and always calls resultCallback once, on every path including the early
	/// exits. A non-empty error string from ExtWWW becomes RETRY; a non-OK HTTP status becomes
	/// FATAL and returns before any status handling; otherwise the JSON's api_status names an
	/// APIResult.STATUS value and the status decides which dialog or scene change follows.
	/// </summary>
	private IEnumerator request(string url, System.Action<APIResult> resultCallback, bool isRetry)
	{
		var result = (APIResult)null;
		var jsonresult = (Dictionary<string, object>)null;
		ExtWWW ext = new ExtWWW ();
		Lg.d ("REQUEST:" + url);
		yield return StartCoroutine (ext.AddAuthcodeWWW (Api.Url.SERVER + url, null, isRetry));
		Lg.d ("RESPONSE:" + url);
		Lg.d (ext.GetWwwStr ());
		result = new APIResult();

		if (string.IsNullOrEmpty(ext.GetErrorStr()))
		{
			result.httpStatus = ext.status;
			if (result.httpStatus != System.Net.HttpStatusCode.OK || ext.GetErrorStr().Length > 0)
			{
				result.apiStatus = APIResult.STATUS.FATAL;
				if (resultCallback != null) resultCallback(result);
				yield break;
			}

			// MiniJSON yields null when the body is not a JSON object, and the lookups below then
			// throw, which ends as FATAL.
			jsonresult = MiniJSON.Json.Deserialize(ext.GetWwwStr()) as Dictionary<string, object>;

			result.data = jsonresult;

			try
			{
				// Parse matches the api_status text to an enum name, and a missing key or unknown
				// name throws; each exception type caught below sets the status to FATAL, so a
				// malformed reply shows the fatal dialog.
				result.apiStatus = (APIResult.STATUS)System.Enum.Parse(typeof(APIResult.STATUS), System.Convert.ToString(jsonresult["api_status"]));
				result.apiMessage = System.Convert.ToString(jsonresult["api_message"]);
				// An accsess_time that does not parse gives a null serverTime, which leaves the
				// clock offset unchanged.
				result.serverTime = GetUtcDateTimeOnServer(System.Convert.ToString(jsonresult["accsess_time"]));
				result.clientTime = utcNowDateTimeOnClient;
				updateTimeSpanBetweenServerAndClient(result.serverTime, result.clientTime);
			}
			catch (System.ArgumentException e)
			{
				Lg.e(e.ToString());
				result.apiStatus = APIResult.STATUS.FATAL;
			}
			catch (System.NullReferenceException e)
			{
				Lg.e(e.ToString());
				result.apiStatus = APIResult.STATUS.FATAL;
			}
			catch (System.InvalidCastException e)
			{
				Lg.e(e.ToString());
				result.apiStatus = APIResult.STATUS.FATAL;
			}
			catch (System.Exception e)
			{
				Lg.e(e.ToString());
				result.apiStatus = APIResult.STATUS.FATAL;
			}
		}
		else
		{
			result.apiStatus = APIResult.STATUS.RETRY;
		}

		int tmp_width = 0;
		int tmp_height = 0;

		if (result.apiStatus == APIResult.STATUS.MAINTENANCE)
		{
			// Loads the Maintenance scene after clearing caches and managers and returns early; if
			// already in that scene it falls through and simply reports the result.
			if (Application.loadedLevelName != "Maintenance")
			{
				clearObject();
				Application.LoadLevel("Maintenance");
				if (resultCallback != null) resultCallback(result);
				yield break;
			}
		}
		else if (result.apiStatus == APIResult.STATUS.TAKED_OVER	)
		{
			// Only the first special status opens a dialog and is latched; with one already
			// recorded, later ones are passed to the callback without UI.
			if (InterruptionStatus == APIResult.STATUS.OK)
			{
				tmp_width = 600;
				tmp_height = 400;
				OpenWarnDialog(result.apiMessage, tmp_width, tmp_height,string.Empty);
				SetInterruptionStatus(result);
			}
		}
		else if (result.apiStatus == APIResult.STATUS.APP_VER_UP)
		{
			if (InterruptionStatus == APIResult.STATUS.OK)
			{
				// request passes the server's api_message here, so that message is the address
				// OpenVersionUpDialog opens.
				OpenVersionUpDialog(result.apiMessage);
				SetInterruptionStatus(result);
			}
		}
		else if (result.apiStatus == APIResult.STATUS.REBOOT)
		{
			// REBOOT is gated by scene, not by the latched status: on Boot or Title it neither
			// opens a dialog nor records anything; elsewhere the warn dialog's OK loads Boot.
			if (Application.loadedLevelName != "Boot" &&
			    Application.loadedLevelName != "Title")
			{
				tmp_width = 600;
				tmp_height = 175;
				OpenWarnDialog(result.apiMessage, tmp_width, tmp_height, "Boot");
				SetInterruptionStatus(result);
			}
		}
		else if (result.apiStatus == APIResult.STATUS.FATAL)
		{
			if (InterruptionStatus == APIResult.STATUS.OK)
			{
				OpenFatalErrorDialog();
				SetInterruptionStatus(result);
			}
		}
		else if (result.apiStatus == APIResult.STATUS.BAN)
		{
			if (InterruptionStatus == APIResult.STATUS.OK)
			{
				tmp_width = 600;
				tmp_height = 400;
				OpenWarnDialog(result.apiMessage, tmp_width, tmp_height, string.Empty);
				SetInterruptionStatus(result);
			}
		}
		else if (result.apiStatus == APIResult.STATUS.TIME_ERROR) {
						if (InterruptionStatus == APIResult.STATUS.OK) {
							tmp_width = 600;
							tmp_height = 175;
							OpenWarnDialog (result.apiMessage, tmp_width, tmp_height, string.Empty);
							SetInterruptionStatus (result);
						}
				}
				

		if (resultCallback != null) resultCallback(result);
	}
	#endregion

	public APIResult.STATUS GetInterruptionStatus()
	{
		return InterruptionStatus;
	}

	/// <summary>
	/// Keeps only the first status and message; once a non-OK status is stored, later calls change
	/// nothing.
	/// </summary>
	private void SetInterruptionStatus(APIResult result)
	{
		if (InterruptionStatus == APIResult.STATUS.OK)
		{
			InterruptionStatus = result.apiStatus;
			InterruptionMessage = result.apiMessage;
		}
	}

	/// <summary>
	/// Loops until a reply is neither null nor RETRY. After each send, a latched interruption ends
	/// the loop with a synthetic result carrying that status and message. On RETRY the dialog opens
	/// and ret keeps the RETRY reply, so the loop polls every 0.5 seconds until the retry button
	/// sets ret to null and a new request goes out. resultCallback is called without a null check
	/// and must be non-null.
	/// </summary>
	private IEnumerator requestWithRetry(string url, System.Action<APIResult> resultCallback) 
	{
		var ret = (APIResult)null;
		do
		{
			if (ret == null)
			{
				yield return StartCoroutine(this.request(url, delegate(APIResult data) { ret = data; }));
				if (InterruptionStatus != APIResult.STATUS.OK)
				{
					ret = new APIResult();
					ret.apiStatus = InterruptionStatus;
					ret.apiMessage = InterruptionMessage;
					break;
				}
				if (ret.apiStatus == APIResult.STATUS.RETRY)
				{
					// The empty cancel delegate is not null, so OpenRetryDialog binds its own
					// handler to the second button, which clears shared state and loads Title.
					SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog(delegate() {
						ret = null;
					}, delegate() {
					});
					yield return new WaitForSeconds(0.125f);
				}
			}
			else
			{
				yield return new WaitForSeconds(0.5f);
			}
		}
		while (ret == null || ret.apiStatus == APIResult.STATUS.RETRY);
		resultCallback(ret);
	}
	
	/// <summary>
	/// Same exit rules as requestWithRetry, but a RETRY reply is discarded at once and the request
	/// repeats after 0.125 seconds with no user step.
	/// </summary>
	private IEnumerator RequestWithRetryNoDialog(string url, System.Action<APIResult> resultCallback) {
		var ret = (APIResult)null;
		do
		{
			if (ret == null)
			{
				yield return StartCoroutine(this.request(url, delegate(APIResult data) { ret = data; }));
				if (InterruptionStatus != APIResult.STATUS.OK)
				{
					ret = new APIResult();
					ret.apiStatus = InterruptionStatus;
					ret.apiMessage = InterruptionMessage;
					break;
				}
				if (ret.apiStatus == APIResult.STATUS.RETRY)
				{
					ret = null;
					yield return new WaitForSeconds(0.125f);
				}
			}
			else
			{
				yield return new WaitForSeconds(0.5f);
			}
		}
		while (ret == null || ret.apiStatus == APIResult.STATUS.RETRY);
		resultCallback(ret);
	}
	
	/// <summary>
	/// The OK button opens the given address and then quits the application.
	/// </summary>
	public void OpenVersionUpDialog(string url)
	{
		Lg.d ("OpenVersionUpDialog");
		if (isOpenDialog)
			return;
		isOpenDialog = true;
		SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600, 175);
		SingletonMonoBehaviour<CommonDialog>.Instance.Title = "バージョンアップデータがあります";
		SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = "アプリを閉じ新しいバージョンの\nデータをダウンロードします。";
		SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton("OK", delegate() {
			Application.OpenURL(url);
			Application.Quit();
		});
		SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
	}

	/// <summary>
	/// Skipped while an interruption is latched. The first button runs onClickRetry; when
	/// onClickCancel is non-null the second button clears caches and managers and loads Title
	/// without calling it, otherwise onClickCancel itself is bound. This dialog neither checks nor
	/// sets isOpenDialog.
	/// </summary>
	public void OpenRetryDialog(System.Action onClickRetry, System.Action onClickCancel)
	{
		Lg.d ("OpenRetryDialog");
		if (InterruptionStatus != APIResult.STATUS.OK)
			return;
		SingletonMonoBehaviour<CommonDialog>.Instance.isCoverContinue = true;
		SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600, 175);
		SingletonMonoBehaviour<CommonDialog>.Instance.Title = "通信エラー";
		SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = "通信に失敗しました。\n電波の良い所で再度お試しください。";
		SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton(0, "リトライ", onClickRetry);

		if (onClickCancel != null)
			SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButtonBlack(1, "タイトル", delegate() {
			clearObject();
			Application.LoadLevel("Title");
		});
		else
			SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButtonBlack(1, "タイトル", onClickCancel);

		SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
	}
	
	public void OpenFatalErrorDialog()
	{	
		Lg.d ("OpenFatalErrorDialog");
		if (isOpenDialog)
			return;
		isOpenDialog = true;
		SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600, 175);
		SingletonMonoBehaviour<CommonDialog>.Instance.Title = "通信エラー";
		SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = "通信に失敗しました。\nタイトル画面に戻ります。";
		SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton("OK", delegate() {
			clearObject();
			Application.LoadLevel("Title");
		});
		SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
	}
	
	/// <summary>
	/// An empty scene name makes the OK button load Title; request passes "Boot" for REBOOT and
	/// empty for the other statuses.
	/// </summary>
	public void OpenWarnDialog(string message, int width, int height, string scene)
	{
		Lg.d ("OpenWarnDialog");
		if (isOpenDialog)
			return;
		isOpenDialog = true;
		SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(width, height);
		SingletonMonoBehaviour<CommonDialog>.Instance.Title = string.Empty;
		SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = message;
		SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton("OK", delegate() {
			clearObject();
			string tmp_scene = "Title";
			if(scene.Length > 0 )
			{
				tmp_scene = scene;
			}
			Application.LoadLevel(tmp_scene);
		});
		SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
	}
	
	/// <summary>
	/// Not gated by isOpenDialog and changes no scene; the caller decides what OK does.
	/// </summary>
	public void OpenNGDialog(string text, System.Action onClickOK)
	{
		Lg.d ("OpenNGDialog");
		SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600, 200);
		SingletonMonoBehaviour<CommonDialog>.Instance.Title = string.Empty;
		SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = text;
		SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton("OK", onClickOK);
		SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
	}
	
	public void OpenDateChangeDialog()
	{
		Lg.d ("OpenDateChangeDialog");
		if (isOpenDialog)
			return;
		isOpenDialog = true;
		SingletonMonoBehaviour<CommonDialog>.Instance.SetSize(600, 175);
		SingletonMonoBehaviour<CommonDialog>.Instance.Title = string.Empty;
		SingletonMonoBehaviour<CommonDialog>.Instance.ContentText = "日付が変わりました\nタイトル画面に戻ります";
		SingletonMonoBehaviour<CommonDialog>.Instance.button.SetButton("OK", delegate() {
			clearObject();
			Application.LoadLevel("Title");
		});
		SingletonMonoBehaviour<CommonDialog>.Instance.OpenDialog();
	}
	
	public IEnumerator GetGachaInfo(System.Action<APIResult> callback) 
	{
		// Gacha info is cached for 3600 seconds.
		yield return StartCoroutine (requestCached (Api.Url.GET_GACHA_INFO, 3600, callback));
	}
	
	public IEnumerator GachaEXE(int id, int cnt, System.Action<APIResult> callback)
	{
		yield return StartCoroutine(this.request(Api.Url.EXE_GACHA + "&id=" + id + "&cnt=" + cnt, callback));
	}
	
	public IEnumerator RecoveryActionPT (System.Action<APIResult> callback) 
	{
		yield return StartCoroutine (request (Api.Url.RECOVERY_ACTION_PT, callback));
	}
	
	public IEnumerator UnitLimitUp (System.Action<APIResult> callback) 
	{
		yield return StartCoroutine (request (Api.Url.UNIT_LIMIT_UP, callback));
	}
	
	public IEnumerator GetItemProduct(string ageType, System.Action<APIResult> callback) 
	{
		yield return StartCoroutine (request("api-get_product_list&age_type="+ageType, callback));
	}
	
	public IEnumerator CheckPurchase(System.Action<APIResult> callback) 
	{
		yield return StartCoroutine (request("api-get_product_list", callback));
	}
	
	public IEnumerator RegistrationPurchase(string param, System.Action<APIResult> callback) 
	{
		// The param string is appended directly to the endpoint name, so it must carry its own
		// leading separator; the request repeats silently while the server keeps answering RETRY.
		yield return StartCoroutine (RequestWithRetryNoDialog ("api-payment_charge" + param, callback));
	}

	public GameObject RetryObject {
		set {
			// Adding the same object again is ignored, so SendRetry messages each registered
			// object once.
			if (!RetryObjectList.Contains(value)) {
				RetryObjectList.Add(value);
			}
		}
	}
	
	public void SendRetry() {
		foreach (var inst in RetryObjectList) {
			// SendMessage calls a RetryRequest method on any component of the object.
			inst.SendMessage("RetryRequest");
		}
		RetryObjectList.Clear();
	}

	/// <summary>
	/// Runs before every scene switch made from the dialogs and the maintenance path: empties both
	/// caches and destroys the persistent manager objects, each looked up first by GameObject name
	/// and then destroyed through its singleton instance so it is created again in the next scene.
	/// </summary>
	private void clearObject() {
		CacheExp.getInstance().clear();
		Cache.getInstance ().clear();
		if (GameObject.Find("UnitDataManager") != null) {
			Destroy(SingletonMonoBehaviour<UnitDataManager>.Instance.gameObject);
		}
		if (GameObject.Find("UserInfoManager") != null) {
			Destroy(SingletonMonoBehaviour<UserInfoManager>.Instance.gameObject);
		}
		if (GameObject.Find("AudioManager") != null) {
			Destroy(SingletonMonoBehaviour<AudioManager>.Instance.gameObject);
		}
		if (GameObject.Find("MenuMain") != null) {
			Destroy(SingletonMonoBehaviour<MenuMain>.Instance.gameObject);
		}
		if (GameObject.Find("TutoMenuMain") != null) {
			Destroy(SingletonMonoBehaviour<TutoMenuMain>.Instance.gameObject);
		}
	}
}

/*
 * Loads and caches four server data sets for units: the level-up table, the book list, the
 * player's owned units and team lineups. Start runs requestUnitData, which asks APIManager for
 * each set in turn and skips any whose init flag is already set, so RetryRequest re-fetches only
 * what has not yet succeeded. Each API callback stores its result and hands it to
 * UnitModelManager, while callers wait for data through polling coroutines. Team lineups are
 * resolved against the owned-unit list, so units must load before teams, and team membership is
 * mirrored as an is_team value on each owned-unit dictionary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitDataManager : SingletonMonoBehaviour<UnitDataManager>
{
	/*パース済みの選択リスト(キー値はAPIのデータと同じにしている)*/
	List<System.Object> unitList = null;
	/// <summary>
	/// bookList and unitList stay null until their callbacks succeed, and the refresh methods set
	/// them back to null, so null means not loaded.
	/// </summary>
	List<System.Object> bookList = null;
	/// <summary>
	/// An empty teamList likewise means not loaded; after teamCallback succeeds it holds at least
	/// Defs.DECK_MAX teams.
	/// </summary>
	List<Team> teamList = new List<Team>();
	/// <summary>
	/// Index into teamList of the active team as reported by the server; ActiveTeam can overwrite
	/// it and UpdateTeamInfoToServer sends it back.
	/// </summary>
	int activeTeam;
	/*初期化完了フラグ*/
	bool initCompExpTable;
	bool initCompBook;
	bool initCompUnit;
	bool initCompTeam;
	/*レベルアップマスタ*/
	public static int MAX_UNIT_SIZE = 451;
	/// <summary>
	/// Keyed by the integer form of each server key; each value lists that entry's numbers in the
	/// order the server dictionary enumerated them.
	/// </summary>
	Dictionary<int, List<int>> unitLevelUpTable;
	public Dictionary<int, List<int>> UnitLevelUpTable {
		get {
			return this.unitLevelUpTable;
		}
		private set {
			this.unitLevelUpTable = value;
		}
	}
	/*public*/
	public IEnumerator WaitForReady(System.Action callback) {
		// Polls every 0.1 s until all four data sets are present, then calls callback if it is
		// non-null; after an NG response it keeps polling until a later request succeeds.
		Lg.d ("UnitDataManager.WaitForReady()");
		while(unitLevelUpTable == null || bookList == null || unitList == null || teamList.Count == 0) {
			yield return new WaitForSeconds (0.1f);
		}
		if (callback != null) {
			callback ();
		}
	}
	/*図鑑リストを受け取るコールバック(値が入ってないことがあるかも)*/
	public IEnumerator GetUnitBookList(System.Action<List<System.Object>> callback) {
		// Hands over the cached list itself rather than a copy; callback must be non-null.
		Lg.d ("UnitDataManager.GetUnitBookList()");
		while (bookList == null) {
			yield return new WaitForSeconds (0.1f);
		}
		callback (bookList);
	}
	/*所持リストを受け取るコールバック*/
	public IEnumerator GetUserUnitList(System.Action<List<System.Object>> callback) {
		Lg.d ("UnitDataManager.GetUserUnitList()");
		while (unitList == null) {
			yield return new WaitForSeconds (0.1f);
		}
		callback (unitList);
	}
	/*編成リストを受け取るコールバック*/
	public IEnumerator GetTeamList(System.Action<List<Team>> callback) {
		Lg.d ("UnitDataManager.GetTeamList()");
		// An empty list counts as not loaded, so this also waits through refreshUserUnit, which
		// clears the list.
		while (teamList.Count == 0) {
			yield return new WaitForSeconds (0.1f);
		}
		callback (teamList);
	}
	public System.Collections.Generic.Dictionary<string, System.Object> GetUnitByUUID(string target) {
		// Returns null when units are not loaded or no entry matches; the match uses object
		// Equals, so the stored u_unit_id must equal the string target.
		System.Object ret = null;
		if (unitList == null) {
			return (System.Collections.Generic.Dictionary<string, System.Object>)ret;
		}
		ret = unitList.Find((object element)=>{
			return ((Dictionary<string,System.Object>)element)["u_unit_id"].Equals(target);
		});
		return (System.Collections.Generic.Dictionary<string, System.Object>)ret;
	}
	/*外部から取るとき用メソッド*/
	public Team GetActiveTeam() {
		// Indexes teamList directly, so it throws until teams have loaded or when activeTeam is
		// outside the list.
		return teamList [activeTeam];
	}
	public Team GetTeam(int teamid) {
		// teamid is used as a zero-based index into teamList; out-of-range values throw.
		return teamList [teamid];
	}
	IEnumerator internalRefreshUserUnit() {
		// Clearing both flags lets a RetryRequest fetch them again. Units are fetched before teams
		// because teamCallback looks team members up in unitList.
		initCompUnit = false;
		initCompTeam = false;
		yield return base.StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetUserUnitList( unitCallback ));
		yield return base.StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetUserTeamList( teamCallback ));
	}
	public void refreshUserUnit() {
		// Nulling the list and clearing teams makes the wait methods block until the new responses
		// arrive.
		unitList = null;
		teamList.Clear ();
		StartCoroutine (this.internalRefreshUserUnit ());
	}
	public void refreshBook() {
		// Clearing the list and its flag makes waiters block and lets a retry through
		// requestUnitData fetch the book again.
		bookList = null;
		initCompBook = false;
		StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetUnitBookList( bookCallback ));
	}
	/*内部用の処理*/
	void expTableCallback(APIResult result) {
		// On RETRY this object is registered with APIManager and a dialog offers to resend;
		// cancelling does nothing, so the table stays null. The other callbacks handle RETRY and
		// NG the same way.
		if (result.apiStatus == APIResult.STATUS.RETRY) {
			SingletonMonoBehaviour<APIManager>.Instance.RetryObject = gameObject;
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog ( () => 
				{
					SingletonMonoBehaviour<APIManager>.Instance.SendRetry();
				}
				,()=>{}
			);
			return;
		}
		// On NG the server message is shown and nothing is stored, leaving the init flag false.
		if (result.apiStatus == APIResult.STATUS.NG) {
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog (
				result.apiMessage
				,() => {}
			);
			return;
		}
		if (result.apiStatus == APIResult.STATUS.OK) {
			Dictionary<int, System.Collections.Generic.List<int>> table = new Dictionary<int, System.Collections.Generic.List<int>> ();
			// Example: a server entry {"3": {"a": 10, "b": 25}} becomes table[3] = [10, 25].
			foreach( KeyValuePair<string, System.Object> p1 in (Dictionary<string, System.Object>)result.data ["level_up_master_list"] ) {
				System.Collections.Generic.List<int> param = new System.Collections.Generic.List<int> ();
				foreach( KeyValuePair<string, System.Object> p2 in (Dictionary<string, System.Object>)p1.Value ) {
					param.Add ( System.Convert.ToInt32(p2.Value) );
				}
				table[System.Convert.ToInt32(p1.Key)] = param;
			}
			// The same table object is given to this manager and to UnitModelManager.
			this.UnitLevelUpTable = table;
			SingletonMonoBehaviour<UnitModelManager>.Instance.UnitLevelUpTable = table;
			initCompExpTable = true;
		}
	}
	void unitCallback(APIResult result) {
		if (result.apiStatus == APIResult.STATUS.RETRY) {
			SingletonMonoBehaviour<APIManager>.Instance.RetryObject = gameObject;
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog ( () => 
				{
					SingletonMonoBehaviour<APIManager>.Instance.SendRetry();
				}
				,()=>{}
			);
			return;
		}
		if (result.apiStatus == APIResult.STATUS.NG) {
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog (
				result.apiMessage
				,() => {}
			);
			return;
		}
		if (result.apiStatus == APIResult.STATUS.OK) {
			/* ユーザーの保持ユニット一覧をパースしていい感じに整形したものを随時ハンドラに投げる用のデータ構造
			 */
			unitList = (System.Collections.Generic.List<System.Object> ) result.data ["unit_list"];
			SingletonMonoBehaviour<UnitModelManager>.Instance.UserUnitDataList = unitList;
			initCompUnit = true;
		}
	}
	void bookCallback (APIResult result) {
		if (result.apiStatus == APIResult.STATUS.RETRY) {
			SingletonMonoBehaviour<APIManager>.Instance.RetryObject = gameObject;
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog ( () => 
				{
					SingletonMonoBehaviour<APIManager>.Instance.SendRetry();
				}
				,()=>{}
			);
			return;
		}
		if (result.apiStatus == APIResult.STATUS.NG) {
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog (
				result.apiMessage
				,() => {}
			);
			return;
		}
		if (result.apiStatus == APIResult.STATUS.OK) {
			// The book response is read from its own unit_list key.
			bookList = (System.Collections.Generic.List<System.Object> ) result.data ["unit_list"];
			SingletonMonoBehaviour<UnitModelManager>.Instance.UnitDataList = bookList;
			initCompBook = true;
		}
	}
	void teamCallback(APIResult result) {
		if (result.apiStatus == APIResult.STATUS.RETRY) {
			SingletonMonoBehaviour<APIManager>.Instance.RetryObject = gameObject;
			SingletonMonoBehaviour<APIManager>.Instance.OpenRetryDialog ( () => 
				{
					SingletonMonoBehaviour<APIManager>.Instance.SendRetry();
				}
				,()=>{}
			);
			return;
		}
		if (result.apiStatus == APIResult.STATUS.NG) {
			SingletonMonoBehaviour<APIManager>.Instance.OpenNGDialog (
				result.apiMessage
				,() => {}
			);
			return;
		}
		if (result.apiStatus == APIResult.STATUS.OK) {
			System.Collections.Generic.Dictionary<string, object> info = (System.Collections.Generic.Dictionary<string, object> )result.data ["user_team_info"];
			// Taken straight from active_team_no and later used unchanged as an index into
			// teamList.
			this.activeTeam = System.Convert.ToInt32(info["active_team_no"]);
			System.Collections.Generic.List<object> teamIdLists = (System.Collections.Generic.List<object>)info["team_list"];

			// Old teams are dropped and every is_team value reset before rebuilding, so only units
			// in the new lineups end up flagged.
			this.teamList.Clear ();

			/* 編成フラグを落とす 
			 */
			this.clearTeamFlag ();

			foreach( System.Collections.Generic.List<object> team in teamIdLists ) {

				int j = 0;
				Team aTeam = new Team ();

				foreach (object mem in team) {
					// An id of 0 or less marks an empty slot left as null, as does a positive id
					// missing from unitList; int.Parse throws on a non-integer id.
					string memid = System.Convert.ToString(mem);
					System.Collections.Generic.Dictionary<string, object> unit = null;
					if (int.Parse (memid) > 0) {
						unit = GetUnitByUUID (memid);
						if (unit != null) {
							unit ["is_team"] = 1;
						}
					}
					// Slot j maps to the key leader_unit, sub1_unit and so on through
					// INNER_MEMBER_TYPE.
					aTeam.SetTeam (j, unit);
					
					j++;
				}
				// Pads each team to five slots (MEMBER4 + 1); a server team of 3 ids gets slots 3
				// and 4 set to null.
				while (j < (int)Team.MEMBER_TYPE.MEMBER4+1) {
					/* ブランク枠を入れておく */
					aTeam.SetTeam(j, null);
					j ++;
				}
				this.teamList.Add (aTeam);
			}
			// Adds empty five-slot teams until the list reaches Defs.DECK_MAX, so lookup by team
			// number works even when the server sent fewer teams.
			while( this.teamList.Count < Defs.DECK_MAX ) {
				Team aTeam = new Team();
				for( int i = 0; i < (int)Team.MEMBER_TYPE.MEMBER4+1; i ++) {
					aTeam.SetTeam (i, null);
				}
				this.teamList.Add(aTeam);
				
			}
			initCompTeam = true;

		}
	}
	public void UpdateTeamInfoToServer() {
		// Builds one array of Defs.DECK_CHARA_MAX ids per team, with "0" for an empty slot, and
		// re-flags each member after clearing all flags; the server call gets a null callback.
		List<string[]> teamsInfo = new List<string[]> ();

		/* チームフラグを落とす */
		clearTeamFlag ();

		foreach (Team e in teamList) {
			string[] teamMemberIds = new string[Defs.DECK_CHARA_MAX];
			// GetUnit reads the slot key directly, so each of the first DECK_CHARA_MAX slots must
			// have been set, as teamCallback does for five slots.
			for (int j = 0; j < Defs.DECK_CHARA_MAX; j ++) {
				string memid = "0";
				System.Collections.Generic.Dictionary<string,object> mem = e.GetUnit(j);
				if (mem != null) {
					memid = System.Convert.ToString (mem ["u_unit_id"]);
					mem["is_team"] = 1;
				}

				teamMemberIds[j] = memid;
			}
			teamsInfo.Add(teamMemberIds);
		}
		SingletonMonoBehaviour<APIManager>.Instance.SetUnitTeamList(this.activeTeam, teamsInfo, null);
	}
	public void setTeamFlag() {
		// Sets is_team without clearing others first; clearTeamFlag resets them all to 0.
		foreach (Team e in teamList) {
			for (int j = 0; j < Defs.DECK_CHARA_MAX; j ++) {
				System.Collections.Generic.Dictionary<string,object> mem = e.GetUnit(j);
				if (mem != null) {
					mem["is_team"] = 1;
				}
			}
		}
	}
	public void clearTeamFlag() {
		if (unitList != null) {
			// Does nothing before the unit list has loaded.
			unitList.ForEach( (unit)=>{
				((Dictionary<string,System.Object>)unit)["is_team"] = 0;
			} );
		}
	}
	public enum State:int {
		KNOWN_BUT_NOT_OWNED = 0,
		KNOWN = 1,
		UNKNOWN = 9,
	}
	/*編成用の簡易クラス*/
	public class Team {
		/// <summary>
		/// Maps slot positions 0 to 4 to the string keys used in member; ToString of each value
		/// gives the key, such as sub2_unit for slot 2.
		/// </summary>
		enum INNER_MEMBER_TYPE {
			leader_unit,
			sub1_unit,
			sub2_unit,
			sub3_unit,
			sub4_unit,
		}
		/// <summary>
		/// LEADER shares value 0 with MEMBER0, so the leader is slot 0.
		/// </summary>
		public enum MEMBER_TYPE {
			MEMBER0 = 0,
			MEMBER1,
			MEMBER2,
			MEMBER3,
			MEMBER4,
			LEADER = MEMBER0
		}
		/// <summary>
		/// Slot key to unit dictionary; a null value is an empty slot, and a key never set makes
		/// GetUnit throw.
		/// </summary>
		Dictionary<string, System.Object> member = new Dictionary<string, System.Object> ();
		public Dictionary<string,System.Object> TeamData {
			get {
				// A JSON round trip yields a deep copy, so edits to the result leave the team
				// untouched, whereas Member returns the live dictionary.
				return (Dictionary<string, System.Object>)(MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(this.member)));
			}
		}
		public Dictionary<string,System.Object> Member {
			get {
				return this.member;
			}
		}
		public void SetTeam(Team.MEMBER_TYPE id, Dictionary<string,System.Object> unit) {
			member [((INNER_MEMBER_TYPE)id).ToString ()] = unit;
		}
		public void SetTeam(int pos, Dictionary<string,System.Object> unit) {
			// A pos outside 0 to 4 casts to an unnamed enum value whose ToString is the number
			// itself, giving a key such as "7".
			member [((INNER_MEMBER_TYPE)pos).ToString ()] = unit;
		}
		public Dictionary<string,System.Object> GetUnit(Team.MEMBER_TYPE id) {
			return (Dictionary<string,System.Object>)member [((INNER_MEMBER_TYPE)id).ToString ()];
		}
		public Dictionary<string,System.Object> GetUnit(int pos) {
			return (Dictionary<string,System.Object>)member [((INNER_MEMBER_TYPE)pos).ToString ()];
		}
	}
	/*所有ユニット数の取り出し*/
	public int UserUnitCount {
		get {
			// Counts owned units whose u_unit_id is positive; unitList must already be loaded.
			List<System.Object> owned = unitList.FindAll ((object element) => {
				return System.Convert.ToInt32(((System.Collections.Generic.Dictionary<string, System.Object>)element) ["u_unit_id"]) > 0;
			});
			return owned.Count;
		}
	}
	/*アクティブチームのセットゲット*/
	public int ActiveTeam {
		get {
			return this.activeTeam;
		}
		set {
			activeTeam = value;
		}
	}

#region Unit/Teamlist ユーザー保持／編成用
	private int diff( object a, object b, string key ) {
		// Returns a minus b for the integer values under key, giving ascending order as a Sort
		// comparison; 5 and 12 give -7, so a sorts first.
		return System.Convert.ToInt32(((System.Collections.Generic.Dictionary<string, System.Object>)a)[key]) -
			System.Convert.ToInt32(((System.Collections.Generic.Dictionary<string, System.Object>)b)[key]);
	}
	/*
	 * 指定したmasterIDに一致するするデータをフィルタするメソッド
	 * プレイヤーがもっている全ユニットを操作する時はこっち
	 */
	public List<System.Object> FindUserUnitListByMUID(int m_unit_id) {
		// Returns a new list of every owned unit with this master id, empty if none; unitList must
		// be loaded.
		return unitList.FindAll ( (System.Object data)=>{
			return System.Convert.ToInt32 ( ((Dictionary<string,System.Object>)data) ["m_unit_id"] ) == m_unit_id;
		} );
	}
	/*
	 * 指定したmasterIDに一致するするデータをフィルタするメソッド
	 * ソート処理もしているので、UnitManagerでユニットを視覚化する場合はこっち
	 */
	public System.Collections.Generic.Dictionary<string, System.Object> GetUnitDataByMUID(int m_unit_id) {
		// Sorts the shared bookList in place by master id, which reorders it for everyone holding
		// that list.
		bookList.Sort ((a, b) => diff(a, b, "m_unit_id"));
		
		// The first matching entry is returned as a JSON round-trip copy, so callers can change it
		// without touching bookList.
		return (Dictionary<string,System.Object>)(MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(bookList.Find((System.Object data)=>
									{
										return System.Convert.ToInt32 ( ((Dictionary<string,System.Object>)data) ["m_unit_id"] ) == m_unit_id;
									} ))));
	}
	/*
	 * プレイヤーが現在まもっているユニットの数を返してくれます
	 */
	public int GetUnitCount(int m_unit_id) {
		return FindUserUnitListByMUID(m_unit_id).Count;
	}
#endregion
	void Start () {
		// Starting with every flag false makes requestUnitData request all four data sets on the
		// first run.
		initCompExpTable = false;
		initCompBook = false;
		initCompUnit = false;
		initCompTeam = false;

		initRoutine ();
	}
	void initRoutine() {
		// Keeps the current limit when the preference has never been saved.
		MAX_UNIT_SIZE = PlayerPrefs.GetInt ("MAX_UNIT_COUNT", MAX_UNIT_SIZE);
		StartCoroutine (this.requestUnitData ());
	}
	/// <summary>
	/// Each yield waits for APIManager's coroutine, so requests run one after another in this
	/// order.
	/// </summary>
	IEnumerator requestUnitData() {
		/*ここだけSTART段階で一回だけ取りに行く*/
		if (initCompExpTable == false) {
			yield return base.StartCoroutine (SingletonMonoBehaviour<APIManager>.Instance.GetUnitLvUpMaster( expTableCallback ));
		}
		/* 図鑑データ */
		if (initCompBook == false) {
			yield return base.StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetUnitBookList( bookCallback ));
		}

		/* ユーザーの持ってるユニット */
		if (initCompUnit == false) {
			yield return base.StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetUserUnitList( unitCallback ));
		}
		if (initCompTeam == false) {
			yield return base.StartCoroutine(SingletonMonoBehaviour<APIManager>.Instance.GetUserTeamList( teamCallback ));
		}
	}
	public void RetryRequest() {
		// Rerunning initRoutine rereads the unit limit and requests only data sets whose flags are
		// still false.
		initRoutine();
	}
}

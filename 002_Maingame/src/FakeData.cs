/*
 * Provides an API result container, whose data holds untyped JSON-like dictionaries and lists, and
 * fills it with random test data. JsonTool reads those untyped values back by casting or
 * converting them. FakeData leaves the status and time fields at their defaults and sets only
 * data. Book and unit lists are stored under "unit_list", and team info under "user_team_info".
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class APIResult
{
    public APIResult(){}

	public System.Net.HttpStatusCode	httpStatus	{ get; set; }

	public APIResult.STATUS			apiStatus { get; set;	}
	public string					apiMessage{ get;  set;	}
	public DateTime?				serverTime{ get;  set;	}
	public DateTime					clientTime{ get;  set;	}

	public enum STATUS {
		OK            ,// OK
		NG            ,// NG
		RETRY         ,// RETRY
		FATAL         ,// FATAL
		APP_VER_UP    ,// APP_VER_UP
		MAINTENANCE   ,// MAINTENANCE
		INVALID       ,// INVALID
		DATE_CHANGE   ,// DATE_CHANGE
		FRIEND_FULL   ,// FRIEND_FULL
		FRIEND_FULL_TO,// FRIEND_FULL_TO
		FRIEND_APPLYED,// FRIEND_APPLYED
		FRIEND_ALREADY,// FRIEND_ALREADY
		TIME_ERROR    ,// TIME_ERROR
		BAN           ,// BAN
		TAKED_OVER    ,// TAKED_OVER
		REBOOT        ,// REBOOT
	};
	
	/// <summary>
	/// データオブジェクト（パースされていないJsonオブジェクト）
	/// </summary>
	public Dictionary<string, object> data {get; set;}

    //
	// Jsonオブジェクト用ヘルパー
	//
	public static class JsonTool {
		/// <summary>
		/// Uses "as", so a value of any other type gives null rather than an exception; GetList
		/// below works the same way.
		/// </summary>
		public static Dictionary<string, object> GetDic( object target ) {
			return target as Dictionary<string, object>;
		}

		public static List<object> GetList( object target ) {
			return target as List<object>;
		}

		public static String GetString( object target ) {
			return Convert.ToString( target );
		}

		/// <summary>
		/// Convert rounds a double to the nearest even integer instead of truncating, so 2.5 gives
		/// 2. Strings that cannot be parsed throw rather than returning a default.
		/// </summary>
		public static int GetInt( object target ) {
			return Convert.ToInt32( target );
		}

		public static long GetLong( object target ) {
			return Convert.ToInt64( target );
		}
		
		public static double GetDouble( object target ) {
			return Convert.ToDouble( target );
		}
	}
}

public static class FakeData
{
	/// <summary>
	/// Sets the unit id range in createUnitList: (max_unit_size - 1) * value + 1 is truncated, so a
	/// value of 0.5 gives id 41.
	/// </summary>
	static int max_unit_size = 82;
	static string[] names = new string[]{"NAME0","NAME1","NAME2","NAME3","NAME4","NAME5","NAME6","NAME7","NAME8","NAME9"};
	public static APIResult createBookList( int unit_count ){
		APIResult r = new APIResult();
		List<object> unit_list = new List<object>();
		for(int i = 0;i<unit_count;i++){
			Dictionary<string,object> user = new Dictionary<string,object>();
			user["name"] = names[(int)((UnityEngine.Random.value) * (names.Length))];
			// Every book entry uses the same id 3; only createUnitList randomizes it.
			user["m_unit_id"] = 3;
			// Stats start at 100; a value of 0.5 gives 1600.
			user["attack"] = (int)(UnityEngine.Random.value * 3000f + 100);
			user["hp"] = (int)(UnityEngine.Random.value * 3000f + 100);
			user["recovery"] = (int)(UnityEngine.Random.value * 3000f + 100);
			user["cost"] = (int)(UnityEngine.Random.value * 30f + 1);
			user["level"] = (int)(UnityEngine.Random.value * 98f + 1);
			// Scales by the already stored level, so it never exceeds level; level 40 with value
			// 0.5 gives 20.
			user["level_max"] = (int)(UnityEngine.Random.value * ((int)user["level"]));
			user["rarity"] = (int)(UnityEngine.Random.value * 5f + 1);
			Dictionary<string,object> unit_type = new Dictionary<string,object>();
			unit_type["type_id"] = (int)(UnityEngine.Random.value * 5f + 1);
			unit_type["name"] = "攻撃タイプ";
			user["unit_type"] = unit_type;
			// About one entry in twenty gets a sub type. The others still get the key, with a null
			// value.
			if( UnityEngine.Random.value < 0.05 ){
				unit_type = new Dictionary<string,object>();
				unit_type["type_id"] = (int)(UnityEngine.Random.value * 5f + 1);
				unit_type["name"] = "体力タイプ";
				user["unit_sub_type"] = unit_type;
			}else{
				user["unit_sub_type"] = null;
			}
			user["leader_skill"] = new Dictionary<string,object>();
			user["unit_skill"] = new Dictionary<string,object>();
			// The expression yields 1 to 6, and the modulo turns 6 (value 1.0) into 0.
			user["element_id"] = ((int)(UnityEngine.Random.value * 5f + 1)) % 6;
			// Stored as a number here, while createUnitList stores a formatted date string under
			// the same key.
			user["entry_time"] = (long)(UnityEngine.Random.value * 100000000);
			user["price"] = (int)(UnityEngine.Random.value * 9900f + 100);
			// Adding 0.125 and truncating gives 1 only when value is at least 0.875, roughly one
			// in eight. is_team uses 0.05, so it is 1 only for values of 0.95 and above.
			user["is_new"] = (int)(UnityEngine.Random.value * 1f + 0.125);
			user["is_team"] = (int)(UnityEngine.Random.value * 1f + 0.05);
			user["is_lock"] = (int)(UnityEngine.Random.value * 1f + 0.125);
			user["is_material"] = (int)(UnityEngine.Random.value * 1f + 0.125);
			// 0 to 8 is drawn, then everything above 1 collapses to 9, so 0 and 1 each occur about
			// one time in nine.
			int book_status = (int)(UnityEngine.Random.value * 9);
			book_status = (book_status > 1)? 9:book_status;
			user["book_status"] = book_status;
			user["first_get"] = (int)(UnityEngine.Random.value * 2);
			user["u_unit_id"] = (int)(UnityEngine.Random.value * 65535);

			unit_list.Add(user);
		}
		
		r.data = new Dictionary<string,object>();
		r.data["unit_list"] = unit_list;
		return r;
	}
	/// <summary>
	/// Builds entries like createBookList but with a random unit id, rarity starting at 3, element
	/// 0 to 4, the current time as entry_time and book_status fixed at 1.
	/// </summary>
	public static APIResult createUnitList( int unit_count ){
		APIResult r = new APIResult();
		List<object> unit_list = new List<object>();
		for(int i = 0;i<unit_count;i++){
			Dictionary<string,object> user = new Dictionary<string,object>();
			user["name"] = names[(int)((UnityEngine.Random.value) * (names.Length))];
			user["m_unit_id"] = (int)((max_unit_size - 1) * (UnityEngine.Random.value) + 1);
			user["attack"] = (int)(UnityEngine.Random.value * 3000f + 100);
			user["hp"] = (int)(UnityEngine.Random.value * 3000f + 100);
			user["recovery"] = (int)(UnityEngine.Random.value * 3000f + 100);
			user["cost"] = (int)(UnityEngine.Random.value * 30f + 1);
			user["level"] = (int)(UnityEngine.Random.value * 98f + 1);
			user["level_max"] = (int)(UnityEngine.Random.value * ((int)user["level"]));
			user["rarity"] = (int)(UnityEngine.Random.value * 5f + 3);
			Dictionary<string,object> unit_type = new Dictionary<string,object>();
			unit_type["type_id"] = (int)(UnityEngine.Random.value * 5f + 1);
			unit_type["name"] = "攻撃タイプ";
			user["unit_type"] = unit_type;
			if( UnityEngine.Random.value < 0.05 ){
				unit_type = new Dictionary<string,object>();
				unit_type["type_id"] = (int)(UnityEngine.Random.value * 5f + 1);
				unit_type["name"] = "体力タイプ";
				user["unit_sub_type"] = unit_type;
			}else{
				user["unit_sub_type"] = null;
			}
			user["leader_skill"] = new Dictionary<string,object>();
			user["unit_skill"] = new Dictionary<string,object>();
			user["element_id"] = (int)(UnityEngine.Random.value *  5f);
			// Local time formatted with "yyyy-MM-dd HH:mm:ss", the same for every entry built in
			// one quick call.
			user["entry_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			user["price"] = (int)(UnityEngine.Random.value * 9900f + 100);
			user["is_new"] = (int)(UnityEngine.Random.value * 1f + 0.125);
			user["is_team"] = (int)(UnityEngine.Random.value * 1f + 0.05);
			user["is_lock"] = (int)(UnityEngine.Random.value * 1f + 0.125);
			user["is_material"] = (int)(UnityEngine.Random.value * 1f + 0.125);
			user["book_status"] = 1;
			user["first_get"] = (int)(UnityEngine.Random.value * 2);
			user["u_unit_id"] = (int)(UnityEngine.Random.value * 65535);
			
			unit_list.Add(user);
		}
		
		r.data = new Dictionary<string,object>();
		r.data["unit_list"] = unit_list;
		return r;
	}
	/// <summary>
	/// Builds six teams of five slots each, with 300 in the first slot and 0 in the other four;
	/// active_team_no is fixed at 3.
	/// </summary>
	public static APIResult createTeamList(){
		APIResult r = new APIResult();
		Dictionary<string,object> data = new Dictionary<string,object>();
			Dictionary<string,object> user = new Dictionary<string,object>();
			List<object> team_list = new List<object>();
			for(int i = 0;i<6;i++){
				List<object> list = new List<object>();
				list.Add(300);
				for(int j = 1;j<5;j++){
					list.Add(0);
				}
				team_list.Add(list);
			}
			user["active_team_no"] = 3;
			user["team_list"] = team_list;
		
			data["user_team_info"] = user;
		r.data = data;
		return r;
	}
}

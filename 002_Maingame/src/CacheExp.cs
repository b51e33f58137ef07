/*
 * Key-value store whose entries expire after a number of seconds, measured in UTC. Each key has a
 * value in _context and a deadline in expireTable. get consults the deadline first, so a key with
 * no deadline returns null even if a value exists.
 */
using System;
using System.Collections.Generic;

// ローカルの時間じゃなくてUTCの時間でexpireを判断したい 

public class CacheExp
{
	private CacheExp ()
	{
	}
	
	private static readonly CacheExp _instance = new CacheExp ();
	private static Dictionary<string,object> _context = new Dictionary<string,object> ();
	private static Dictionary<string,DateTime> expireTable =new Dictionary<string, DateTime>();
	
	public static CacheExp getInstance ()
	{
		return _instance;
	}
	
	/**
	 * get
	 */
	public object get (string key)
	{
		if(!expireTable.ContainsKey(key)){
			return null;
		}
		// An expired key loses only its deadline here. Any later get returns null at the first
		// check until set is called again.
		if (DateTime.UtcNow >= expireTable[key]) {
			expireTable.Remove(key);
			return null;
		}
		
		if (_context == null) {
			_context = new Dictionary<string,object> ();
		}
		if (!_context.ContainsKey (key)) {
			return null;
		}
		return _context [key];
	}
	
	/**
	 * set
	 */
	public void set (string key, object value, int expireSec)
	{
		if (_context == null) {
			_context = new Dictionary<string,object> ();
		}
		// Setting a key resets its deadline. For example, an expireSec of 300 at 12:00:00 UTC
		// expires at 12:05:00. A value of 0 or less makes the entry expire at once.
		expireTable[key] = DateTime.UtcNow + new TimeSpan (0, 0, expireSec);
		_context [key] = value;
	}
	
	
	public void remove (string key)
	{
		if (_context == null) {
			return;
		}
		// Both tables are cleared for the key, so a later get returns null whether or not the key
		// had expired.
		_context.Remove (key);
		expireTable.Remove(key);
	}
	
	/**
	 * clear
	 */
	public void clear ()
	{
		if (_context == null) {
			return;
		}
		_context.Clear ();
		expireTable.Clear ();
	}
}

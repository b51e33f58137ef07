/*
 * Process-wide key-value store with no expiry. A singleton instance fronts one static dictionary.
 * The enum overloads use the enum member's name as the key, so an enum key and the identical
 * string reach the same entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cache
{
	private Cache ()
	{
	}
	
	private static readonly Cache _instance = new Cache ();
	/// <summary>
	/// A non-generic IDictionary, so values come back as object, and its Contains checks keys.
	/// </summary>
	private static IDictionary _context = new Dictionary<string, object> ();
	
	public static Cache getInstance ()
	{
		return _instance;
	}
	
	/**
	 * get
	 */
	public object get (Defs.CACHE_KEY key)
	{
		return get (key.ToString ());
	}
	
	/**
	 * get
	 */
	public object get (string key)
	{
		if (_context == null) {
			_context = new Dictionary<string, object> ();
		}
		// A missing key returns null. A key stored with a null value returns null too, so the two
		// cases look the same.
		if (!_context.Contains (key)) {
			return null;
		}
		return _context [key];
	}
	
	/**
	 * set
	 */
	public void set (Defs.CACHE_KEY key, object value)
	{
		set (key.ToString (), value);
	}
	
	/**
	 * set
	 */
	public void set (string key, object value)
	{
		if (_context == null) {
			_context = new Dictionary<string, object> ();
		}
		// The indexer adds a new key or overwrites an existing one without throwing.
		_context [key] = value;
	}
	
	/**
	 * remove
	 */
	public void remove (Defs.CACHE_KEY key)
	{
		remove (key.ToString ());
	}
	
	public void remove (string key)
	{
		if (_context == null) {
			return;
		}
		// Removing an absent key does nothing.
		_context.Remove (key);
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
	}
}

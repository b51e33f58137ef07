/*
 * Gives each subclass T one shared instance, found lazily in the scene on first access and thrown
 * for if absent; any later copy destroys its own GameObject during Awake.
 */
using UnityEngine;
using System;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance { 
		get {
			if(instance == null) {
				instance = (T)GameObject.FindObjectOfType(typeof(T));
				if (instance == null) {
					throw new NullReferenceException(typeof(T).ToString());
				}
			}
			return instance;
		}
	}

	public virtual void Awake () {
		if (this != Instance) {
            Destroy(this.gameObject);
            isValidInstance = false;
			return;
        }
    }

	private static T instance;
    protected bool isValidInstance = true;
}

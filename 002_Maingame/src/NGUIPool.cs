/*
 * Keeps inactive copies of a prefab as children of this object, so callers can borrow and return
 * them instead of instantiating each time. Start fills the pool with one copy every
 * waitForInstantiate seconds until currentInstance reaches poolSize. GetItem hands out the first
 * child, or makes a new copy when there are none. ReturnItem puts a copy back, or destroys it when
 * the pool already holds poolSize children.
 */
using UnityEngine;

using System.Collections;

public class NGUIPool<T> : SingletonMonoBehaviour<T>
where T: SingletonMonoBehaviour<T>
{
    [SerializeField] private GameObject prefab;
    /// <summary>
    /// Counts copies this pool created and has not destroyed, whether made by Start or by GetItem.
    /// </summary>
    private int currentInstance;

    [SerializeField] private int poolSize = 50;
    [SerializeField] private float waitForInstantiate = 0.125f;

    public void ReturnItem(GameObject go)
    {
        if (transform.childCount < poolSize)
        {
            go.transform.parent = this.transform;
            go.SetActive(false);
        }
        else
        {
            GameObject.Destroy(go);
            currentInstance--;
        }
    }

    public GameObject GetItem()
    {
        GameObject go = null;

        if (transform.childCount == 0)
        {
            go = Instantiate(prefab) as GameObject;
            go.transform.parent = this.transform;
            currentInstance++;
        }
        else
        {
            // The item stays a child of the pool until the caller reparents it, so calling again
            // before that returns the same object.
            go = transform.GetChild(0).gameObject;
        }
        // Avoid repositioning when retrieved first time. 
        go.SetActive(true);
        go.SetActive(false);
        return go;
    }

    private IEnumerator Start()
    {
        // Copies made by GetItem also raise currentInstance, so early calls to GetItem end this
        // loop sooner.
        while (currentInstance < poolSize)
        {
            yield return new WaitForSeconds(waitForInstantiate);
            GameObject go = Instantiate(prefab) as GameObject;
            go.transform.parent = this.transform;
            go.SetActive(false);
            currentInstance++;
        }
    }
}

/*
 * Keeps a stack of clones of cloneObject parented under this object. Awake pre-creates
 * initCacheSize of them. Get pops one, or makes a new one when the stack is empty. Put deactivates
 * an object and pushes it back, either at once or after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Behavior/EasyPool")]
public class BhvEasyPool : MonoBehaviour
{
    public Stack<GameObject> stack = new Stack<GameObject>();
    public GameObject cloneObject;
    public int initCacheSize = 5;

    void Awake()
    {
        for (int i = 0; i < initCacheSize; i++)
        {
            GameObject obj = GameObject.Instantiate(cloneObject);
            obj.transform.SetParent(this.transform);
            stack.Push(obj);
        }
    }

    /// <summary>
    /// 隐藏并收回对象
    /// </summary>
    /// <param name="obj"></param>
    public void Put(GameObject obj)
    {
        obj.SetActive(false);
        obj.transform.SetParent(this.transform);
        // There is no duplicate check, so putting the same object twice lets Get hand it out
        // twice.
        stack.Push(obj);
    }

    /// <summary>
    /// 延时隐藏并收回对象
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="time"></param>
    public void Put(GameObject obj, float time)
    {
        // The delay runs as a coroutine on this pool, so it stops if the pool is disabled or
        // destroyed first.
        StartCoroutine(PutDelay(obj, time));
    }

    IEnumerator PutDelay(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        Put(obj);
    }

    /// <summary>
    /// 获取对象
    /// </summary>
    /// <returns></returns>
    public GameObject Get()
    {
        GameObject go;
        if (stack.Count <= 0)
        {
            // An empty stack grows the pool instead of failing; the new object joins the stack
            // only through Put.
            go = GameObject.Instantiate(cloneObject);
        }
        else
        {
            go = stack.Pop();
        }
        go.SetActive(true);
        go.transform.SetParent(this.transform);
        return go;
    }

    void OnDestroy()
    {
        stack.Clear();
    }
}

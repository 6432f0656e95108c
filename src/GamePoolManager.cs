/*
 * A lazily created singleton hands out and takes back pooled objects. AddObject pops an inactive
 * instance of the requested kind, or loads and instantiates a new one, and activates it.
 * ReduceObject deactivates an object, puts it back under the root and pushes it for reuse. The
 * stacks start empty, so the first requests for a kind always instantiate.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of prefab instances by EGameProps, loaded from Resources/Prefab/[type]. Returned objects
/// are kept inactive, with their component state, under a "GamePoolManager" object that survives
/// scene loads.
/// </summary>
public class GamePoolManager
{
	static GamePoolManager instance;
	Transform root;
	Dictionary<EGameProps, Stack<GameObject>> pool = new Dictionary<EGameProps, Stack<GameObject>>();

	public static GamePoolManager GetInstance()
	{
		if (instance == null)
		{
			instance = new GamePoolManager();
			instance.root = new GameObject("GamePoolManager").transform;
			Object.DontDestroyOnLoad(instance.root.gameObject);
		}
		return instance;
	}

	public GameObject AddObject(EGameProps type)
	{
		GameObject obj;
		Stack<GameObject> list;
		if (pool.TryGetValue(type, out list) && list.Count > 0)
		{
			obj = list.Pop();
		}
		else
		{
			// Resources.Load returns null when there is no prefab of that name, and Instantiate
			// then throws.
			Object prefab = Resources.Load("Prefab/" + type);
			obj = Object.Instantiate(prefab) as GameObject;
			obj.transform.parent = root;
		}
		obj.SetActive(true);
		return obj;
	}

	public GameObject AddObject(EGameProps type, Vector3 scale, Vector3 position)
	{
		// The object is still under the pool root here, so scale and position are relative to the
		// root until the caller reparents it.
		GameObject obj = AddObject(type);
		obj.transform.localScale = scale;
		obj.transform.localPosition = position;
		return obj;
	}

	public void ReduceObject(EGameProps type, GameObject obj)
	{
		Stack<GameObject> list;
		// The stack for a kind is created the first time an object of that kind is returned.
		if (!pool.TryGetValue(type, out list))
		{
			list = new Stack<GameObject>();
			pool.Add(type, list);
		}
		// An object returned twice sits on the stack twice, so two later AddObject calls hand out
		// the same object.
		obj.SetActive(false);
		obj.transform.parent = root;
		list.Push(obj);
	}
}

/*
 * Contains only empty Start, Update, Init and Reset methods and does no work.
 */
using UnityEngine;

public class ViewListInfo : MonoBehaviour {

	void Start() { }

    void Update() { }

	public void Init() { }

    public void Reset() { }
}

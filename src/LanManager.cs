using UnityEngine;

public class LanManager : MonoBehaviour {

	void Awake()
	{
		Scripts.Manager.RefManager.lanManager = this;
	}

	/// <summary>
	/// Text the specified id.
	/// </summary>
	/// <param name="id">Text ID.</param>
	public string Text(string id){
		// Returns the id unchanged, so callers get the lookup key itself as display text.
		return id;
	}
}

using System.Collections.Generic;
using UnityEngine;
using TalteBex;

/// <summary>
/// Pool of kill popups. Start copies the serialized popups into an inactive list. Trigger moves the
/// first free popup to the active list, starts it with killer, karma and assist, and restacks the
/// active popups. When a popup finishes, the oldest active one returns to the pool. If none is
/// free, the kill is not shown.
/// </summary>
public class GameUIKillPopup : JalnovexBehaviour
{
	[SerializeField]
	private KillPopupElement[] popups;
	private List<KillPopupElement> inactiveList;
	private List<KillPopupElement> activeList;
	
	[SerializeField]
	private float height = 64.0f;
	
	void Start()
	{
		inactiveList = new List<KillPopupElement>(popups);
		activeList = new List<KillPopupElement>();
	}
	
	public void Trigger(PlayerStatus killer, PlayerStatus karma, PlayerStatus assist)
	{
		if(inactiveList.Count > 0)
		{
			activeList.Add(inactiveList[0]);
			// The completion callback recycles activeList[0], the oldest active popup, then
			// restacks what remains.
			inactiveList[0].Trigger(killer, karma, assist, delegate() {
				inactiveList.Add(activeList[0]);
				activeList.RemoveAt(0);
				ResetPosition();
			});
			inactiveList.RemoveAt(0);
			ResetPosition();
		}
	}
	
	private void ResetPosition()
	{
		for(int i = 0; i < activeList.Count; i++)
		{
			// With a height of 64, three active popups sit at y = 0, 64 and 128, oldest at the
			// bottom.
			activeList[i].transform.localPosition = new Vector3(0.0f, i * height, 0.0f);
		}
	}
}

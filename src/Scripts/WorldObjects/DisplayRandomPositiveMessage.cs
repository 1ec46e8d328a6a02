/*
 * On each enable, shows one phrase chosen at random from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisplayRandomPositiveMessage : MonoBehaviour
{
	UILabel SelfUILabel;
	
	public List<string> PositivePhrases = new List<string>();

    private void Awake()
	{
		SelfUILabel = GetComponent<UILabel>();
	}
	
    private void OnEnable()
	{
		// Integer Random.Range excludes its upper bound, so any index it returns is valid; an
		// empty list makes this indexing throw.
		SelfUILabel.text = PositivePhrases[Random.Range(0, PositivePhrases.Count)];
	}
}

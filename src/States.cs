/*
 * Shared quiz progress: the current state, the round and the final round.
 */
using UnityEngine;

public class States : MonoBehaviour {

	public int State;
	public int Round;
	public int FinalRound;
}

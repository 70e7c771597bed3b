/*
 * Holds one public integer index with no behaviour of its own.
 */
using UnityEngine;

public class LDragFastMove : MonoBehaviour
{
	public int fastMoveIndex;
}

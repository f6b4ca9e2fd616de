/*
 * Unity component that only stores three public Achievement references, with no behaviour of its
 * own.
 */
using UnityEngine;

public class MissionHolder : MonoBehaviour
{
	public Achievement achievement1;
	public Achievement achievement2;
	public Achievement achievement3;
}

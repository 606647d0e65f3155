/*
 * Holds the static sound switch and two sets of five lane-full flags.
 */
using UnityEngine;

public class GlobalValue : MonoBehaviour {

	public static bool isSound = true;
	public bool isfullw1, isfullw2, isfullw3, isfullw4, isfullw5;
	public bool isfullb1, isfullb2, isfullb3, isfullb4, isfullb5;
}

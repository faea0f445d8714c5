/*
 * Moves the target onto the current marker each frame. An enemy1 entering this trigger advances
 * the marker index, wrapping to zero. The box collider is then disabled for half a second so that
 * one pass counts once.
 */
using UnityEngine;
using System.Collections;

public class EnemyPathTracker : MonoBehaviour
{

    public GameObject[] mark;
	public GameObject target;
	public int tar;

	void Update ()
	{
		target.transform.position = mark[tar].transform.position;
		target.transform.localRotation = mark[tar].transform.localRotation;
		target.transform.localScale = mark[tar].transform.localScale;
	}
	IEnumerator OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "enemy1") {
			tar++;
			tar %= mark.Length;
			gameObject.GetComponent<BoxCollider> ().enabled = false;
			yield return new WaitForSeconds (0.5f);
			gameObject.GetComponent<BoxCollider> ().enabled = true;
		}
	}
}

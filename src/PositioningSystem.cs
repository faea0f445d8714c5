/*
 * Ranks the cars each frame by rebuilding a binary tree of car indices, ordered by lap, then
 * checkpoints covered, then distance to the next checkpoint. CalcRank then walks the tree from the
 * most advanced car down and writes each rank into its CarInfo. Update clears the tree and the
 * counter first, so ranks restart at 1 every frame.
 */
using UnityEngine;

public class PositioningSystem : MonoBehaviour
{

	public GameObject[] chkps;
	public GameObject[] cars;
	[HideInInspector]
	public CarInfo[] scripts;
	public int commoncp;
	public int RankCount;
	public bool ranking;
	public node root;

	public void Start ()
	{
		root = null;
		RankCount = 1;
		ranking = false;
		scripts = new CarInfo[cars.Length];
	
		for (int i = 0; i < cars.Length; i++) {
			scripts [i] = cars [i].GetComponent<CarInfo> ();
		}
	}

	public class node
	{
		public int data;
		public node left;
		public node right;
	}

	/// <summary>
	/// Nodes hold indices into cars and scripts. A car placed right of a node is ahead of it, and a
	/// car placed left is behind it.
	/// </summary>
	public node insert (node root, int v)
	{
		if (root == null) {
			root = new node ();
			root.data = v;
		} else if (scripts [v].CurrentLap < scripts [root.data].CurrentLap) {
			root.left = insert (root.left, v);
		} else if (scripts [v].CurrentLap > scripts [root.data].CurrentLap) {
			root.right = insert (root.right, v);
		} else if (scripts [v].ChkpCovered < scripts [root.data].ChkpCovered) {
			root.left = insert (root.left, v);
		} else if (scripts [v].ChkpCovered > scripts [root.data].ChkpCovered) {
			root.right = insert (root.right, v);
		} else {
			// This is the checkpoint after the one covered, wrapping around; with 5 checkpoints
			// and ChkpCovered 4 it is index 0.
			commoncp = (scripts [root.data].ChkpCovered + 1) % chkps.Length;
			if (Vector3.Distance (cars [v].transform.position, chkps [commoncp].transform.position)
			    > Vector3.Distance (cars [root.data].transform.position, chkps [commoncp].transform.position)) {
				// Being farther from that checkpoint means being behind. An equal distance goes
				// right, which ranks the car being inserted ahead.
				root.left = insert (root.left, v);
			} else {
				root.right = insert (root.right, v);
			}
		}
		return root;
	}

	/// <summary>
	/// Visiting the right subtree, then the node, then the left subtree gives the leading car rank
	/// 1 and numbers the rest in order.
	/// </summary>
	public void TransverseRRL (node root)
	{
		if (root.right != null) {
			TransverseRRL (root.right);
		}

		scripts [root.data].rank = RankCount++;

		if (root.left != null) {
			TransverseRRL (root.left);
		}
	}
		



	public void CalcRank ()
	{
		for (int i = 0; i < cars.Length; i++) {
			root = insert (root, i);
		}
		TransverseRRL (root);
	}
	// Update is called once per frame
	public void Update ()
	{
		if (!ranking) {
			RankCount = 1;
			root = null;
			ranking = true;
			CalcRank ();
			ranking = false;
		}
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the level script: the nodes on its children, in order.
/// </summary>
public class LevelSpawnerScript : MonoBehaviour {

	private bool mv_bStopScriptExecution = false;

	void Start () {
		StartCoroutine(mf_RunNodes());
	}

	public void SetStopScriptExecutionVariable(bool bStop) {
		mv_bStopScriptExecution = bStop;
	}

	IEnumerator mf_RunNodes() {
		// Waits a frame so every node's Start has run before the first activation.
		yield return null;

		for (int iNodeID = 0; iNodeID < transform.childCount; ++iNodeID)
		{
			NodeLevelSpawnerScript node = transform.GetChild(iNodeID).GetComponent<NodeLevelSpawnerScript>();
			node.mv_LevelSpawner = this;
			mv_bStopScriptExecution = node.ActivateNode();

			while (mv_bStopScriptExecution)
				yield return null;

			yield return new WaitForSeconds(node.fUpdateInterval);
		}
	}
}

using UnityEngine;

/// <summary>
/// Base of the level script's nodes; the level runner activates them in order.
/// </summary>
public class NodeLevelSpawnerScript : MonoBehaviour {

	public float fUpdateInterval = 0.5f;
	public bool bCompletedSuccessfully;
	public bool bLockScriptUntilNodeFinished;
	public LevelSpawnerScript mv_LevelSpawner;

	/// <summary>
	/// Returning true holds the script until the node calls SetStopScriptExecutionVariable(false).
	/// </summary>
	public virtual bool ActivateNode() {
		return false;
	}
}

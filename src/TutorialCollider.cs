/*
 * Item that carries a serialized tutorialColliderId, readable through a property; the defaults set
 * it to an empty string before any serialized value is applied.
 */
using UnityEngine;

public class TutorialCollider : Item {
	#region Public members
	[DataSerializable] private string tutorialColliderId;
	public string TutorialColliderId {
		get {
			return tutorialColliderId;
		}
	}
	#endregion


	////////////////////////////////////////////////////////////////////
	// OnSerialize
	////////////////////////////////////////////////////////////////////
	public override void Serialize(DataSerializer dataSerializer) {
		base.Serialize(dataSerializer);
		dataSerializer.Serialize("tutorialColliderId",	ref tutorialColliderId);
	}
	public override void LoadDefaultParameters() {
		base.LoadDefaultParameters();
		tutorialColliderId = string.Empty;
	}
}

/*
 * Token-store button, hidden until the player reaches the configured token-store unlock level; it
 * has no tutorial.
 */
using UnityEngine;

public class TokenStoreButtonController: WorldMapButtonController{

	#region implemented abstract members of WorldMapButtonController

	protected override int unlockLevel {
		get {
			return ClientDataModel.current.generalConfigDM.tokenStoreUnlockLevel;
		}
	}
		
	#endregion

}

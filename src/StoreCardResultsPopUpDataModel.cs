/*
 * Carries content ids, a prefab color, an animation, a close callback and the calling controller.
 */
using System;

public class StoreCardResultsPopUpDataModel : PopupDataModel
{
    public string[] gachaContentIds;
    public PrefabColor prefabColor;
    public BuyAnimation buyAnimation;

    public Action onCloseAction;
    public StoreSceneRefactorController parentController;
}

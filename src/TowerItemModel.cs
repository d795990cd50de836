/*
 * Carries a definition id and a close callback that receives a TowerDefinition.
 */
using System;

public class TowerItemModel : PopupDataModel
{
    public string tDefId;
    public Action<TowerDefinition> closeAction;
}

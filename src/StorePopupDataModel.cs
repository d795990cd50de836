/*
 * Adds no fields; it only supplies a distinct popup model type.
 */
using UnityEngine;

public class StorePopupDataModel : PopupDataModel
{
}

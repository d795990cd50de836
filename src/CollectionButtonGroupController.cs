/*
 * Holds an ordered list of collection buttons and an active flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionButtonGroupController : MonoBehaviour
{
    public List<CollectionButtonController> collectionButtonSortedList;
    public bool isActive = false;
}

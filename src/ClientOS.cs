/*
 * Enumerates client platforms, numbered from zero starting with google.
 */
using GameLogic;
using UnityEngine;
using UnityEngine.UI;

public enum ClientOS
{
    google = 0,
    apple,
    amazon,
    unity_editor
}

using System;
using UnityEngine;

/// <summary>
/// Empty component; it can still be attached to scene objects.
/// </summary>
[Serializable]
public class MainMenu : MonoBehaviour
{
}

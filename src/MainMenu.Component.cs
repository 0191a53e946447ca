using System;
using UnityEngine;

/// <summary>
/// Empty component; it can still be attached to scene objects.
/// </summary>
public partial class MainMenu : MonoBehaviour
{
}

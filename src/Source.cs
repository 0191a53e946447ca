/*
 * Serializable list of source kinds, including None and three networks.
 */
using System;
using UnityEngine;

[Serializable]
public enum Source
{
    None,
    NEN,
    StandardNetwork,
    DeepSpaceNetwork,
}

/*
 * Serializable list of communication network kinds, including a None value.
 */
using System;
using UnityEngine;

[Serializable]
public enum CommNetwork
{
    None,
    NEN,
    SN_Ground,
    SN_Space,
    DeepSpace,
    DeepSpaceRelay,
}

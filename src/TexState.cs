/*
 * Serializable internal texture state with waiting, in and out steps.
 */
using System;
using UnityEngine;

[Serializable]
internal enum TexState
{
    Waiting,
    In,
    Out,
}

/*
 * Serializable internal set of four label states: in, out, hold-right, hold-left.
 */
using System;
using UnityEngine;

[Serializable]
internal enum LabelStates
{
    In,
    Out,
    HoldRight,
    HoldLeft,
}

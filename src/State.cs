/*
 * Serializable internal four-step state: waiting, in, showing, out.
 */
using System;
using UnityEngine;

[Serializable]
internal enum State
{
    Waiting,
    In,
    Showing,
    Out,
}

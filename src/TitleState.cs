/*
 * Serializable internal title sequence steps, from begin through logos to ready.
 */
using System;

[Serializable]
internal enum TitleState
{
    begin,
    logosIn,
    showTitle,
    ready,
}

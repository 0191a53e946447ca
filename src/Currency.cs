/*
 * Serializable list of the two currencies: credits and science points.
 */
using System;

[Serializable]
public enum Currency
{
    Credits,
    Science,
}

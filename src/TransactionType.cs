/*
 * Serializable kinds of money transaction: contract bonus, income, outgo, upkeep.
 */
using System;

[Serializable]
public enum TransactionType
{
    ContractBonus,
    Income,
    Outgo,
    Upkeep,
}

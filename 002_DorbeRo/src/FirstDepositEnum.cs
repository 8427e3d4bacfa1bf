/*
 * Defines the player segments non-payer, payer and all.
 */
using UnityEngine;

public class FirstDepositEnum
{
    public enum TypePlayer : int
    {
        non_payer = 0,
        payer = 1,
        all = 2
    }
}

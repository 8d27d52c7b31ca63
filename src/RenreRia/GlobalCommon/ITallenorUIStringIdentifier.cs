/*
 * Exposes a settable string identifier for whatever implements it.
 */
using UnityEngine;

namespace RenreRia.GlobalCommon
{
    public interface ITallenorUIStringIdentifier
    {
        string StringIdentifier { get; set; }
    }
}

/*
 * Base for a store product's content, which reports whether it is obtained and grants it.
 */
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	public abstract class TallenorStoreProductItemContentBaseData
	{
        public abstract bool IsObtained();
        public abstract void Obtain(bool pIsPurchasedNew);
    }
}

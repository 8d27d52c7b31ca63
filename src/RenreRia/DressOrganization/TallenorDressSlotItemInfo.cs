namespace RenreRia.DressOrganization
{
    /// <summary>
    /// The body slots (TallenorDressSlot) an item covers: bit n of slotMaskCode is slot n, and
    /// slotLayerMaskCodes[n] holds the layers it takes in that slot (one bit a layer). Two items
    /// clash when they take the same layer of the same slot.
    /// </summary>
    public class TallenorDressSlotItemInfo
    {
        public int slotMaskCode;
        public byte[] slotLayerMaskCodes;

        /// <summary>
        /// Merges the other info into this one (slots and layers of both).
        /// </summary>
        public void AddSlotItemInfo(TallenorDressSlotItemInfo pOtherInfo)
        {
            if (pOtherInfo == null)
            {
                return;
            }
            slotMaskCode |= pOtherInfo.slotMaskCode;
            if (pOtherInfo.slotLayerMaskCodes == null)
            {
                return;
            }
            if (slotLayerMaskCodes == null)
            {
                slotLayerMaskCodes = new byte[pOtherInfo.slotLayerMaskCodes.Length];
            }
            else if (slotLayerMaskCodes.Length < pOtherInfo.slotLayerMaskCodes.Length)
            {
                System.Array.Resize(ref slotLayerMaskCodes, pOtherInfo.slotLayerMaskCodes.Length);
            }
            for (int i = 0; i < pOtherInfo.slotLayerMaskCodes.Length; i++)
            {
                slotLayerMaskCodes[i] |= pOtherInfo.slotLayerMaskCodes[i];
            }
        }

        /// <summary>
        /// True when no slot layer is taken by both; no info at all is compatible with anything.
        /// </summary>
        public bool IsCompatible(TallenorDressSlotItemInfo pOtherInfo)
        {
            if (pOtherInfo == null)
            {
                return true;
            }
            int sharedSlots = slotMaskCode & pOtherInfo.slotMaskCode;
            if (sharedSlots == 0 || slotLayerMaskCodes == null || pOtherInfo.slotLayerMaskCodes == null)
            {
                return true;
            }
            int slotCount = System.Math.Min(slotLayerMaskCodes.Length, pOtherInfo.slotLayerMaskCodes.Length);
            for (int i = 0; i < slotCount && i < 32; i++)
            {
                if ((sharedSlots & (1 << i)) != 0
                    && (slotLayerMaskCodes[i] & pOtherInfo.slotLayerMaskCodes[i]) != 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}

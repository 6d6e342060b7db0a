/*
 * Stores the lists of ammo bags and throwable bags held by a supply box object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace IntenseTPS
{
    public class SupplyBox : MonoBehaviour
    {
        public List<AmmoBag> ammoBags;
        public List<ThrowableBag> throwableBags;
    }
}

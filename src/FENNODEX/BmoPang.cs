/*
 * Declares only a part-index enum naming the pang tile parent child.
 */
using System;

using Protocol;
using QUADABEX;

using UnityEngine;

using Rand = UnityEngine.Random;

using FENNODEX;

namespace FENNODEX
{
    public class BmoPang : MonoBehaviour
	{
        private enum Parts
        {
            PangTileParent = 1,
        }
    }
}

/*
 * Plain pair of two integers, copied by value as a struct.
 */
using UnityEngine;
namespace DorbeRo.Match2
{
    public struct Item
		{
            public int key;
            public int value;
        }
}

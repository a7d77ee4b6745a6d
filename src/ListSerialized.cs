/*
 * Keeps an inspector-edited list of movement animation entries on a GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListSerialized : MonoBehaviour {
    public List<MovementAnimationSerialized> list;
}

/*
 * Holds one event carrying a GameObject and a string-keyed data dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class 受击 : MonoBehaviour
{
    public UnityEvent<GameObject, Dictionary<string, object>> 当受击时;
}

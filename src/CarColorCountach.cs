/*
 * Unchanged CarColor; its class name keys the saved colour index.
 */
using UnityEngine;

[System.Serializable]
public class CarColorCountach : CarColor
{
}

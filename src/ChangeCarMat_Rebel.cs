/*
 * Unchanged ChangeCarMat; its class name keys the saved material index.
 */
using UnityEngine;

[System.Serializable]
public class ChangeCarMat_Rebel : ChangeCarMat
{
}

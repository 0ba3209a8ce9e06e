/*
 * Stores a Unity-serialized byte array on an asset, exposed through a read-write property.
 */
using UnityEngine;

[System.Serializable]
public partial class BehaveAsset : ScriptableObject
{
    [SerializeField] private byte[] data;

    public byte[] Data {
        get {
            return data;
        }
        // Keeps the assigned array reference itself, including null, without validation.
        set {
            data = value;
        }
    }
}

/*
 * Empty serializable component with no fields or Unity message methods.
 */
using System;

[Serializable]
public class CarTrike_old : UnityEngine.MonoBehaviour
{
}

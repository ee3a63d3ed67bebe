/*
 * Empty MonoBehaviour: it declares only a constructor and an empty Main.
 */
using UnityEngine;

[System.Serializable]
public class menu_Setup : MonoBehaviour {

	public menu_Setup() {
	}
	public virtual void Main() {
	}
}

/*
 * Gives this object's renderer a material on start, picked from ten assigned materials by the
 * environment number read from GameManager.
 */
using UnityEngine;

[System.Serializable]
public class swapCubeMap : MonoBehaviour {

	public Material cube1;
	public Material cube2;
	public Material cube3;
	public Material cube4;
	public Material cube5;
	public Material cube6;
	public Material cube7;
	public Material cube8;
	public Material cube9;
	public Material cube10;
	
	public void Start() {
		this.swap();
	}
	
	public void swap() {
		int id = GameManager.env_choice;
		// Any number outside 1 to 10 matches no branch, so the renderer keeps the material it
		// already had.
		if (id == 1)
			this.renderer.material = cube1;
		else if (id == 2)
			this.renderer.material = cube2;
		else if (id == 3)
			this.renderer.material = cube3;
		else if (id == 4)
			this.renderer.material = cube4;
		else if (id == 5)
			this.renderer.material = cube5;
		else if (id == 6)
			this.renderer.material = cube6;
		else if (id == 7)
			this.renderer.material = cube7;
		else if (id == 8)
			this.renderer.material = cube8;
		else if (id == 9)
			this.renderer.material = cube9;
		else if (id == 10)
			this.renderer.material = cube10;		
	}
}

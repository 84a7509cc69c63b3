/*
 * Lets the mouse place prefabs in the scene. Each frame a ray from the main camera through the
 * cursor moves the moveThis marker to the hit point, and holding the left button spawns
 * createThis[selected] there at most once every 0.1 s. Space and Up Arrow step the selection
 * forward and Down Arrow steps it back, both wrapping around, and writeThis shows the current
 * index.
 */
using UnityEngine;

[System.Serializable]
public class Raycast : MonoBehaviour {
	
	public GameObject moveThis;
	public RaycastHit hit;
	public GameObject[] createThis;
	public float cooldown;
	public float changeCooldown;
	public int selected;
	public GUIText writeThis;
	private float rndNr;
	
	public virtual void Start(){
		writeThis.text = selected.ToString();
	}
	
	public virtual void Update () {

		//cooldown
		if(!(cooldown <= 0)){
			// Each cooldown counts down only while it is positive, so it can end slightly below
			// zero; the checks below treat zero or less as ready. Spawning needs a ray hit, and
			// with no hit the marker stays where it last was.
			cooldown -= Time.deltaTime;
		}
		if(!(changeCooldown <= 0)){
			changeCooldown -= Time.deltaTime;
		}
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if(Physics.Raycast(ray,out hit)){
			moveThis.transform.position = hit.point;
			if(Input.GetMouseButton(0)){
				//mygtuko spaudimas
				if(!(cooldown > 0)){
					Instantiate(createThis[selected], moveThis.transform.position, moveThis.transform.rotation);
					cooldown = 0.1f;
				}
			}
		}
		
		if(Input.GetKeyDown("space")){
			if(!(changeCooldown > 0)){
			selected++;
				// Wraps forward: with three prefabs, index 2 becomes 0.
				if(selected > createThis.Length-1){ selected = 0; }
				writeThis.text = selected.ToString();
				changeCooldown = 0.1f;
			}
		}
		
		if(Input.GetKeyDown(KeyCode.UpArrow)){
			if(!(changeCooldown > 0)){
			selected++;
				if(selected > createThis.Length-1){ selected = 0; }
				writeThis.text = selected.ToString();
				changeCooldown = 0.1f;
			}
		}
		
		if(Input.GetKeyDown(KeyCode.DownArrow)){
			if(!(changeCooldown > 0)){
			selected--;
				if(selected < 0){ selected = createThis.Length-1; }
				writeThis.text = selected.ToString();
				changeCooldown = 0.1f;
			}
		}
	}
	
	public virtual void Main() {
	}
}

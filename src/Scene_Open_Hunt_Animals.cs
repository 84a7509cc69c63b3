/*
 * Lets the player cycle through the animals array, aiming the main camera at the chosen one and
 * saving its index in PlayerPrefs. Start restores the saved index, and the left and right buttons
 * wrap it and save it again before re-aiming.
 */
using UnityEngine;

[System.Serializable]
public class Scene_Open_Hunt_Animals : MonoBehaviour {

	public Transform[] animals;
	private int select_open_hunt_animal_cur;
	
	// Use this for initialization
	public virtual void  Start (){	
		// GetInt returns 0 when the key has never been saved.
		select_open_hunt_animal_cur = PlayerPrefs.GetInt("OPEN_HUNT_ANIMAL_CUR");
		SetCamaraTarget();	
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	
	}
	
	public virtual void  SetCamaraTarget (){
		// DontRequireReceiver means no error is raised if the camera has no SetTarget method.
		Camera.main.SendMessage("SetTarget", animals[select_open_hunt_animal_cur], SendMessageOptions.DontRequireReceiver);
	}
	
	// NAVIGATION BUTTONS BEGIN
	
	public virtual void  Button_Next (){
		// Sent to this object's own components, so a Move_Scene handler must sit on the same
		// GameObject.
		SendMessage("Move_Scene", "Scene Animals", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void  Button_Back (){
		SendMessage("Move_Scene", "Main", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void  Button_Right (){
		select_open_hunt_animal_cur++;
		// With 3 animals, index 2 becomes 3 and wraps to 0.
		if (select_open_hunt_animal_cur >= animals.Length)
			select_open_hunt_animal_cur = 0;
		Set_select_open_hunt_animal_cur();	
	}
	
	public virtual void  Button_Left (){
		select_open_hunt_animal_cur--;
		// Index 0 becomes -1 and wraps to the last animal.
		if (select_open_hunt_animal_cur < 0)
			select_open_hunt_animal_cur = animals.Length-1;
		Set_select_open_hunt_animal_cur();
	}
	
	public virtual void  Set_select_open_hunt_animal_cur (){
		PlayerPrefs.SetInt("OPEN_HUNT_ANIMAL_CUR", select_open_hunt_animal_cur);

		// The same index is also written under a second key.
		PlayerPrefs.SetInt("OPEN_HUNT_ANIMALS", select_open_hunt_animal_cur);

		SetCamaraTarget();
	}

	public virtual void  Main (){
	}
	// NAVIGATION BUTTONS END
}
